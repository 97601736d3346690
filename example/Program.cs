// The start: it does the host's part. It builds the scene "Qubrix" in code, as the engine's editor would
// have, loads it, and plays it from the commands on standard input (README.md lists them).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every object of the scene in code, wires the scripts' public fields to those objects, and
/// hands the result to the player.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Start builds the scene and runs its first frame before any command is read, so the first
        // typed line acts on a scene that is already awake.
        Start();
        Player.Run(Console.In);
    }

    /// <summary>Registers the scene "Qubrix" and loads it.</summary>
    public static void Start()
    {
        // Registration has to come first, because Load looks the builder up by this name.
        Player.Register("Qubrix", BuildQubrix);
        Player.Load("Qubrix");
    }

    /// <summary>
    /// The object starts at the scene's root, and SetParent moves it under the parent. The position
    /// is local, so a child sits relative to its parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Make<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject Label(string name, string text, GameObject parent)
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label.gameObject;
    }

    /// <summary>
    /// Makes six textures named after their index; for example, "Picture" gives Picture0 through
    /// Picture5.
    /// </summary>
    static Texture[] Textures(string name) => Enumerable.Range(0, 6).Select(i => new Texture { name = name + i }).ToArray();

    /// <summary>The scene, with blank placeholder art.</summary>
    static void BuildQubrix()
    {
        Texture[] pictures = Textures("Picture"), images = Textures("Image");
        Material green = new Material { name = "Green" }, red = new Material { name = "Red" };

        // The side camera stands at x = 10, and its forward is set to -x, so it faces the origin
        // from the right.
        GameObject mainCamera = Make("Main Camera", null, 0, 0, -10);
        GameObject sideCamera = Make("Side Camera", null, 10, 0, 0);
        sideCamera.transform.forward = Vector3.left;
        foreach (GameObject camera in new[] { mainCamera, sideCamera })
        {
            // Both cameras carry the MainCamera tag. FindGameObjectWithTag skips inactive objects,
            // so while the side camera is switched off, only the main camera is found.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        }
        sideCamera.SetActive(false);

        GameObject cubes = Make("Cubes");
        GameObject leftQuad = Make("LeftQuad"), rightQuad = Make("RightQuad");
        GameObject arrows = Make("Arrows");
        GameObject mainMenu = Make("MainMenu");

        Qubrix qubrix = cubes.AddComponent<Qubrix>();
        qubrix.click = new AudioClip { name = "Click" };
        qubrix.mainMenuCanvas = mainMenu;
        qubrix.cubesGroup = cubes;
        qubrix.arrows = arrows;
        qubrix.leftQuad = leftQuad;
        qubrix.rightQuad = rightQuad;
        TexCoordScript texCoord = cubes.AddComponent<TexCoordScript>();
        texCoord.leftPlane = leftQuad;
        texCoord.rightPlane = rightQuad;
        cubes.AddComponent<AudioSource>();
        // This lays out a 3 by 3 grid with a spacing of 1.1. n % 3 - 1 picks the column and 1 - n
        // / 3 picks the row. For n = 5 that gives x = 1.1 and y = 0; for n = 6 it gives x = -1.1
        // and y = -1.1.
        for (int n = 0; n < 9; n++)
        {
            GameObject cube = Make("Cube" + n, cubes, (n % 3 - 1) * 1.1f, (1 - n / 3) * 1.1f);
            AnimationClip clip = new AnimationClip { name = "Turn " + n };
            // When the clip ends, the player's Animation sends OnRotationStop as a message to the
            // cube's components.
            clip.AddEvent(new AnimationEvent { functionName = "OnRotationStop", time = 1 });
            QCubeScript script = cube.AddComponent<QCubeScript>();
            script.cubeIndex = n;
            script.animClip = clip;
            script.arrows = arrows;
            script.cubesGroup = cubes;
            script.mainMenuCanvas = mainMenu;
            // The clip is stored under its own name, such as "Turn 4", so it can be played by that
            // name.
            cube.AddComponent<Animation>().AddClip(clip, clip.name);
            cube.AddComponent<BoxCollider>();
            // Face f of every cube shows picture f. Its mesh holds four UVs, which start at zero.
            for (int f = 0; f < 6; f++)
            {
                GameObject face = Make("Face" + f, cube);
                face.AddComponent<MeshFilter>().mesh = new Mesh { uv = new Vector2[4] };
                face.AddComponent<MeshRenderer>().material = new Material { name = "Face" + f, mainTexture = pictures[f] };
            }
        }
        foreach (GameObject quad in new[] { leftQuad, rightQuad })
        {
            quad.AddComponent<MeshFilter>().mesh = new Mesh { uv = new Vector2[4] };
            quad.AddComponent<MeshRenderer>();
        }

        arrows.AddComponent<ArrowsScript>();
        arrows.AddComponent<ArrowHolder>();
        // There are four arrows with indices 0 to 3. They share the two materials and start out
        // green.
        for (int i = 0; i < 4; i++)
        {
            ArrowScript arrow = Make<ArrowScript>("Arrow" + i, arrows);
            arrow.mainMenu = mainMenu;
            arrow.arrows = arrows;
            arrow.cubesGroup = cubes;
            arrow.matGreen = green;
            arrow.matRed = red;
            arrow.arrowIndex = i;
            arrow.gameObject.AddComponent<MeshRenderer>().material = green;
        }

        MainMenu menu = mainMenu.AddComponent<MainMenu>();
        mainMenu.AddComponent<AudioSource>();
        menu.startMenu = Make("StartMenu", mainMenu);
        menu.recordsMenu = Make("RecordsMenu", mainMenu);
        GameObject moves = Make("Moves", menu.recordsMenu), names = Make("Names", menu.recordsMenu);
        // FindGameObjectWithTag looks these groups up by tag, and only while the records menu is
        // active.
        moves.tag = "MOVESG";
        names.tag = "NAMESG";
        // Builds ten record rows: the moves column reads 10, 20 and so on up to 100, and every
        // name is "-".
        for (int i = 0; i < 10; i++)
        {
            Make<Text>("Move" + i, moves).text = (10 * i + 10).ToString();
            Make<Text>("Name" + i, names).text = "-";
        }
        menu.imagesMenu = Make("ImagesMenu", mainMenu);
        Images imagesScript = menu.imagesMenu.AddComponent<Images>();
        // Children are kept in the order they were added, so child 0 is Cube0.
        imagesScript.cube = cubes.transform.GetChild(0).gameObject;
        imagesScript.cubesGroup = cubes;
        // Each RawImage is named after its texture, such as Image2. The loop below then gives it
        // that same texture by index.
        imagesScript.rimages = images.Select(texture => Make<RawImage>(texture.name, menu.imagesMenu)).ToArray();
        for (int i = 0; i < 6; i++)
            imagesScript.rimages[i].texture = images[i];
        menu.editMenu = Make("EditMenu", mainMenu);
        menu.aboutMenu = Make("AboutMenu", mainMenu);
        menu.howToMenu = Make("HowToMenu", mainMenu);
        menu.winMenu = Make("WinMenu", mainMenu);
        InputField recordInput = Make<InputField>("RecordInput", menu.winMenu);
        recordInput.text = "Enter your name";
        menu.recordInput = recordInput.gameObject;
        menu.resetMenu = Make("ResetMenu", mainMenu);
        menu.finishedMenu = Make("FinishedMenu", mainMenu);
        menu.timeLabel = Label("TimeLabel", "TIME: 0:0", mainMenu);
        menu.movesLabel = Label("MovesLabel", "MOVES: 0", mainMenu);
        menu.levelLabel = Label("LevelLabel", "LEVEL: 0", mainMenu);
        menu.arrowsGroup = arrows;
        menu.cubesGroup = cubes;
        menu.winSound = new AudioClip { name = "Win" };

        Make("GameControl").AddComponent<GameControl>();

        CameraSwitch cameraSwitch = Make("CameraSwitch").AddComponent<CameraSwitch>();
        cameraSwitch.objects = new[] { mainCamera, sideCamera };
        cameraSwitch.text = Make<Text>("CameraLabel", cameraSwitch.gameObject);

        // Prefab takes the object out of the scene, so it is neither woken nor found until
        // Object.Instantiate copies it in. The checker holds the prefab itself, not a copy.
        GameObject eventSystem = Player.Prefab(new GameObject("EventSystem"));
        eventSystem.AddComponent<EventSystem>();
        Make("EventSystemChecker").AddComponent<EventSystemChecker>().eventSystem = eventSystem;

        GameObject menuUI = Player.Prefab(new GameObject("MenuUI"));
        menuUI.AddComponent<SceneAndURLLoader>();
        // These children are made at the root and then moved under the prefab, so they stay out of
        // the scene along with it.
        Make<PauseMenu>("PauseMenu", menuUI);
        Make<LevelReset>("LevelReset", menuUI);
        Make("MenuSceneLoader").AddComponent<MenuSceneLoader>().menuUI = menuUI;

        Make("Target", null, 0, 0, -5).AddComponent<UnityStandardAssets.SceneUtils.PlaceTargetWithMouse>();
    }
}
