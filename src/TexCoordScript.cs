/*
 * Assigns texture coordinates at startup so that two side planes and nine child cubes each show a
 * different region of one texture. The left plane gets U 0 to 0.125 and the right plane gets U
 * 0.875 to 1. Between them, U 0.125 to 0.875 is split into a three by three grid with one cell per
 * child: children 0 to 2 take the top row, 3 to 5 the middle and 6 to 8 the bottom. All six
 * sub-objects of a child receive the same cell.
 */
using UnityEngine;

public class TexCoordScript : MonoBehaviour 
{
    /// <summary>
    /// Each plane needs a MeshFilter whose mesh has four vertices to take the four coordinates
    /// assigned in Start.
    /// </summary>
    public GameObject leftPlane;
    public GameObject rightPlane;

    /// <summary>
    /// Needs at least nine children on this object, each with at least six children carrying a
    /// MeshFilter. GetChild throws for a missing index, and a missing MeshFilter makes the mesh
    /// access fail.
    /// </summary>
    void Start () 
    {
        Vector2[] uv = new Vector2[4];

        // Every array here uses this corner order: 0 is (minU, minV), 1 is (maxU, maxV), 2 is
        // (maxU, minV) and 3 is (minU, maxV). Each mesh's vertices must sit in that order for its
        // region to map corner to corner.
        uv[0] = new Vector2(0, 0);
        uv[1] = new Vector2(0.125f, 1);
        uv[2] = new Vector2(0.125f, 0);
        uv[3] = new Vector2(0, 1);
        // MeshFilter.mesh gives this object its own copy of the mesh on first access, so the
        // change does not reach other objects sharing the asset. Unity requires the uv array
        // length to equal the vertex count.
        leftPlane.GetComponent<MeshFilter>().mesh.uv = uv;

        Vector2[] uv1 = new Vector2[4];

        // Mirrors the left strip at the other edge, covering the last eighth of the width.
        uv1[0] = new Vector2(0.875f, 0);
        uv1[1] = new Vector2(1, 1);
        uv1[2] = new Vector2(1, 0);
        uv1[3] = new Vector2(0.875f, 1);
        rightPlane.GetComponent<MeshFilter>().mesh.uv = uv1;

// Cube 0 ----------------------------------------------

        Vector2[] uv2 = new Vector2[4];

        // Top-left cell: U 0.125 to 0.478 and V 0.666 to 1, a width of 0.353.
        uv2[0] = new Vector2(0.125f, 0.666f);
        uv2[1] = new Vector2(0.478f, 1);
        uv2[2] = new Vector2(0.478f, 0.666f);
        uv2[3] = new Vector2(0.125f, 1);
        
        // The mesh keeps its own copy of the coordinates, so one array can be reused for all six
        // sub-objects. Each side of the cube then shows the same region.
        gameObject.transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv2;

        gameObject.transform.GetChild(0).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv2;
        gameObject.transform.GetChild(0).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv2;
        gameObject.transform.GetChild(0).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv2;
        gameObject.transform.GetChild(0).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv2;
        gameObject.transform.GetChild(0).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv2;
        
// Cube 1 ------------------------------------------

        Vector2[] uv3 = new Vector2[4];

        // The middle column is narrower: U 0.478 to 0.728, a width of 0.25, in the same top row.
        uv3[0] = new Vector2(0.478f, 0.666f);
        uv3[1] = new Vector2(0.728f, 1);
        uv3[2] = new Vector2(0.728f, 0.666f);
        uv3[3] = new Vector2(0.478f, 1);

        gameObject.transform.GetChild(1).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv3;
        gameObject.transform.GetChild(1).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv3;
        gameObject.transform.GetChild(1).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv3;
        gameObject.transform.GetChild(1).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv3;
        gameObject.transform.GetChild(1).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv3;
        gameObject.transform.GetChild(1).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv3;

// Cube 2 ----------------------------------------

        Vector2[] uv4 = new Vector2[4];

        // The right column spans U 0.728 to 0.875, a width of 0.147, and ends where the right
        // plane's strip starts.
        uv4[0] = new Vector2(0.728f, 0.666f);
        uv4[1] = new Vector2(0.875f, 1);
        uv4[2] = new Vector2(0.875f, 0.666f);
        uv4[3] = new Vector2(0.728f, 1);

        gameObject.transform.GetChild(2).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv4;
        gameObject.transform.GetChild(2).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv4;
        gameObject.transform.GetChild(2).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv4;
        gameObject.transform.GetChild(2).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv4;
        gameObject.transform.GetChild(2).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv4;
        gameObject.transform.GetChild(2).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv4;

// Cube 3 --------------------------------------------

        Vector2[] uv5 = new Vector2[4];

        // Middle row, V 0.333 to 0.666. Children 3 to 5 repeat the column bounds used by children
        // 0 to 2.
        uv5[0] = new Vector2(0.125f, 0.333f);
        uv5[1] = new Vector2(0.478f, 0.666f);
        uv5[2] = new Vector2(0.478f, 0.333f);
        uv5[3] = new Vector2(0.125f, 0.666f);

        gameObject.transform.GetChild(3).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv5;
        gameObject.transform.GetChild(3).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv5;
        gameObject.transform.GetChild(3).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv5;
        gameObject.transform.GetChild(3).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv5;
        gameObject.transform.GetChild(3).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv5;
        gameObject.transform.GetChild(3).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv5;

// Cube 4 ---------------------------------------

        Vector2[] uv6 = new Vector2[4];

        // Middle row, middle column.
        uv6[0] = new Vector2(0.478f, 0.333f);
        uv6[1] = new Vector2(0.728f, 0.666f);
        uv6[2] = new Vector2(0.728f, 0.333f);
        uv6[3] = new Vector2(0.478f, 0.666f);

        gameObject.transform.GetChild(4).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv6;
        gameObject.transform.GetChild(4).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv6;
        gameObject.transform.GetChild(4).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv6;
        gameObject.transform.GetChild(4).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv6;
        gameObject.transform.GetChild(4).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv6;
        gameObject.transform.GetChild(4).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv6;

// Cube 5 ----------------------------------------

        Vector2[] uv7 = new Vector2[4];

        // Middle row, right column.
        uv7[0] = new Vector2(0.728f, 0.333f);
        uv7[1] = new Vector2(0.875f, 0.666f);
        uv7[2] = new Vector2(0.875f, 0.333f);
        uv7[3] = new Vector2(0.728f, 0.666f);

        gameObject.transform.GetChild(5).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv7;
        gameObject.transform.GetChild(5).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv7;
        gameObject.transform.GetChild(5).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv7;
        gameObject.transform.GetChild(5).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv7;
        gameObject.transform.GetChild(5).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv7;
        gameObject.transform.GetChild(5).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv7;

// Cube 6 ---------------------------------------------

        Vector2[] uv8 = new Vector2[4];

        // Bottom row, V 0 to 0.333, for children 6 to 8.
        uv8[0] = new Vector2(0.125f, 0);
        uv8[1] = new Vector2(0.478f, 0.333f);
        uv8[2] = new Vector2(0.478f, 0);
        uv8[3] = new Vector2(0.125f, 0.333f);

        gameObject.transform.GetChild(6).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv8;
        gameObject.transform.GetChild(6).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv8;
        gameObject.transform.GetChild(6).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv8;
        gameObject.transform.GetChild(6).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv8;
        gameObject.transform.GetChild(6).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv8;
        gameObject.transform.GetChild(6).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv8;

// Cube 7 --------------------------------------------

        Vector2[] uv9 = new Vector2[4];

        // Bottom row, middle column.
        uv9[0] = new Vector2(0.478f, 0);
        uv9[1] = new Vector2(0.728f, 0.333f);
        uv9[2] = new Vector2(0.728f, 0);
        uv9[3] = new Vector2(0.478f, 0.333f);

        gameObject.transform.GetChild(7).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv9;
        gameObject.transform.GetChild(7).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv9;
        gameObject.transform.GetChild(7).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv9;
        gameObject.transform.GetChild(7).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv9;
        gameObject.transform.GetChild(7).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv9;
        gameObject.transform.GetChild(7).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv9;

// Cube 8 ------------------------------------------

        Vector2[] uv10 = new Vector2[4];

        // The last cell meets the right strip at U 0.875 and the texture's bottom at V 0. The
        // eleven rectangles together cover the whole texture with no gaps or overlaps.
        uv10[0] = new Vector2(0.728f, 0);
        uv10[1] = new Vector2(0.875f, 0.333f);
        uv10[2] = new Vector2(0.875f, 0);
        uv10[3] = new Vector2(0.728f, 0.333f);

        // As with the other cubes, all six sub-objects of child 8 share this cell.
        gameObject.transform.GetChild(8).GetChild(0).GetComponent<MeshFilter>().mesh.uv = uv10;
        gameObject.transform.GetChild(8).GetChild(1).GetComponent<MeshFilter>().mesh.uv = uv10;
        gameObject.transform.GetChild(8).GetChild(2).GetComponent<MeshFilter>().mesh.uv = uv10;
        gameObject.transform.GetChild(8).GetChild(3).GetComponent<MeshFilter>().mesh.uv = uv10;
        gameObject.transform.GetChild(8).GetChild(4).GetComponent<MeshFilter>().mesh.uv = uv10;
        gameObject.transform.GetChild(8).GetChild(5).GetComponent<MeshFilter>().mesh.uv = uv10;
    }
}
