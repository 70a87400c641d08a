using UnityEngine;
using System.Collections;

[System.Serializable]
public class UseButtonManager : MonoBehaviour {
	
	// Obtained using the touchscreen.
	GameObject qarObject;
	
	// Position of where we touched.
	Vector2 worldPos;
	public Vector2 offset;
	
	GUITexture useButton;
	
	public virtual void Awake()
	{
	}
	
	// Manage touchscreen logic.
	public virtual IEnumerator PickUpQar()
	{
		if (qarObject != null)
		{
			// Disable the button.
			useButton.enabled = false;
			
			GlobalVars.pickedQar = qarObject.name;
			
			// Turn off the collider.
			qarObject.collider.enabled = false;

			// Go in the center of the tower.
			iTween.MoveTo(qarObject, transform.position+new Vector3(0, 0.5f, 0), 0.75f);
			
			// Scale down at the same time.
			iTween.ScaleTo(qarObject, Vector3.zero, 0.75f);

			yield return new WaitForSeconds(1);
			
			// Destroy
			Destroy(qarObject);
		}
	}
}
