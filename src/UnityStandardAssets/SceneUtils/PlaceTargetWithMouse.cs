using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f; 


        void Update()
        {
            // Make the object targeted by the mouse relocate to the hit position (+ offset).
            // (Useful for placing target where you want the AI to look, for example.)
            if (Input.GetMouseButtonDown(0)) {

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // A click that hits no collider leaves the object where it is.
                if (!Physics.Raycast(ray, out hit)) {
                    return;
                }

                // The offset along the surface normal keeps it off the surface: with 1.5, it sits
                // 1.5 units out from the hit point.
                transform.position = hit.point + hit.normal * surfaceOffset;

                if (setTargetOn != null) {
                    // The receiver needs a SetTarget method, or Unity logs an error.
                    setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
