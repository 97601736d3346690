// Stand-in for the game engine's pointer, cameras and physics (no engine runs here): the player's press
// is the mouse, the screen is 800 x 600, a camera sees 60 degrees high, and a ray hits the nearest face
// of a box collider, unturned, at its object's position.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool buttonDown;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can report a press in this stub, unlike Unity, where buttons 1 and 2
        /// report theirs too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    public class Camera : Component
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Player.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 position)
        {
            float height = MathF.Tan(MathF.PI / 6);
            Vector3 direction = new Vector3((position.x / 400 - 1) * height * 4 / 3, (position.y / 300 - 1) * height, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.numeric.Length());
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Player.Live<BoxCollider>())
            {
                Vector3 c = box.transform.position + box.center;
                float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
                float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
                // Half-extents come from size alone in this stub, unlike Unity, where the box also
                // grows with its object's scale.
                float[] h = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = float.MinValue, exit = float.MaxValue;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (Math.Abs(o[i]) > h[i]) exit = -1;
                        continue;
                    }
                    float near = (-h[i] * Math.Sign(d[i]) - o[i]) / d[i], far = (h[i] * Math.Sign(d[i]) - o[i]) / d[i];
                    if (near > enter)
                    {
                        enter = near;
                        face = i;
                    }
                    exit = Math.Min(exit, far);
                }
                if (enter > exit || enter < 0 || enter >= nearest)
                    continue;
                nearest = enter;
                float[] n = new float[3];
                n[face] = -Math.Sign(d[face]);
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, normal = new Vector3(n[0], n[1], n[2]) };
            }
            return nearest < float.MaxValue;
        }
    }
}
