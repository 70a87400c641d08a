/*
 * Plays the marti clip when a Marti-tagged collider enters and fades the volume with horizontal
 * distance to the player. Both stay off while GlobalVars.isSound is 1.
 */
using UnityEngine;

[System.Serializable]
public class MartiSoundManager : MonoBehaviour {
	private AudioClip martiClip;
	private Transform player;
	
	void  Awake (){
		gameObject.AddComponent(typeof(AudioSource));
	}
	
	void  Start (){
		martiClip = Resources.Load("Sounds/marti") as AudioClip;
		player = PlayerMovementMotor._transform;
	}
	
	void  Update (){
		if (Mathf.Abs(GlobalVars.isSound - 1) == 0) return;
	
		float dist = player.position.x - transform.position.x;
		
		// Volume is 1/(0.75·|dx|) within 8 units, so 2 units away gives about 0.67.
		if (Mathf.Abs(dist) < 8)
			audio.volume = 1 / (Mathf.Abs(dist) * 0.75f);
		else
			audio.volume = 0;
	}
	
	void  OnTriggerEnter ( Collider  col  ){
		if (col.tag == "Marti" && Mathf.Abs(GlobalVars.isSound - 1) != 0) 
			audio.PlayOneShot(martiClip);
	}
}
