using UnityEngine;

/// <summary>
/// The pause menu among the menu UI's children. SceneAndURLLoader switches it off before the scene
/// changes.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        gameObject.SetActive(false);
    }
}
