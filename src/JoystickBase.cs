using UnityEngine;

/// <summary>
/// The on-screen stick that PlayerMovementMotor reads on mobile. It sits on a GUITexture object;
/// AxisX and AxisY give the offset of the touch held on its rect from the rect's centre over half
/// the rect's size, each in -1..1, and 0 while no touch is on it.
/// </summary>
[System.Serializable]
public class JoystickBase : MonoBehaviour
{
	public static JoystickBase GetInstance(string name)
	{
		GameObject stick = GameObject.Find(name);
		return stick ? (JoystickBase)stick.GetComponent(typeof(JoystickBase)) : null;
	}

	public float AxisX
	{
		get { return Axis().x; }
	}

	public float AxisY
	{
		get { return Axis().y; }
	}

	private Vector2 Axis()
	{
		GUITexture stick = guiTexture;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Vector2 touch = Input.GetTouch(i).position;
			if (!stick.HitTest(touch))
				continue;
			Rect inset = stick.pixelInset;
			float halfWidth = (transform.localScale.x * Screen.width + inset.width) / 2;
			float halfHeight = (transform.localScale.y * Screen.height + inset.height) / 2;
			float centreX = transform.position.x * Screen.width + inset.x;
			float centreY = transform.position.y * Screen.height + inset.y;
			return new Vector2(Mathf.Clamp((touch.x - centreX) / halfWidth, -1, 1), Mathf.Clamp((touch.y - centreY) / halfHeight, -1, 1));
		}
		return Vector2.zero;
	}
}
