/*
 * Clicking this object reloads the currently loaded scene asynchronously, which restarts the
 * level.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData data) {
        Application.LoadLevelAsync(Application.loadedLevelName);
    }

    private void Update() {
    }
}
