/*
 * Switches off the child pause menu before loading a named scene, and opens web addresses with the
 * platform's default handler.
 */
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour {
    private PauseMenu m_PauseMenu;

    void Awake() {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    public void SceneLoad(string sceneName) {
        m_PauseMenu.MenuOff();
        Application.LoadLevel(sceneName);
    }

    public void LoadURL(string url) {
        Application.OpenURL(url);
    }
}
