/*
 * Runs the scripted level events ("actions") and the looping ambient sound. Callers pass an action
 * name to ActionManager, which finds the matching entry in the actions array and starts the
 * coroutine for it, usually with that entry's index. Each coroutine sets GlobalVars flags, sends
 * WideScreen to the main camera, animates or messages the configured objects, and in most cases
 * sends UnWideScreen at the end. GlobalVars.inAction works as a shared lock: ActionManager starts
 * nothing while it is true, and only some coroutines clear it. Start must run before any action,
 * because it caches the camera and the audio clips.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

public class GameDown : MonoBehaviour {
	/// <summary>
	/// Main camera object, cached in Start; it receives the WideScreen and UnWideScreen messages
	/// and the shake tweens.
	/// </summary>
	private GameObject _camera;
	/// <summary>
	/// Entries set in the Inspector; the coroutines read name, parentObject (the object moved or
	/// messaged), objPosition (a secondary transform used as a spawn point, message target or
	/// object to remove) and destroy (whether parentObject is removed at the end).
	/// </summary>
	public ActionConfig[] actions;
  	private int index = 0;
	
    /// <summary>
    /// One-shot effect clips and the looping ambient clip, all loaded from Resources in Start.
    /// </summary>
    private AudioClip splashClip; private AudioClip earthClip; private AudioClip enviromentClip;
    private AudioClip bridgeClip; private AudioClip teleportClip;
  
    /// <summary>
    /// The AudioSource is added here because Awake runs before Start, so the audio property exists
    /// when Start configures and plays it.
    /// </summary>
    public void Awake(){
		gameObject.AddComponent(typeof(AudioSource));
    }
    
	public void Start () {
		_camera = Camera.main.gameObject;
    	splashClip 		= (AudioClip)Resources.Load("Sounds/splash", 		typeof(AudioClip));
    	earthClip 		= (AudioClip)Resources.Load("Sounds/earthquake", 	typeof(AudioClip));
    	bridgeClip 		= (AudioClip)Resources.Load("Sounds/lavabridge", 	typeof(AudioClip));
    	teleportClip 	= (AudioClip)Resources.Load("Sounds/teleport", 	typeof(AudioClip));
    
    	// The planet name picks the ambient loop: "Jungull" gets the water clip, and any other
    	// name gets the lava clip.
    	if (GlobalVars.planetName == "Jungull") 	enviromentClip = (AudioClip)Resources.Load("Sounds/Water",  typeof(AudioClip));
    	else 										enviromentClip = (AudioClip)Resources.Load("Sounds/Lava" ,   typeof(AudioClip));
    	
    	
    	// The ambient clip loops on this AudioSource, and effect sounds are layered on top of it
    	// through PlayOneShot.
    	audio.loop = true;
    	audio.clip = enviromentClip;
    	audio.Play();
	}

    public void Update(){
      // The expression is zero only when isSound equals 1, so an isSound of 1 mutes the ambient
      // loop and any other value restores full volume. Checking the current volume first means the
      // property is written only when the setting flips.
      if (Mathf.Abs(GlobalVars.isSound - 1) != 0 && audio.volume == 0) 		audio.volume = 1;
      else if (Mathf.Abs(GlobalVars.isSound - 1) == 0 && audio.volume == 1) audio.volume = 0;
    }

//ACTIONS
public void ActionManager(string a) {
    // Every entry is scanned, so an unknown name starts nothing. StartCoroutine runs a coroutine
    // up to its first yield at once, and every coroutine here sets inAction before yielding. So
    // once one entry matches, later entries with the same name fail the inAction check and are
    // skipped.
    for (int i=0; i<actions.Length; i++) {
      if (a == actions[i].name && GlobalVars.inAction == false) {
          // The matched index i is passed on, except that Action2 and Action3 always use entries 1
          // and 2, and Teleport receives the name instead. Action1a2 and Action3a2 reuse the
          // Action1a and Action3a coroutines with their own entry.
          switch (a) {
              case "Action1"            : StartCoroutine(Action1(i));
  	                                     break;
              case "Action1a"           : StartCoroutine(Action1a(i));
  	                                     break;
  	          case "Action1a2"          : StartCoroutine(Action1a(i));
  	                                     break;
              case "Action2"            : StartCoroutine(Action2());
  	                                     break;
  	          case "Action3"            : StartCoroutine(Action3());
  	                                     break;
  	          case "Action3a"           : StartCoroutine(Action3a(i));
  	                                     break;
  	          case "Action3a2"          : StartCoroutine(Action3a(i));
  	                                     break;
  	          case "Action4"            : StartCoroutine(Action4(i));
  	                                     break;
  	          case "Action5"            : StartCoroutine(Action5(i));
  	                                     break;
  	          case "Action5a"           : StartCoroutine(Action5a(i));
  	                                     break;
  	          case "Teleport"           : StartCoroutine(Teleport("Teleport"));
  	                                     break;
  	          case "Teleport2"          : StartCoroutine(Teleport("Teleport2"));
  	                                     break;
  	          case "PalmaMost"          : StartCoroutine(PalmaMost(i));
  	                                     break;
  	          case "PalmaMostAction"    : StartCoroutine(PalmaMostAction(i));
  	                                     break;
  	          case "PalmaMostAction2"   : StartCoroutine(PalmaMostAction2(i));
  	                                     break;
  	          case "ExtraQar"           : StartCoroutine(ExtraQar(i));
  	                                     break;
  	          case "Zamok"              : StartCoroutine(Zamok(i));
  	                                     break;
  	          case "Finish"             : StartCoroutine(Finish(i));
  	                                     break;
  	          case "FinishBonus"        : StartCoroutine(FinishBonus(i));
                           break;
          }
      }
      }
    }

    /// <summary>
    /// Ignores i and always works on entry 0. It sets action1 and inAction and leaves both set when
    /// it ends.
    /// </summary>
    public IEnumerator Action1 (int i) {
      GlobalVars.action1 = true;
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Action1");
      yield return new WaitForSeconds(2);
  
      // GetComponentsInChildren puts the parent itself first in the array, and the index check
      // below skips it, so only the children are raised.
      Transform[] qarer = actions[0].parentObject.GetComponentsInChildren<Transform>();
      int index = 0;
      foreach(Transform t in qarer){
        if(index == 0){
          index++;
          continue;
        }
        // The children rise one after another, not together. The loop yields every frame until
        // this child has climbed 2.5 units at 10 units per second, about a quarter of a second,
        // and only then moves to the next child. Each child needs a collider.
        t.collider.enabled = true;
        float yPos = t.position.y;
        while(t.position.y < (yPos + 2.5f)){
          Vector3 pos = t.position;
          pos.y = t.position.y + (Time.deltaTime * 10);
          t.position = pos;
          yield return null;
        }
        	// The splash plays once per child, and the punch adds a bounce after the rise.
        	audio.PlayOneShot(splashClip);
	        iTween.PunchPosition(t.gameObject, iTween.Hash("y", yPos + 2.5f, "time", 1));
      }
      if (actions[0].destroy) Destroy(actions[0].parentObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      // Records the finished action in GlobalVars.action; action1 and inAction remain true.
      GlobalVars.action = "Action1";
    }
    
    /// <summary>
    /// Follows the same sequence as Action1 but on entry i, and each child rises by the absolute y
    /// of the parent. With the parent at y -3, each child climbs 3 units; with the parent at y 0
    /// the loop ends at once and the child does not move.
    /// </summary>
    public IEnumerator Action1a (int i) {
      GlobalVars.action1 = true;
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Action1");
      yield return new WaitForSeconds(2);
  
      GameObject parO = actions[i].parentObject;
      Transform[] qarer = parO.GetComponentsInChildren<Transform>();
      int index = 0;
      foreach(Transform t in qarer){
        if(index == 0){
          index++;
          continue;
        }
        t.collider.enabled = true;
        float yPos = t.position.y;
        while(t.position.y < (yPos + Mathf.Abs(parO.transform.position.y))){
          Vector3 pos = t.position;
          pos.y = t.position.y + (Time.deltaTime * 10);
          t.position = pos;
          yield return null;
        }
        	audio.PlayOneShot(splashClip);
	        // The punch amount stays 2.5 whatever rise distance was used above.
	        iTween.PunchPosition(t.gameObject, iTween.Hash("y", yPos + 2.5f, "time", 1));
      }
      if (actions[i].destroy) Destroy(actions[i].parentObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      GlobalVars.action = "Action1";
    }
    
    /// <summary>
    /// Raises the entry's parentObject itself, not its children, by 3.5 units at 10 units per
    /// second. It then clears inAction so further actions can start.
    /// </summary>
    public IEnumerator ExtraQar (int i) {
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "ExtraQar");
      yield return new WaitForSeconds(2);
      Transform qar = actions[i].parentObject.transform;
      qar.collider.enabled = true;
      float yPos = qar.position.y;
      while(qar.position.y < (yPos + 3.5f)){
          Vector3 pos = qar.position;
          pos.y = qar.position.y + (Time.deltaTime * 10);
          qar.position = pos;
          yield return null;
      }
        audio.PlayOneShot(splashClip);
        iTween.PunchPosition(qar.gameObject, iTween.Hash("y", yPos + 2.5f, "time", 1));
      
      if (actions[i].destroy) Destroy(actions[i].parentObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      GlobalVars.inAction = false;
    }

    /// <summary>
    /// Uses entry 1 whatever name matched. After one second ExtraAction2 runs alongside this
    /// coroutine. Two seconds later the camera shakes, and an EarthSpikes effect appears 2.39 units
    /// below the object and is destroyed after two seconds.
    /// </summary>
    public IEnumerator Action2 () {
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Action2");
      yield return new WaitForSeconds(1);
      StartCoroutine(ExtraAction2());
      yield return new WaitForSeconds(2);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Destroy(Instantiate(Resources.Load("EarthSpikes") , actions[1].parentObject.transform.position - new Vector3(0, 2.39f , 0), Quaternion.identity), 2);
      // Sinks the object at 2 units per second until its y is 0 or lower; from y 1.5 that takes
      // about 0.75 seconds. An object that already starts at or below 0 does not move.
      while(actions[1].parentObject.transform.position.y > 0){
        Vector3 pos = actions[1].parentObject.transform.position;
        pos.y = actions[1].parentObject.transform.position.y - (Time.deltaTime * 2);
        actions[1].parentObject.transform.position = pos;
        yield return null;
      }
      // By this point ExtraAction2 has already read objPosition, which it does as soon as it
      // starts, so removing it here does not affect the spawned object.
      if(actions[1].destroy) Destroy(actions[1].parentObject);
      if(actions[1].objPosition != null) Destroy(actions[1].objPosition.gameObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      // Clears action2; inAction stays true.
      GlobalVars.action2 = false;
  
    }
    
    /// <summary>
    /// Works like Action2 but on entry i, without the Banali2 object, with the earthquake sound,
    /// and sinking to -1.2 instead of 0.
    /// </summary>
    public IEnumerator Zamok (int i) {
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Zamok");
      yield return new WaitForSeconds(2);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Destroy(Instantiate(Resources.Load("EarthSpikes") , actions[i].parentObject.transform.position - new Vector3(0, 2.39f , 0), Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[i].parentObject.transform.position.y > (-1.2f)){
        Vector3 pos = actions[i].parentObject.transform.position;
        pos.y = actions[i].parentObject.transform.position.y - (Time.deltaTime * 2);
        actions[i].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[i].destroy) Destroy(actions[i].parentObject);
      if(actions[i].objPosition != null) Destroy(actions[i].objPosition.gameObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      GlobalVars.action2 = false;
  
    }

    /// <summary>
    /// Spawns Banali2 0.7 units right of entry 1's objPosition and slides it back 0.7 units over
    /// one second so it ends on that point, then tips it 90 degrees about x. The as cast yields
    /// null if the loaded resource is not a GameObject.
    /// </summary>
    public IEnumerator ExtraAction2 () {
      GameObject banali = Instantiate(Resources.Load("Banali2"),actions[1].objPosition.transform.position + new Vector3(0.7f,0,0) , Quaternion.identity) as GameObject;
      iTween.MoveAdd(banali, new Vector3(-0.7f,0,0), 1);
      yield return new WaitForSeconds(	1);
      iTween.RotateTo(banali, new Vector3(90,0,0),1);
    }

    /// <summary>
    /// Uses entry 2 whatever name matched. It sinks that object to y 0 one second after the
    /// letterbox starts, then clears action3 while inAction stays true.
    /// </summary>
    public IEnumerator Action3 () {
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Action3");
      yield return new WaitForSeconds(1);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Destroy(Instantiate(Resources.Load("EarthSpikes") , actions[2].parentObject.transform.position - new Vector3(0, 2.39f , 0), Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[2].parentObject.transform.position.y > 0){
        Vector3 pos = actions[2].parentObject.transform.position;
        pos.y = actions[2].parentObject.transform.position.y - (Time.deltaTime * 2);
        actions[2].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[2].destroy) Destroy(actions[2].parentObject);
      if(actions[2].objPosition != null) Destroy(actions[2].objPosition.gameObject);
      yield return new WaitForSeconds(1);
      _camera.SendMessage("UnWideScreen");
      GlobalVars.action3 = false;
  
    }

    /// <summary>
    /// Sinks entry i to -0.6 and clears inAction itself. UnWideScreen follows at once with no
    /// closing pause, and WideScreen gets an empty string.
    /// </summary>
    public IEnumerator Action3a (int i) {
      GlobalVars.inAction = true;
      GlobalVars.action1 = true;
      _camera.SendMessage("WideScreen", "");
      yield return new WaitForSeconds(1);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Destroy(Instantiate(Resources.Load("EarthSpikes") , actions[i].parentObject.transform.position - new Vector3(0, 2.39f , 0), Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[i].parentObject.transform.position.y > -0.6f){
        Vector3 pos = actions[i].parentObject.transform.position;
        pos.y = actions[i].parentObject.transform.position.y - (Time.deltaTime * 2);
        actions[i].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[i].destroy) Destroy(actions[i].parentObject);
      if(actions[i].objPosition != null) Destroy(actions[i].objPosition.gameObject);
      GlobalVars.inAction = false;

      _camera.SendMessage("UnWideScreen");
    }
    
    /// <summary>
    /// Slides the object forward along z at 2 units per second until z reaches 4; starting from z 1
    /// that takes about 1.5 seconds.
    /// </summary>
    public IEnumerator PalmaMost(int i){
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "");
      yield return new WaitForSeconds(1);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        // Unity's implicit bool test treats a missing or destroyed objPosition as false, so the
        // dust then appears at the scene object named ComodinPoint instead.
        Transform comodin = (!actions[i].objPosition) ? GameObject.Find("ComodinPoint").transform : actions[i].objPosition;
        Destroy(Instantiate(Resources.Load("Dust") , comodin.position , Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[i].parentObject.transform.position.z < 4.0f){
        Vector3 pos = actions[i].parentObject.transform.position;
        pos.z = actions[i].parentObject.transform.position.z + (Time.deltaTime * 2);
        actions[i].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[i].destroy) Destroy(actions[i].parentObject);
      if(actions[i].objPosition != null) Destroy(actions[i].objPosition.gameObject);
      GlobalVars.inAction = false;

      _camera.SendMessage("UnWideScreen");
    }
    
    /// <summary>
    /// Identical to PalmaMost except for the WideScreen argument.
    /// </summary>
    public IEnumerator PalmaMostAction(int i){
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "PalmaMost");
      yield return new WaitForSeconds(1);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Transform comodin = (!actions[i].objPosition) ? GameObject.Find("ComodinPoint").transform : actions[i].objPosition;
        Destroy(Instantiate(Resources.Load("Dust") , comodin.position , Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[i].parentObject.transform.position.z < 4.0f){
        Vector3 pos = actions[i].parentObject.transform.position;
        pos.z = actions[i].parentObject.transform.position.z + (Time.deltaTime * 2);
        actions[i].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[i].destroy) Destroy(actions[i].parentObject);
      if(actions[i].objPosition != null) Destroy(actions[i].objPosition.gameObject);
      GlobalVars.inAction = false;
      _camera.SendMessage("UnWideScreen");
    }
    
    /// <summary>
    /// Same as PalmaMostAction with PalmaMost2 as the WideScreen argument, and it leaves
    /// objPosition in place.
    /// </summary>
    public IEnumerator PalmaMostAction2(int i){
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "PalmaMost2");
      yield return new WaitForSeconds(1);
        iTween.ShakePosition (_camera, iTween.Hash("x", 0.2f, "time", 2));
        Transform comodin = (!actions[i].objPosition) ? GameObject.Find("ComodinPoint").transform : actions[i].objPosition;
        Destroy(Instantiate(Resources.Load("Dust") , comodin.position , Quaternion.identity), 2);
        audio.PlayOneShot(earthClip);
      while(actions[i].parentObject.transform.position.z < 4.0f){
        Vector3 pos = actions[i].parentObject.transform.position;
        pos.z = actions[i].parentObject.transform.position.z + (Time.deltaTime * 2);
        actions[i].parentObject.transform.position = pos;
        yield return null;
      }
      if(actions[i].destroy) Destroy(actions[i].parentObject);
      GlobalVars.inAction = false;
      _camera.SendMessage("UnWideScreen");
    }
    
    /// <summary>
    /// The HolyFire effect lasts three seconds. Open is sent to objPosition four seconds after the
    /// effect spawns, and four more seconds pass before the letterbox closes. The holy clip is
    /// loaded from Resources on every run, and action4 is cleared at the end while inAction is not.
    /// </summary>
    public IEnumerator Action4 (int i) {
      GlobalVars.action4 = true;
      GlobalVars.inAction = true;
      _camera.SendMessage("WideScreen", "Action4");
      yield return new WaitForSeconds(1);
      
      Transform center = GameObject.Find("HolyFireCenter").transform;
      
      Destroy(Instantiate(Resources.Load("HolyFire"), center.position, Quaternion.identity), 3);
      audio.PlayOneShot((AudioClip)Resources.Load("Sounds/holy", typeof(AudioClip)));
      
      yield return new WaitForSeconds(4);
      
      actions[i].objPosition.gameObject.SendMessage("Open");
      
      yield return new WaitForSeconds(4);

      _camera.SendMessage("UnWideScreen");
      GlobalVars.action4 = false;
    }
    
    /// <summary>
    /// Plays the bridge sound and sends Action to the entry's parentObject, which carries out the
    /// animation itself. action1 and inAction stay true afterwards.
    /// </summary>
    public IEnumerator Action5 (int i) {
	    GlobalVars.action1 = true;
	    GlobalVars.inAction = true;
	    _camera.SendMessage("WideScreen", "Action5");
	    yield return new WaitForSeconds(2);
	    
	    audio.PlayOneShot(bridgeClip);
	    actions[i].parentObject.gameObject.SendMessage("Action");
	  
	    yield return new WaitForSeconds(4);
	    _camera.SendMessage("UnWideScreen");
    }
    
    /// <summary>
    /// Same as Action5 but using the action5 flag, which is cleared after the four-second wait.
    /// </summary>
    public IEnumerator Action5a (int i) {
	    GlobalVars.action5 = true;
	    GlobalVars.inAction = true;
	    _camera.SendMessage("WideScreen", "Action5a");
	    yield return new WaitForSeconds(2);
	    
	    audio.PlayOneShot(bridgeClip);
	    actions[i].parentObject.gameObject.SendMessage("Action");
	    
	    yield return new WaitForSeconds(4);
	    _camera.SendMessage("UnWideScreen");
	    GlobalVars.action5 = false;
    }
    
    /// <summary>
    /// Forwards the action name to WideScreen. The teleport sound plays after two seconds, at the
    /// moment the letterbox closes, and inAction stays set.
    /// </summary>
    public IEnumerator Teleport(string action) {
	GlobalVars.teleport = true;
	GlobalVars.inAction = true;
	_camera.SendMessage("WideScreen", action);
	yield return new WaitForSeconds(2);
	audio.PlayOneShot(teleportClip);
	_camera.SendMessage("UnWideScreen");
	GlobalVars.teleport = false;
    }
    
    /// <summary>
    /// Sends Close to objPosition, waits one more second, then creates an iTween camera fade and
    /// drives it to full amount over one second. The letterbox is not closed here, and finish and
    /// inAction stay true.
    /// </summary>
    public IEnumerator Finish(int i) {
	GlobalVars.finish = true;
	GlobalVars.inAction = true;
	_camera.SendMessage("WideScreen", "Finish");
	yield return new WaitForSeconds(2);
	actions[i].objPosition.gameObject.SendMessage("Close");
	yield return new WaitForSeconds(1);
	iTween.CameraFadeAdd ();
	iTween.CameraFadeTo (1, 1);
    }
    
    /// <summary>
    /// Same ending as Finish without the Close message, so the fade starts one second sooner.
    /// </summary>
    public IEnumerator FinishBonus(int i) {
	GlobalVars.finish = true;
	GlobalVars.inAction = true;
	_camera.SendMessage("WideScreen", "Finish");
	yield return new WaitForSeconds(2);
	iTween.CameraFadeAdd ();
	iTween.CameraFadeTo (1, 1);
    }
//ACTIONS

}
