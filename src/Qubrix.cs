/*
 * Scrambles nine child cubes and detects when they are all back in one shared orientation.
 * StartScrambling stores the first child's forward and up vectors as the target. A repeating
 * invoke then calls RotateRandom nine times, turning children 0 to 8 in order in a random
 * direction. Each turn goes through RotateDrones, whose level tables decide which other children
 * turn with it. RotationFinished ignores calls until those nine turns are done. After that it
 * shows the arrows submenu and starts the timer if the arrows group is inactive, and schedules
 * IsFinished, which stops the timer and checks records when nine cubes in cubesGroup match the
 * target.
 */
using UnityEngine;
using UnityEngine.UI;

public class Qubrix : MonoBehaviour 
{
    /// <summary>
    /// Played once at the end of every RotateDrones call, so a turn gives one click however many
    /// cubes move with it.
    /// </summary>
    public AudioClip click;
    /// <summary>
    /// Fetched from this GameObject in Start, so RotateDrones must not run before Start.
    /// </summary>
    AudioSource source;

    /// <summary>
    /// Selects which pair of tables RotateDrones reads. Values 0 to 9 have tables; any other value
    /// leaves the lookup empty, so no other cube turns.
    /// </summary>
    public int level;
    /// <summary>
    /// StartScrambling resets cubeNum to 0, RotateRandom raises it after each turn, and
    /// RotationFinished treats any value below 9 as still scrambling. cubeIndex picks the row
    /// RotateDrones reads, so it must be set before each RotateDrones call.
    /// </summary>
    public int cubeNum, cubeIndex;

    /// <summary>
    /// IsFinished compares each cube against both vectors, so a cube facing the right way but
    /// rolled about its forward axis still fails.
    /// </summary>
    Vector3 directionForward;
    Vector3 directionUp;

    public GameObject mainMenuCanvas;
    public GameObject cubesGroup;
    public GameObject arrows;
    public GameObject leftQuad, rightQuad;
    MainMenu mainMenuScript;
    /// <summary>
    /// Although public, Start replaces it with one material per child of the first cube in
    /// cubesGroup, in child order. SetCubes indexes it with 0 to 5, so that cube needs at least six
    /// children.
    /// </summary>
    public Material[] materials;
    GameObject cube;

// ----------------------------------------------------------------
    string[] drones0 = { "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                         "", "", "", "",
                    } ;


    /// <summary>
    /// The level 0 tables hold only empty strings, so at that level a turn moves only the chosen
    /// cube.
    /// </summary>
    string[] directions0 = { "", "", "", "", 
                             "", "", "", "",
                             "", "", "", "", 
                             "", "", "", "",
                             "", "", "", "",
                             "", "", "", "",
                             "", "", "", "", 
                             "", "", "", "", 
                             "", "", "", "", 
                        } ;


    /// <summary>
    /// Each table has 36 entries indexed by 4 * cubeIndex + direction, which gives four turns for
    /// each of the nine cubes. Each digit of a drones entry is another child to turn, and the digit
    /// at the same position in the directions entry is its direction. For example, drones1[1] is
    /// "3" and directions1[1] is "0", so turning cube 0 in direction 1 also turns child 3 in
    /// direction 0.
    /// </summary>
    string[] drones1 = { "", "3", "", "1", "", "4", "0", "2", "",
                         "5", "1", "", "0", "6", "", "4", "1", "7", 
                         "3", "5", "2", "8", "4", "", "3", "", "",
                         "7", "4", "", "6", "8", "5", "", "7", ""
                       } ;


    string[] directions1 = { "", "0", "", "2", "", "0", "3", "2", "",
                             "0", "3", "", "1", "0", "", "2", "1", "0",
                             "3", "2", "1", "0", "3", "", "1", "", "",
                             "2", "1", "", "3", "2", "1", "", "3", ""
                           } ;


    string[] drones2 = { "3", "3", "1", "1", "4", "4", "0", "2", "5",
                         "5", "1", "1", "0", "6", "4", "4", "1", "7",
                         "3", "5", "2", "8", "4", "4", "3", "3", "7",
                         "7", "4", "4", "6", "8", "5", "5", "7", "7"
                       } ;


    string[] directions2 = { "1", "0", "3", "2", "1", "0", "3", "2", "1",
                             "0", "3", "2", "1", "0", "3", "2", "1", "0",
                             "3", "2", "1", "0", "3", "2", "1", "0", "3",
                             "2", "1", "0", "3", "2", "1", "0", "3", "2"
                           } ;


    /// <summary>
    /// From level 3 on, an entry can name several cubes. drones3[6] "02" with directions3[6] "33"
    /// turns children 0 and 2 in direction 3 when cube 1 turns in direction 2.
    /// </summary>
    string[] drones3 = { "3", "3", "1", "1", "4", "4", "02", "02", "5",
                         "5", "1", "1", "06", "06", "4", "4", "17", "17",
                         "35", "35", "28", "28", "4", "4", "3", "3", "7", 
                         "7", "4", "4", "68", "68", "5", "5", "7", "7"
                       } ;


    string[] directions3 = { "1", "0", "3", "2", "1", "0", "33", "22", "1",
                             "0", "3", "2", "11", "00", "3", "2", "11", "00",
                             "33", "22", "11", "00", "3", "2", "1", "0", "3", 
                             "2", "1", "0", "33", "22", "1", "0", "3", "2"
                           } ;


    string[] drones4 = { "36", "36", "12", "12", "47", "47", "02", "02", "58",
                         "58", "01", "01", "06", "06", "45", "45", "17", "17",
                         "35", "35", "28", "28", "34", "34", "03", "03", "78",
                         "78", "14", "14", "68", "68", "25", "25", "67", "67"
                       } ;


    string[] directions4 = { "10", "01", "32", "23", "10", "01", "33", "22", "10",
                             "01", "23", "32", "11", "00", "32", "23", "11", "00",
                             "33", "22", "11", "00", "23", "32", "01", "10", "32",
                             "23", "01", "10", "33", "22", "01", "10", "23", "32"
                           } ;


    string[] drones5 = { "1", "1", "3", "3", "02", "02", "4", "4", "1", 
                         "1", "5", "5", "4", "4", "06", "06", "35", "35", 
                         "17", "17", "4", "4", "28", "28", "7", "7", "3", 
                         "3", "68", "68", "4", "4", "7", "7", "5", "5"
                       } ;


    string[] directions5 = { "0", "1", "2", "3", "00", "11", "2", "3", "0", 
                             "1", "2", "3", "0", "1", "22", "33", "00", "11", 
                             "22", "33", "0", "1", "22", "33", "0", "1", "2",
                             "3", "00", "11", "2", "3", "0", "1", "2", "3"
                           } ;


    string[] drones6 = { "12", "12", "36", "36", "02", "02", "47", "47", "01", 
                         "01", "58", "58", "45", "45", "06", "06", "35", "35", 
                         "17", "17", "34", "34", "28", "28", "78", "78", "03", 
                         "03", "68", "68", "14", "14", "67", "67", "25", "25"
                       } ;


    string[] directions6 = { "00", "11", "22", "33", "00", "11", "22", "33", "00", 
                             "11", "22", "33", "00", "11", "22", "33", "00", "11", 
                             "22", "33", "00", "11", "22", "33", "00", "11", "22", 
                             "33", "00", "11", "22", "33", "00", "11", "22", "33"
                           } ;


    /// <summary>
    /// Entry lengths vary here. RotateDrones reads one directions digit per drones digit, so the
    /// two entries at an index must have the same length.
    /// </summary>
    string[] drones7 = { "134", "134", "134", "134", "02345", "02345", 
                         "034", "245", "145", "145", "145", "145", 
                         "014", "467", "01467", "01467", "01235", 
                         "35678", "01367", "12578", "124", "478", 
                         "14728", "14728", "347", "347", "347",
                         "347", "34568", "34568", "346", "458", 
                         "457", "457", "457", "457"
                       } ;


    string[] directions7 = { "011", "100", "323", "232", "00111", "11000", 
                             "332", "232", "011", "100", "332", "223", 
                             "110", "100", "23323", "32232", "11100", 
                             "11000", "32332", "32232", "110", "100", 
                             "33322", "22233", "110", "001", "233", "322", 
                             "11100", "00011", "323", "322", "110", "001", 
                             "323", "232"
                           } ;


    string[] drones8 = { "12345", "12345", "36147", "36147", "02345", "02345",
                         "03647", "47258", "01345", "01345", "14758", "14758",
                         "45012", "45678", "06147", "06147", "35012", "35678",
                         "03617", "17258", "34012", "34678", "14728", "14728",
                         "34578", "34578", "03147", "03147", "34568", "34568",
                         "03614", "14258", "34567", "34567", "14725", "14725"
                       } ;


    string[] directions8 = { "00111", "11000", "22333", "33222", "00111", "11000",
                             "33322", "33222", "00111", "11000", "33322", "22233",
                             "00111", "11000", "22333", "33222", "00111", "11000",
                             "33322", "33222", "00111", "11000", "33322", "22233",
                             "11100", "00011", "22333", "33222", "11100", "00011",
                             "33322", "33222", "11100", "00011", "33322", "22233"
                           } ;


    string[] drones9 = { "12345678", "12345678", "36147258", "36147258", "02345678", 
                         "02345678", "03647258", "03647258", "01345678", "01345678", 
                         "03614758", "03614758", "01245678", "01245678", "06147258", 
                         "06147258", "01235678", "01235678", "03617258", "03617258", 
                         "01234678", "01234678", "03614728", "03614728", "01234578", 
                         "01234578", "03147258", "03147258", "01234568", "01234568", 
                         "03614258", "03614258", "01234567", "01234567", "03614725", 
                         "03614725"
                       } ;


    string[] directions9 = { "00111000", "11000111", "22333222", "33222333", "00111000", 
                             "11000111", "33322333", "22233222", "00111000", "11000111", 
                             "22233322", "33322233", "11100111", "00011000", "22333222", 
                             "33222333", "11100111", "00011000", "33322333", "22233222", 
                             "11100111", "00011000", "22233322", "33322233", "00011100", 
                             "11100011", "22333222", "33222333", "00011100", "11100011", 
                             "33322333", "22233222", "00011100", "11100011", "22233322", 
                             "33322233"
                           } ;

    /// <summary>
    /// Paired by index with materials: SetCubes gives every child orientations[k] as its forward
    /// and gives both side quads materials[k].
    /// </summary>
    Vector3[] orientations = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left, Vector3.down, Vector3.up };

    void Start()
    {
        // Get Script Components
        mainMenuScript = mainMenuCanvas.GetComponent<MainMenu>();
        source = GetComponent<AudioSource>();

        cube = cubesGroup.transform.GetChild(0).gameObject;
        materials = new Material[cube.transform.childCount];

        for (int i = 0; i < cube.transform.childCount; i++)
        {
            // Renderer.material returns that renderer's own material instance, so the array holds
            // those instances rather than the shared assets.
            materials[i] = cube.transform.GetChild(i).gameObject.GetComponent<Renderer>().material;
        }
    }


    public void StartScrambling()
    {
        /* Invokes the rotation of the cubes */
        cubeNum = 0;
        mainMenuScript.SetSubMenu(null);

        directionForward = this.transform.GetChild(0).forward;
        directionUp = this.transform.GetChild(0).up;

        // The first call comes after 0.1 s and then one every 1.1 s, until RotateRandom cancels
        // the repeat on its ninth call.
        InvokeRepeating("RotateRandom", 0.1f, 1.1f);        
    }


    /// <summary>
    /// Puts every child in the same random one of six orientations and gives both side quads the
    /// material with that index.
    /// </summary>
    public void SetCubes()
    {
        // Random.value can return 1.0, which would make this index 6; the remainder keeps it
        // between 0 and 5, within the six orientations.
        int index = (int)Mathf.Floor(Random.value * 6.0f) % 6;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).forward = orientations[index];
        }

        // Right and Left Quad Colors
        rightQuad.GetComponent<Renderer>().material = materials[index];
        leftQuad.GetComponent<Renderer>().material = materials[index];
    }


    /// <summary>
    /// The guard keeps scramble turns from starting the timer or the finish check, because cubeNum
    /// only reaches 9 after RotateRandom's ninth call.
    /// </summary>
    public void RotationFinished()
    {
        /* After all cubes rotate go cheking if the corrected orientation is Set */
        if (cubeNum < 9)
            return;

        // Guarded by whether the arrows group is active, so calls made while it is shown skip the
        // submenu change and the timer start.
        if (mainMenuScript.arrowsGroup.activeSelf == false)
        {
            mainMenuScript.SetSubMenu(arrows);
            mainMenuScript.StartQubrixTime(true);
        }

        Invoke("IsFinished", 0.01f);
    }


    /// <summary>
    /// CancelInvoke stops every pending Invoke on this component, yet the current call still runs.
    /// So cube 8 turns too and cubeNum ends at 9.
    /// </summary>
    public void RotateRandom()
    {
        /* This function is used to animate teh cubes rotations at the start */
        if (cubeNum == 8)
            CancelInvoke();

        cubeIndex = cubeNum;                                // For accessings the cube during the rotation animation
        // Random direction 0 to 3; the remainder folds a Random.value of exactly 1.0 back to 0.
        int direction = (int)Mathf.Floor(Random.value * 4.0f) % 4;

        this.transform.GetChild(cubeNum).GetComponent<QCubeScript>().RotateCube(direction);

        RotateDrones(direction);

        cubeNum++;
    }


    /// <summary>
    /// Stops at the first cubesGroup child whose forward or up differs from the target, so count is
    /// the length of the matching run from child 0. A mismatch at child 3, for example, ends the
    /// loop with count 3 and nothing happens. Unity's Vector3 == is an approximate comparison, so
    /// small float drift after rotations still matches.
    /// </summary>
    void IsFinished()
    {
        /* Checks if the Cube Orientation is correct. If yes champaign */
        int count = 0;
        for (int i = 0; i < cubesGroup.transform.childCount; i++)
        { 
            if (directionForward != cubesGroup.transform.GetChild(i).forward || directionUp != cubesGroup.transform.GetChild(i).up)
                break;

            if (directionForward == cubesGroup.transform.GetChild(i).forward && directionUp == cubesGroup.transform.GetChild(i).up)
                count++;

            if (count == 9)
            {
                mainMenuScript.StartQubrixTime(false);
                mainMenuScript.CheckRecords();
            }
        }   
    }


    /// <summary>
    /// Picks the row from cubeIndex rather than a parameter. Drones are turned through RotateCube
    /// directly, not through this method.
    /// </summary>
    public void RotateDrones(int direction)
    {
        /* This function is used to rotate the drone cubesGroup when a cube rotates in the main group */
        string d = string.Empty, c = string.Empty;
        // Cube 2 turning in direction 3 reads index 11. A cubeIndex of 0 to 8 and a direction of 0
        // to 3 keep the index within 0 to 35.
        int index = 4 * cubeIndex + direction;

        // A level outside 0 to 9 matches no case and leaves d empty, so only the click plays.
        switch(level)
        {
            case 0:
                d = drones0[index];
                c = directions0[index];
                break;
            case 1:
                d = drones1[index];
                c = directions1[index];
                break;
            case 2:
                d = drones2[index];
                c = directions2[index];
                break;
            case 3:
                d = drones3[index];
                c = directions3[index];
                break;
            case 4:
                d = drones4[index];
                c = directions4[index];
                break;
            case 5:
                d = drones5[index];
                c = directions5[index];
                break;
            case 6:
                d = drones6[index];
                c = directions6[index];
                break;
            case 7:
                d = drones7[index];
                c = directions7[index];
                break;
            case 8:
                d = drones8[index];
                c = directions8[index];
                break;
            case 9:
                d = drones9[index];
                c = directions9[index];
                break;
        }

        // Empty means no need to rotate drones
        if (d.Length > 0)
        {
            int i = 0, dir = 0;

            for (int counter = 0; counter < d.Length; counter++ )
            {
                // Each character is parsed as one digit, so child indices and directions are
                // limited to 0 through 9.
                i = int.Parse(d[counter].ToString());
                dir = int.Parse(c[counter].ToString());
                this.transform.GetChild(i).GetComponent<QCubeScript>().RotateCube(dir);
            }
            
        }

        // AUDIO
        source.PlayOneShot(click);
    }

}
