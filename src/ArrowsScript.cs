/*
 * Moves the shared arrow set over a hovered cube and remembers that cube, so a later arrow click
 * knows which cube to turn.
 */
using UnityEngine;

public class ArrowsScript : MonoBehaviour
{
    public GameObject currentCube;

    public void MoveArrows(Vector3 currentPos, GameObject cube)
    {
        Vector3 newPos;

        newPos.x = currentPos.x;
        newPos.y = currentPos.y;
        // Only x and y follow the cube; depth is held at 0.5.
        newPos.z = 0.5f;

        this.gameObject.transform.position = newPos;
        currentCube = cube;
    }
}
