/*
 * Runs a pressure button. Each Action call pushes it down, LateUpdate lets it rise once the calls
 * stop, and reaching yPosEnd sends the action string to the ActionManager object exactly once. A
 * periodic GetDistance check shows an arrow and a hint while the player is near.
 */
using UnityEngine;

[System.Serializable]
public class MakeAction : MonoBehaviour {
	private bool isExecuted;
	public float yPosEnd;
	public string action;
	public float distance = 3;
	private float yPosStart;
	private float lastTime;
	private GameObject actionManager;
	private Transform _transform;
	private GameObject flecha;
	private AudioClip knopkaClip;
	
	void  Awake (){
		_transform = transform;
	
		// The AudioSource is added in Awake so it exists before Start and LateUpdate use audio.
		gameObject.AddComponent(typeof(AudioSource));
	}
	
	void  Start (){
        yPosStart = transform.position.y;
                
		actionManager = GameObject.Find("ActionManager");
		
		flecha = Instantiate(Resources.Load("Flecha"), _transform.position + new Vector3(0, 1, 0), Quaternion.identity) as GameObject;
		flecha.SetActiveRecursively(false);
		
		knopkaClip = Resources.Load("Sounds/knopka") as AudioClip;
	
    	// The first check runs after 3 s, then one runs every second.
    	InvokeRepeating ("GetDistance", 3, 1);
	}
	
	void  Action (){
		if (!isExecuted) {
			if (_transform.position.y > yPosEnd) {
				// Sinks 2 units per second of calls, clamped so it never passes yPosEnd.
				float y = _transform.position.y - (Time.deltaTime * 2);
				
				_transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
				
				y = Mathf.Max(_transform.position.y, yPosEnd);
				
				_transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
			} else {
				if (flecha) {
					// Stops the proximity checks before the arrow is destroyed, since GetDistance
					// reads it.
					CancelInvoke();
					Destroy(flecha);
				}
				
				isExecuted = true;
				
				audio.clip = knopkaClip;
				audio.Play();
				
				actionManager.SendMessage("ActionManager", action);
			}
			
			// Stamps every press so LateUpdate can tell the button is still held.
			lastTime = Time.time;
		}
	}
	
	void  LateUpdate (){
		if (!isExecuted) {
			if (_transform.position.y < yPosStart) {
				// Rises only after 0.1 s with no Action call, at 2 units per second, capped at the
				// start height. An executed button stays down.
				if (Time.time - lastTime > 0.1f) {
					float y = _transform.position.y + (Time.deltaTime * 2);
					
					_transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
					
					y = Mathf.Min(yPosStart, _transform.position.y);
				
					_transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
				}
			}
		}
		
		// Mutes when GlobalVars.isSound is exactly 1 and unmutes otherwise, changing volume only
		// when it sits at the opposite extreme.
		if (Mathf.Abs(GlobalVars.isSound - 1) != 0 && audio.volume == 0) {
			audio.volume = 1;
		} else if (Mathf.Abs(GlobalVars.isSound - 1) == 0 && audio.volume == 1) {
			audio.volume = 0;
		}
	}
	
	void  GetDistance (){	
		if (Vector3.Distance(PlayerMovementMotor._transform.position, _transform.position) <= distance) {
    		if (!flecha.active) {
    			flecha.SetActiveRecursively(true);
			
				if (GlobalVars.helpManager)
					GlobalVars.helpManager.SendMessage("ShowText", new Vector2(4,10));
			}
		} else {
			flecha.SetActiveRecursively(false);
		}
	}
}
