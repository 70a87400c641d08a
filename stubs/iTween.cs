// Stand-in for the iTween plugin: tweens of a GameObject's transform over time, and a camera fade.
// Plain declarations for now: the calls do nothing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { }
    public static void MoveTo(GameObject target, Hashtable args) { }
    public static void MoveAdd(GameObject target, Vector3 amount, float time) { }
    public static void MoveAdd(GameObject target, Hashtable args) { }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { }
    public static void ScaleBy(GameObject target, Vector3 amount, float time) { }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { }
    public static void RotateAdd(GameObject target, Vector3 amount, float time) { }
    public static void PunchPosition(GameObject target, Hashtable args) { }
    public static void PunchRotation(GameObject target, Hashtable args) { }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { }
    public static void ShakePosition(GameObject target, Hashtable args) { }
    public static void CameraFadeAdd() { }
    public static void CameraFadeTo(float amount, float time) { }
    public static void CameraFadeFrom(float amount, float time) { }
}
