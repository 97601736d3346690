using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject arrows;
    public GameObject cubesGroup;
    public Material matGreen;
    public Material matRed;
    public int arrowIndex;

    private GameObject cube;
    private MainMenu mainMenuScript;
    private ArrowsScript arrowsScript;
    private QCubeScript cubeScript;
    private Qubrix qubrixScript;

    // Use this for initialization
    void Start()
    {
        arrowsScript = arrows.GetComponent<ArrowsScript>();
        mainMenuScript = mainMenu.GetComponent<MainMenu>();
        qubrixScript = cubesGroup.GetComponent<Qubrix>();
    }

    /// <summary>
    /// cube is only set in OnMouseEnter, so a click must follow a hover. arrowIndex picks the turn
    /// direction for both the cube and Qubrix. A click while the cube is still turning is no move.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (cube.GetComponent<Animation>().isPlaying)
            return;
        cubeScript = cube.GetComponent<QCubeScript>();
        cubeScript.RotateCube(arrowIndex);
        qubrixScript.RotateDrones(arrowIndex);
        mainMenuScript.SetMoves();
    }

    void OnMouseEnter()
    {
        this.GetComponent<Renderer>().material = matRed;
        // Captures the cube the arrows sit on at hover time; this is the cube a click rotates.
        cube = arrowsScript.currentCube;
    }

    void OnMouseExit()
    {
        this.GetComponent<Renderer>().material = matGreen;
    }
}
