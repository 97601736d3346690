/*
 * Handles one cube of the puzzle. Hovering it during a game moves the shared arrows onto it and
 * tells Qubrix its index. RotateCube turns it a quarter turn by rebuilding an animation clip that
 * goes from the current rotation to the turned one over one second, with one curve per quaternion
 * component. OnRotationStop passes the end of a turn on to Qubrix.
 */
using UnityEngine;

public class QCubeScript : MonoBehaviour
{
    public int cubeIndex; 
    public AnimationClip animClip;
    public GameObject arrows;
    public GameObject cubesGroup;
    public GameObject mainMenuCanvas;

    private Animation anim;
    private ArrowsScript arrowsScript;
    private Qubrix qubrixScript;
    private MainMenu mainMenuScript;
    
    void Start ()
    {
        arrowsScript = arrows.GetComponent<ArrowsScript>();
        qubrixScript = cubesGroup.GetComponent<Qubrix>();
        mainMenuScript = mainMenuCanvas.GetComponent<MainMenu>();
        anim = gameObject.GetComponent<Animation>();
    }

    void OnRotationStop()
    {
        qubrixScript.RotationFinished();      
    }

    void OnMouseEnter()
    {
        // Arrows follow the hover only while the game clock runs, so menus and pauses leave them
        // where they are.
        if (mainMenuScript.isPlaying)
        {
            Vector3 curPos = this.gameObject.transform.localPosition;
            // Local position is passed on; the arrows copy its x and y and use their own fixed
            // depth.
            arrowsScript.MoveArrows(curPos, this.gameObject);
            qubrixScript.cubeIndex = cubeIndex;
        }
    }

    /// <summary>
    /// Nothing happens while a turn is still playing. dir 0 and 1 turn by -90 and 90 degrees about
    /// the right axis, and dir 2 and 3 turn by 90 and -90 degrees about the up axis.
    /// </summary>
    public void RotateCube(int dir)
    {
        if (!anim.isPlaying)
        {
            AnimationCurve curvex;
            AnimationCurve curvey;
            AnimationCurve curvez;
            AnimationCurve curvew;
            Keyframe[] kframesx = new Keyframe[2];
            Keyframe[] kframesy = new Keyframe[2];
            Keyframe[] kframesz = new Keyframe[2];
            Keyframe[] kframesw = new Keyframe[2];
            Quaternion rot = transform.rotation;

            // The keys at time 0 hold the current rotation and the keys at time 1 hold the turned
            // one, so each turn lasts one second.
            kframesx[0] = new Keyframe(0, rot.x);
            kframesy[0] = new Keyframe(0, rot.y);
            kframesz[0] = new Keyframe(0, rot.z);
            kframesw[0] = new Keyframe(0, rot.w);

            // Turning the world axes by the inverse rotation expresses them in the cube's own
            // frame, so rot times AngleAxis about them turns the cube about world right or up
            // rather than about its own axes.
            Vector3 right = Quaternion.Inverse(rot) * Vector3.right;
            Vector3 up = Quaternion.Inverse(rot) * Vector3.up;

            if (dir == 0)
            {
                Quaternion rot1 = rot * Quaternion.AngleAxis(-90, right);

                kframesx[1] = new Keyframe(1, rot1.x);
                kframesy[1] = new Keyframe(1, rot1.y);
                kframesz[1] = new Keyframe(1, rot1.z);
                kframesw[1] = new Keyframe(1, rot1.w);
            }
            else if (dir == 1)
            {
                Quaternion rot1 = rot * Quaternion.AngleAxis(90, right);

                kframesx[1] = new Keyframe(1, rot1.x);
                kframesy[1] = new Keyframe(1, rot1.y);
                kframesz[1] = new Keyframe(1, rot1.z);
                kframesw[1] = new Keyframe(1, rot1.w);
            }
            else if (dir == 2)
            {
                Quaternion rot1 = rot * Quaternion.AngleAxis(90, up);

                kframesx[1] = new Keyframe(1, rot1.x);
                kframesy[1] = new Keyframe(1, rot1.y);
                kframesz[1] = new Keyframe(1, rot1.z);
                kframesw[1] = new Keyframe(1, rot1.w);
            }
            else if (dir == 3)
            {
                Quaternion rot1 = rot * Quaternion.AngleAxis(-90, up);

                kframesx[1] = new Keyframe(1, rot1.x);
                kframesy[1] = new Keyframe(1, rot1.y);
                kframesz[1] = new Keyframe(1, rot1.z);
                kframesw[1] = new Keyframe(1, rot1.w);
            }

            curvex = new AnimationCurve(kframesx);
            curvey = new AnimationCurve(kframesy);
            curvez = new AnimationCurve(kframesz);
            curvew = new AnimationCurve(kframesw);

            // Every turn reuses the same clip, so the old curves are cleared before the new ones
            // are set.
            animClip.ClearCurves();

            // An empty path binds each curve to this object's own Transform.
            animClip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", curvex);
            animClip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", curvey);
            animClip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", curvez);
            animClip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", curvew);

            // Playing by name needs the clip to be already added to this object's Animation
            // component.
            anim.Play(animClip.name);
        }
    }
}
