// Stand-in for the game engine's renderer and speaker (no engine runs here): plain holders of what is
// shown, which the player's show command prints; a sound played prints its clip's name.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector2[] uv;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }
}
