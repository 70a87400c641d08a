/*
 * Implements a lever that the player pulls with R from within distance. Pulling it tilts rubilnik,
 * plays a sound, sends a message to the object named by action, and spins the three mexanizm
 * objects faster and faster for 2 s. A Flecha marker is shown by polling GetDistance until the
 * first pull destroys it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Rubilnik : MonoBehaviour {
	public GameObject rubilnik;
	public float angle = 40;
	public GameObject mexanizm1;
	public GameObject mexanizm2;
	public GameObject mexanizm3;
	/// <summary>
	/// Serves both as the name looked up with GameObject.Find and as the message name when argument
	/// is set. Without an argument, "Action" is sent.
	/// </summary>
	public string action = "Action";
	public string argument;
	public bool oneTime;
	public float distance = 3;
	
	private GameObject actionObject;
	private Transform _transform;
	private GameObject flecha;
	private AudioClip rubilnikClip;
	
	void Awake () {
		_transform = transform;
		gameObject.AddComponent(typeof(AudioSource));
	}
	
	void Start () {
		actionObject = GameObject.Find (action);
		flecha = Instantiate(Resources.Load("Flecha"),_transform.position+new Vector3(0,2,0),Quaternion.identity) as GameObject;
		flecha.SetActiveRecursively(false);
		rubilnikClip = Resources.Load("Sounds/rubilnik") as AudioClip;
		// Checks the player's distance every second, starting after 3 s.
		InvokeRepeating("GetDistance",3,1);
	}
	
	void Update () {
		// Each R press within range starts a new Action coroutine.
		if (Input.GetKeyDown("r") && Vector3.Distance(PlayerMovementMotor._transform.position,_transform.position)<=distance) StartCoroutine(Action());
			
		if (Mathf.Abs(GlobalVars.isSound-1)!=0 && audio.volume==0)
			audio.volume = 1;
		else if (Mathf.Abs(GlobalVars.isSound-1)==0 && audio.volume==1)
			audio.volume = 0;
	}
	
	IEnumerator Action () {		
		// The first pull stops the polling and destroys the marker. Destroy takes effect at the
		// end of the frame, so the null check below still passes on this first run. On later runs
		// of a one-time lever, flecha is null and the coroutine exits.
		if(flecha!=null)
		{
			CancelInvoke();
			Destroy(flecha);
		}
		
		if(flecha==null && oneTime)
			yield break;
		
		if(oneTime)
			gameObject.tag = string.Empty;
		
		iTween.RotateTo(rubilnik,transform.forward*angle,1);

		audio.clip = rubilnikClip;
		audio.Play();
		
		yield return new WaitForSeconds(0.5f);
		
		// Levers that are not one-time swing back 0.5 s after they are pulled.
		if(!oneTime)
			iTween.RotateTo(rubilnik,new Vector3(0,0,0),1);
		
		if (actionObject) {
			if (argument != null && argument != string.Empty)
				actionObject.SendMessage(action,argument);
			else
				actionObject.SendMessage("Action");
		}
		
		// The spin speed at t seconds is 50t degrees per second, so the mechanisms turn about 100
		// degrees in total over the 2 s.
		float startTime = Time.time;
		while(Time.time - startTime < 2) {
			mexanizm1.transform.Rotate(Vector3.forward * Time.deltaTime * (Time.time - startTime) * 50);
			mexanizm2.transform.Rotate(Vector3.forward * Time.deltaTime * (Time.time - startTime) * 50);
			mexanizm3.transform.Rotate(Vector3.forward * Time.deltaTime * (Time.time - startTime) * 50);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// When the marker becomes visible, ShowText is sent with (13, 10) once. It is sent again only
	/// after the player leaves range and comes back.
	/// </summary>
	void GetDistance () {
		if(Vector3.Distance(PlayerMovementMotor._transform.position,_transform.position)<=distance) {
			if(!flecha.active) {
				flecha.SetActiveRecursively(true);
				if(GlobalVars.helpManager)
					GlobalVars.helpManager.SendMessage("ShowText",new Vector2(13,10));
			}
		} else
			flecha.SetActiveRecursively(false);
	}
}
