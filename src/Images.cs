/*
 * Copies face textures between a cube and a row of raw images, and from the images onto every cube
 * in the group. Awake caches the materials of the cube's children. ShowImages puts those textures
 * into the images. SetImages writes each image texture to the matching child of every cube and
 * then calls Qubrix.SetCubes.
 */
using UnityEngine;

public class Images : MonoBehaviour
{
    public GameObject cube;
    public GameObject cubesGroup;
    public int buttonIndex;
    public UnityEngine.UI.RawImage[] rimages;

    private Qubrix qubrixScript;
    private string[] texPaths;
    private Material[] materials;

    void Awake()
    {
        qubrixScript = cubesGroup.GetComponent<Qubrix>();

        if (cube != null)
        {
            // One material per child face, in child order; image i pairs with child i.
            materials = new Material[cube.transform.childCount];

            for (int i = 0; i < cube.transform.childCount; i++)
                materials[i] = cube.transform.GetChild(i).GetComponent<MeshRenderer>().material;
        }
    }
    
    public void ShowImages()
    {
        for (int i = 0; i < rimages.Length; i++)
        {
            rimages[i].texture = materials[i].mainTexture;
        }

        print("Show images");
    }

    public void SetImages()
    {
        for (int j = 0; j < cubesGroup.transform.childCount; j++)
        {
            // This reassigns the cube field, so after SetImages it refers to the last cube in the
            // group, while materials still holds the ones cached in Awake.
            cube = cubesGroup.transform.GetChild(j).gameObject;

            for (int i = 0; i < rimages.Length; i++)
                cube.transform.GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = rimages[i].texture;
        }

        qubrixScript.SetCubes();
    }
}
