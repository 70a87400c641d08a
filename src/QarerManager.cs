/*
 * Counts activated qars down from the inspector value and opens the door once the count reaches
 * zero. Activate disables a qar's trigger, flashes the camera, spawns a ManaBlue effect and plays
 * the magic sound, then after two seconds swaps the qar's material and decrements qarer. Update
 * starts DoorOpen a single time through the doorOpened flag and mirrors GlobalVars.isSound into
 * the volume. On Level11, guide arrows and a help text are added.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class QarerManager : MonoBehaviour {
	public Material _material;
	public int qarer;
	private GameObject _camera;
	private bool doorOpened = false;
	private AudioClip qarClip;
	private AudioClip holyClip;
	private Transform center;
	private Transform[] qars;
	private GameObject flecha;
	
	
	public void Awake() {
		
	_camera = Camera.main.gameObject;
	
	// GlobalVars.qarCount only receives the starting value; later decrements change qarer alone.
	GlobalVars.qarCount = qarer;
	
	gameObject.AddComponent(typeof(AudioSource));

	}
	
	
	public void Start () {
		
	qarClip = Resources.Load("Sounds/qarmagic") as AudioClip;
	

		
	center = GameObject.Find("HolyFireCenter").transform;
		
		
	if(GlobalVars.loadingLevel == "Level11"){
	
	Destroy(Instantiate(Resources.Load("Flecha"), center.position+new Vector3(0, 2, 0), Quaternion.identity), 19);
	
	qars = GameObject.Find("Qarer").GetComponentsInChildren<Transform>();
	
		
	// Starts at 1 because GetComponentsInChildren puts the Qarer object's own Transform first;
	// Qar4 gets no arrow, and each arrow is destroyed after 19 seconds.
	for(var i=1; i<qars.Length; i++){
		
		if(qars[i].name == "Qar4"){
			continue;
		}
		
		Destroy(Instantiate(Resources.Load("Flecha"), qars[i].position+new Vector3(0, 2, 0), Quaternion.identity), 19);
		
	}

	}
	
	}
	
	
	public void Update () {
	
	if(qarer <= 0 && !doorOpened){
			doorOpened = true;
			StartCoroutine(DoorOpen());
		}
	
	
	// An isSound of 1 mutes and any other value restores full volume; only a volume of exactly 0
	// or 1 is switched.
	if(Mathf.Abs(GlobalVars.isSound-1) != 0 && audio.volume == 0)
			audio.volume = 1;
			
			else
				
		if(Mathf.Abs(GlobalVars.isSound-1) == 0 && audio.volume == 1)
			audio.volume = 0;
			
		if(Input.GetKeyDown("p"))
				StartCoroutine(DoorOpen());
	
	
	}
	
	
	public IEnumerator  Activate ( GameObject qar){
		qar.collider.isTrigger = false;
		_camera.SendMessage("Flash", new Color(1f, 1f, 1, 0.3f));
		Destroy(Instantiate(Resources.Load("ManaBlue"), qar.transform.position, Quaternion.identity), 2);
		audio.clip = qarClip;
		
		audio.Play();
		
		yield return new WaitForSeconds(2f);
		
		qar.renderer.material = _material;
		
		qarer--;
		
		

	
	}
	
	public IEnumerator DoorOpen(){
		GameObject actionManager = GameObject.Find("ActionManager");
		actionManager.SendMessage("ActionManager","Action4");
		
		GlobalVars.action = "DoorOpen";
	
		if(GlobalVars.loadingLevel == "Level11"){
			
			Destroy(GlobalVars.helpManager);
			
			yield return new WaitForSeconds(1);
			
			var help = Instantiate(Resources.Load("HelpText"), new Vector3(0.5f, 0.15f, 0), Quaternion.identity) as GameObject;
			help.SendMessage("ShowText", 2);
			
			Destroy(help, 8);
			
		
		}
		
	
	
	}
	
	
}
