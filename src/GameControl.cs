/*
 * Keeps a static reference to the first instance and saves or loads its texture list as JSON in a
 * file under the app's persistent data folder. Save wraps the textures in a QubrixData object.
 * Load replaces them only when that file exists.
 */
using UnityEngine;
using System.IO;

public class GameControl : MonoBehaviour {

    public static GameControl control;

    private QubrixData qdata;

    public string[] textures;
    
    void Awake()
    {
        // Only the first instance to wake becomes control; later ones leave it as it is.
        if (control == null)
        {
            control = this;
        }
    }
    
    public void ControlTest(string[] paths)
    {
        print("GameControl paths length: " + paths.Length);
    }

    public void Save()
    {
        QubrixData data = new QubrixData();
        data.textures = textures;

        File.WriteAllText(Application.persistentDataPath + "/Qubrix.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/Qubrix.dat"))
        {
            QubrixData data = JsonUtility.FromJson<QubrixData>(File.ReadAllText(Application.persistentDataPath + "/Qubrix.dat"));
            
            // If the file is missing, textures keeps its current value.
            textures = data.textures;
        }
    }
}
