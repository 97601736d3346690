/*
 * Drives the game through Player's text commands (call an object's method, wait seconds, hover,
 * click, type into a field, press at a screen point) and checks what the scene then shows. xUnit
 * builds a fresh JobTests for each test, so the constructor redirects the console and starts the
 * program before every test. Each test therefore begins on the freshly loaded start scene. Helpers
 * read the scene back: ShownPanels lists which named panels are active, TextOf reads labels, and
 * Turn with Faces compare cube orientations. Console output is kept so tests can check what the
 * program printed, such as sounds, errors and opened links.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The player's state is static, as the engine's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene "Qubrix" through the start and plays it with the player's commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The panels ShownPanels checks, in the order its result lists them; a panel missing from this
    /// list is never reported.
    /// </summary>
    static readonly string[] Panels = { "StartMenu", "RecordsMenu", "ImagesMenu", "EditMenu", "AboutMenu", "HowToMenu", "WinMenu", "ResetMenu", "FinishedMenu", "Arrows" };
    /// <summary>
    /// The identity rotation, which is how every cube sits before it is scrambled.
    /// </summary>
    static readonly Quaternion Unturned = new Quaternion(0, 0, 0, 1);
    /// <summary>
    /// Collects every console write of one test, so a test can check printed lines such as "Sound:
    /// Win".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // The console is redirected before the program starts, so that anything printed while the
        // scene loads is caught too.
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Runs the commands one after another; a wait advances the game clock before the next command
    /// runs.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Player.Do(command);
    }

    static GameObject Obj(string name) => Player.Find(name);

    /// <summary>
    /// Reports a panel by its own activeSelf flag only, so a panel counts as shown even while its
    /// parent MainMenu is switched off.
    /// </summary>
    static string[] ShownPanels() => Panels.Where(panel => Obj(panel).activeSelf).ToArray();

    static string TextOf(string name) => Obj(name).GetComponent<Text>().text;

    /// <summary>
    /// Looked up afresh on each use, so it still finds the MainMenu after a scene reload replaces
    /// the old one.
    /// </summary>
    static MainMenu Menu => Obj("MainMenu").GetComponent<MainMenu>();

    /// <summary>Arrow d's turn: 0 and 1, -90 and +90 degrees about world right; 2 and 3, +90 and -90 about world up.</summary>
    static Quaternion Turn(int d) => Quaternion.AngleAxis(d == 0 || d == 3 ? -90 : 90, d < 2 ? Vector3.right : Vector3.up);

    /// <summary>
    /// Comparing the forward and up directions pins down the whole orientation without comparing
    /// quaternion components directly.
    /// </summary>
    static bool Faces(string cube, Quaternion rotation) =>
        Obj(cube).transform.forward == rotation * Vector3.forward && Obj(cube).transform.up == rotation * Vector3.up;

    [Fact]
    public void StartShowsOnlyTheStartMenu()
    {
        Assert.Equal(new[] { "StartMenu" }, ShownPanels());
    }

    [Fact]
    public void MenusShowOnePanelToggleAndPause()
    {
        Play("call MainMenu SetSubMenu AboutMenu");
        Assert.Equal(new[] { "AboutMenu" }, ShownPanels());
        Play("call MainMenu SetSubMenu");
        Assert.Empty(ShownPanels());
        Play("call MainMenu ToggleMainMenu");
        Assert.False(Obj("MainMenu").activeSelf);
        // Turns the menu back on and starts a game with the arrows showing; toggling during play
        // is then expected to keep the menu up, switch to the reset prompt and pause.
        Play("call MainMenu ToggleMainMenu", "call MainMenu StartQubrixTime true", "call MainMenu SetSubMenu Arrows", "call MainMenu ToggleMainMenu");
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.Equal(new[] { "ResetMenu" }, ShownPanels());
        Assert.False(Menu.isPlaying);
        // Cancelling the reset prompt returns to the arrows and resumes play.
        Play("call MainMenu CancelReset");
        Assert.Equal(new[] { "Arrows" }, ShownPanels());
        Assert.True(Menu.isPlaying);
        Play("call MainMenu QuitQubrix");
        Assert.True(Player.quit);
    }

    [Fact]
    public void CancelResetDoesNothingOutsideAPause()
    {
        Play("call MainMenu CancelReset");
        Assert.Equal(new[] { "StartMenu" }, ShownPanels());
        Assert.False(Menu.isPlaying);
    }

    [Fact]
    public void SetLevelLabelsAndOrientsTheCubesAndSideQuads()
    {
        Play("call MainMenu SetLevel 4");
        Assert.Equal("LEVEL: 4", TextOf("LevelLabel"));
        Assert.Equal(4, Obj("Cubes").GetComponent<Qubrix>().level);
        Vector3[] orientations = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left, Vector3.down, Vector3.up };
        int index = Array.FindIndex(orientations, o => o == Obj("Cube0").transform.forward);
        Assert.All(Enumerable.Range(0, 9), n => Assert.Equal(orientations[index], Obj("Cube" + n).transform.forward));
        Material face = Obj("Cube0").transform.GetChild(index).GetComponent<Renderer>().material;
        Assert.Same(face, Obj("LeftQuad").GetComponent<Renderer>().material);
        Assert.Same(face, Obj("RightQuad").GetComponent<Renderer>().material);
    }

    [Fact]
    public void ScrambleTurnsTheCubesOneAfterAnotherThenShowsTheArrows()
    {
        Play("call Cubes StartScrambling");
        Assert.Empty(ShownPanels());
        // At 8.7 seconds Cube6 has already turned but Cube8 has not; this shows the cubes turn one
        // at a time rather than together.
        Play("wait 8.7");
        Assert.False(Faces("Cube6", Unturned));
        Assert.True(Faces("Cube8", Unturned));
        Assert.False(Menu.isPlaying);
        // By 10.2 seconds Cube8 has turned as well, and only then do the arrows appear and play
        // start.
        Play("wait 1.5");
        Assert.False(Faces("Cube8", Unturned));
        Assert.Equal(new[] { "Arrows" }, ShownPanels());
        Assert.True(Menu.isPlaying);
    }

    [Fact]
    public void AnArrowTurnsTheHoveredCubeAndCounts()
    {
        Play("call Cubes StartScrambling", "wait 10.2", "hover Cube4");
        Assert.Equal(new Vector3(0, 0, 0.5f), Obj("Arrows").transform.position);
        Quaternion before = Obj("Cube4").transform.rotation;
        // The second click comes while Cube4 is still turning: no move.
        Play("click Arrow1", "click Arrow1");
        // The arrow is red while its cube is still turning.
        Assert.Equal("Red", Obj("Arrow1").GetComponent<Renderer>().material.name);
        Play("wait 1.1", "hover Cube3");
        // Once the turn has ended and the pointer has moved to another cube, the arrow is green
        // again.
        Assert.Equal("Green", Obj("Arrow1").GetComponent<Renderer>().material.name);
        Assert.True(Faces("Cube4", Turn(1) * before));
        Assert.Equal("MOVES: 1", TextOf("MovesLabel"));
        // Play begins when the arrows appear, so the 1.1 seconds waited after the click reads as
        // 0:1.
        Assert.Equal("TIME: 0:1", TextOf("TimeLabel"));
    }

    [Fact]
    public void LinkedCubesTurnAsTheLevelTablesSay()
    {
        Play("call MainMenu SetLevel 2", "call MainMenu StartQubrixTime true", "call MainMenu SetSubMenu Arrows");
        Quaternion start = Obj("Cube0").transform.rotation;
        Play("hover Cube0", "click Arrow0", "wait 1.1");
        // Arrow 0 turns the hovered cube by Turn(0), so that is the turn expected on Cube0.
        Assert.True(Faces("Cube0", Turn(0) * start));
        // Level 2, cube 0, arrow 0: drones "3", directions "1".
        Assert.True(Faces("Cube3", Turn(1) * start));
        // Cube1 is not named in the level-2 table, so it keeps its starting orientation.
        Assert.True(Faces("Cube1", start));
    }

    [Fact]
    public void UndoingEveryScrambleTurnOnLevel0Wins()
    {
        Play("call Cubes StartScrambling", "wait 10.2");
        for (int n = 0; n < 9; n++)
        {
            // No win while a cube is still off.
            Assert.Equal(new[] { "Arrows" }, ShownPanels());
            Quaternion turned = Obj("Cube" + n).transform.rotation;
            // Turn 0 and turn 1 undo each other, and so do turns 2 and 3. The search picks the
            // arrow whose turn brings the cube back to its unturned forward and up. First throws
            // if no single arrow turn does this.
            int undo = Enumerable.Range(0, 4).First(d => Turn(d) * turned * Vector3.forward == Vector3.forward && Turn(d) * turned * Vector3.up == Vector3.up);
            // Each undo waits out the turn before the next cube is hovered.
            Play("hover Cube" + n, "click Arrow" + undo, "wait 1.1");
        }
        // The win comes only after the ninth cube is back in place.
        Assert.Equal(new[] { "WinMenu" }, ShownPanels());
        Assert.True(Obj("RecordInput").GetComponent<InputField>().isFocused);
        Assert.False(Menu.isPlaying);
        Assert.Contains("Sound: Win", output.ToString());
    }

    [Fact]
    public void ARecordGoesInAtItsSlotAndTheRestShiftDown()
    {
        // Fifteen SetMoves calls make the move count 15, and CheckRecords then compares it with
        // the record table.
        Play(Enumerable.Repeat("call MainMenu SetMoves", 15).Append("call MainMenu CheckRecords").ToArray());
        Assert.Equal(new[] { "WinMenu" }, ShownPanels());
        Play("type RecordInput Ann", "call MainMenu WriteRecords");
        Assert.Equal(new[] { "RecordsMenu" }, ShownPanels());
        // 15 beats 20, so it goes into slot 1 and everything from 20 on moves down one slot. The
        // table still ends at 90, which means the last old record drops off.
        Assert.Equal(new[] { "10", "15", "20", "30", "40", "50", "60", "70", "80", "90" }, Enumerable.Range(0, 10).Select(i => TextOf("Move" + i)));
        // Only slot 1 takes the typed name; the neighbouring slots keep "-".
        Assert.Equal(new[] { "-", "Ann", "-" }, Enumerable.Range(0, 3).Select(i => TextOf("Name" + i)));
        // After a record has been written, closing the records leads on to the finished panel.
        Play("call MainMenu RecordsClosed");
        Assert.Equal(new[] { "FinishedMenu" }, ShownPanels());
    }

    [Fact]
    public void NoRecordShowsFinishedAndClosingTheRecordsGoesToStart()
    {
        // With 100 moves, no slot is beaten, so the records are skipped and the finished panel
        // shows at once.
        Play(Enumerable.Repeat("call MainMenu SetMoves", 100).Append("call MainMenu CheckRecords").ToArray());
        Assert.Equal(new[] { "FinishedMenu" }, ShownPanels());
        // Without a fresh record, closing the records goes back to the start menu instead.
        Play("call MainMenu RecordsClosed");
        Assert.Equal(new[] { "StartMenu" }, ShownPanels());
    }

    [Fact]
    public void NextLevelStartsAfresh()
    {
        // Leaves a game in progress with one move, about a second on the clock, and time then
        // stopped.
        Play("call MainMenu StartQubrixTime true", "call MainMenu SetMoves", "wait 1.1", "call MainMenu StartQubrixTime false");
        // A typed name is also left in place, so the test can check that NextLevel clears it.
        Play("type RecordInput Ann", "call MainMenu SetSubMenu FinishedMenu", "call MainMenu NextLevel");
        Assert.Equal(1, Obj("Cubes").GetComponent<Qubrix>().level);
        // NextLevel raises level 0 to 1 and zeroes the move count and the clock.
        Assert.Equal(new[] { "LEVEL: 1", "MOVES: 0", "TIME: 0:0" }, new[] { TextOf("LevelLabel"), TextOf("MovesLabel"), TextOf("TimeLabel") });
        Assert.Equal(new[] { "StartMenu" }, ShownPanels());
        Assert.Equal("Enter your name", Obj("RecordInput").GetComponent<InputField>().text);
        Play("call MainMenu StartQubrixTime true");
        // Starting again after NextLevel begins from zero rather than carrying over the old count
        // and time.
        Assert.Equal(new[] { "MOVES: 0", "TIME: 0:0" }, new[] { TextOf("MovesLabel"), TextOf("TimeLabel") });
    }

    [Fact]
    public void NextLevelAfterNineWrapsToZero()
    {
        // The level after 9 is 0.
        Play("call MainMenu ResetGame 9", "call MainMenu NextLevel");
        Assert.Equal("LEVEL: 0", TextOf("LevelLabel"));
    }

    [Fact]
    public void ImagesShowAndSetTheCubePictures()
    {
        Play("call MainMenu SetSubMenu ImagesMenu", "call ImagesMenu ShowImages");
        // ShowImages fills Image0 to Image5 with Picture0 to Picture5, in that order.
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "Picture" + i), Enumerable.Range(0, 6).Select(i => Obj("Image" + i).GetComponent<RawImage>().texture.name));
        Assert.Contains("Show images", output.ToString());
        Texture mine = new Texture { name = "Mine" };
        Obj("Image2").GetComponent<RawImage>().texture = mine;
        // SetImages copies each image onto the matching face child of every cube. Image2 therefore
        // lands on child 2 of all nine cubes.
        Play("call ImagesMenu SetImages");
        Assert.All(Enumerable.Range(0, 9), n => Assert.Same(mine, Obj("Cube" + n).transform.GetChild(2).GetComponent<Renderer>().material.mainTexture));
        // The side quads still have a material after the pictures change.
        Assert.NotNull(Obj("LeftQuad").GetComponent<Renderer>().material);
    }

    [Fact]
    public void EachCubeTakesItsCellOfThePicture()
    {
        // The two side quads take the outer strips of the picture: 0 to 0.125 on the left and
        // 0.875 to 1 on the right.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0.125f, 1) }, Obj("LeftQuad").GetComponent<MeshFilter>().mesh.uv.Take(2));
        Assert.Equal(new[] { new Vector2(0.875f, 0), new Vector2(1, 1) }, Obj("RightQuad").GetComponent<MeshFilter>().mesh.uv.Take(2));
        // The cubes share the middle strip as a 3 by 3 grid. Cube n uses column n % 3 and row n /
        // 3, and rows run from the top of the picture (v = 1) downwards. For example, Cube4 spans
        // u 0.478 to 0.728 and v 0.333 to 0.666.
        float[] u = { 0.125f, 0.478f, 0.728f, 0.875f }, v = { 1, 0.666f, 0.333f, 0 };
        for (int n = 0; n < 9; n++)
            for (int f = 0; f < 6; f++)
                Assert.Equal(new[] { new Vector2(u[n % 3], v[n / 3 + 1]), new Vector2(u[n % 3 + 1], v[n / 3]) },
                    Obj("Cube" + n).transform.GetChild(f).GetComponent<MeshFilter>().mesh.uv.Take(2));
    }

    [Fact]
    public void TheSavedPictureListComesBack()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Save and Load use the folder named by this variable, here a fresh temporary one for each
        // test.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        GameControl.control.textures = new[] { "a", "b" };
        Play("call GameControl Save");
        // The picture list is saved as JSON in Qubrix.dat.
        Assert.Equal("{\"textures\":[\"a\",\"b\"]}", File.ReadAllText(Path.Combine(folder, "Qubrix.dat")));
        GameControl.control.textures = null;
        // Load brings the list back; ControlTest then reports the length of its own
        // comma-separated argument, which is 3 for "a,b,c".
        Play("call GameControl Load", "call GameControl ControlTest a,b,c");
        Assert.Equal(new[] { "a", "b" }, GameControl.control.textures);
        Assert.Contains("GameControl paths length: 3", output.ToString());
    }

    [Fact]
    public void LoadWithoutASavedFileKeepsTheTextures()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        GameControl.control.textures = new[] { "x" };
        // With no saved file in the folder, Load leaves the textures as they were.
        Play("call GameControl Load");
        Assert.Equal(new[] { "x" }, GameControl.control.textures);
    }

    [Fact]
    public void NextCameraLeavesOnlyItActive()
    {
        Assert.Equal("Main Camera", TextOf("CameraLabel"));
        // The label follows the active camera, and only that camera stays switched on.
        Play("call CameraSwitch NextCamera");
        Assert.Equal("Side Camera", TextOf("CameraLabel"));
        Assert.False(Obj("Main Camera").activeSelf);
        Assert.True(Obj("Side Camera").activeSelf);
    }

    [Fact]
    public void NextCameraWrapsAfterTheLast()
    {
        // Two switches cycle through the two cameras and land on the main camera again.
        Play("call CameraSwitch NextCamera", "call CameraSwitch NextCamera");
        Assert.Equal("Main Camera", TextOf("CameraLabel"));
        Assert.True(Obj("Main Camera").activeSelf);
        Assert.False(Obj("Side Camera").activeSelf);
    }

    [Fact]
    public void ASceneWithoutAnEventSystemGetsOne()
    {
        // The start scene brings no EventSystem of its own, so the one found here is a clone of
        // the checker's prefab.
        Assert.Equal("EventSystem(Clone)", Player.All().Single(g => g.GetComponent<EventSystem>() != null).name);
    }

    [Fact]
    public void ASceneWithAnEventSystemGetsNoOther()
    {
        // Registers a scene that already has an EventSystem; its checker holds a prefab named
        // "Spare".
        Player.Register("WithEventSystem", () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Checker").AddComponent<EventSystemChecker>().eventSystem = Player.Prefab(new GameObject("Spare"));
        });
        Player.Load("WithEventSystem");
        // With an EventSystem already present, the prefab is never cloned.
        Assert.Null(Player.Find("Spare(Clone)"));
    }

    [Fact]
    public void LevelResetReloadsTheScene()
    {
        GameObject cubes = Obj("Cubes");
        // Clicking the level reset on the About panel reloads the scene.
        Play("call MainMenu SetLevel 4", "call MainMenu SetSubMenu AboutMenu", "click LevelReset");
        Assert.True(cubes == null, "the old scene is destroyed");
        // The reloaded scene starts over at level 0 with the start menu showing and the cubes
        // unturned.
        Assert.Equal(0, Obj("Cubes").GetComponent<Qubrix>().level);
        Assert.Equal("LEVEL: 0", TextOf("LevelLabel"));
        Assert.Equal(new[] { "StartMenu" }, ShownPanels());
        Assert.True(Faces("Cube4", Unturned));
    }

    [Fact]
    public void TheMenuLoaderSpawnsOneMenuUI()
    {
        Assert.Single(Player.All(), g => g.name == "MenuUI(Clone)");
    }

    [Fact]
    public void SceneLoadSwitchesThePauseMenuOffAndLoadsAndLoadURLOpens()
    {
        GameObject pauseMenu = Obj("PauseMenu"), cubes = Obj("Cubes");
        // SceneLoad switches the old pause menu off before the reload; the reloaded scene brings a
        // new pause menu that is switched on.
        Play("call MenuUI(Clone) SceneLoad Qubrix", "call MenuUI(Clone) LoadURL https://example.org");
        Assert.False(pauseMenu.activeSelf);
        Assert.True(cubes == null, "the old scene is destroyed");
        Assert.True(Obj("PauseMenu").activeSelf);
        Assert.Contains("Open URL: https://example.org", output.ToString());
    }

    [Fact]
    public void SceneLoadOfAnUnknownNameKeepsTheScene()
    {
        GameObject cubes = Obj("Cubes");
        // An unknown scene name prints an error and leaves the current scene loaded.
        Play("call MenuUI(Clone) SceneLoad Nowhere");
        Assert.True(cubes != null, "the scene stays");
        Assert.Contains("Error: no scene Nowhere", output.ToString());
    }

    [Fact]
    public void APressPlacesTheTargetOffTheFaceItHits()
    {
        // The centre of the 800 x 600 screen gives direction (0, 0, 1) before the camera's
        // rotation, so the ray runs straight along the camera's forward. The hit face places the
        // target at (0, 0, -2).
        Play("press 400 300");
        Assert.Equal(new Vector3(0, 0, -2), Obj("Target").transform.position);
    }

    [Fact]
    public void APressThatHitsNothingLeavesTheTarget()
    {
        // The corner (0, 0) gives a direction of about (-0.770, -0.577, 1) before rotation. This
        // ray misses every box, so the target stays at its start of (0, 0, -5).
        Play("press 0 0");
        Assert.Equal(new Vector3(0, 0, -5), Obj("Target").transform.position);
    }
}
