using UnityEngine;

/// <summary>
/// The type of an on-screen stick field that PlayerMovementMotor declares and leaves unused.
/// </summary>
[System.Serializable]
public class Joystick : MonoBehaviour
{
}
