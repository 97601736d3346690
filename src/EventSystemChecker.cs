/*
 * Once the first frame has ended, creates an event system from the given prefab if the scene has
 * none.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour {
    public GameObject eventSystem;

    // Use this for initialization
    IEnumerator Start () {
        yield return new WaitForEndOfFrame ();
        EventSystem eSystemObj = FindObjectOfType<EventSystem>();
        if (!eSystemObj) {
            Instantiate(eventSystem);
        }
    }
}
