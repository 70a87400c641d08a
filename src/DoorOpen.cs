/*
 * Animates a pair of sliding gate doors found by scene path and switches a collider between solid
 * and trigger. Start picks the Puertas1 or Puertas2 pair from unoDos. With unoDos false, it opens
 * the doors after one second, and Open then closes them again and makes the collider solid. With
 * unoDos true, Start does not open them, and a run of Open leaves them open and the collider a
 * trigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoorOpen : MonoBehaviour
{
	public bool unoDos;
	public Collider doorCollider;
	
	GameObject leftDoor;
	GameObject rightDoor;
	
	public float factor = 1f;
	
	AudioClip openClip;
	AudioClip closeClip;
	
	public virtual void Awake ()
	{
		// Added here in Awake so the audio property used by Start, Update and Open has a source.
		gameObject.AddComponent(typeof(AudioSource));
	}
	public virtual IEnumerator Start ()
	{
		openClip = Resources.Load("Sounds/GateOpen") as AudioClip;
		closeClip = Resources.Load("Sounds/GateClose") as AudioClip;
		
		if (unoDos)
		{
			leftDoor = GameObject.Find("Puertas2/leftDoor");
			rightDoor = GameObject.Find("Puertas2/rightDoor");
			doorCollider.isTrigger = false;
		}
		else
		{
			leftDoor = GameObject.Find("Puertas1/leftDoor");
			rightDoor = GameObject.Find("Puertas1/rightDoor");
			doorCollider.isTrigger = true;
			yield return new WaitForSeconds(1);
			StartCoroutine ("Open");
		}
	}
	
	public virtual void Update()
	{
		// Sound plays when GlobalVars.isSound differs from 1 and is muted when it equals 1;
		// volumes other than exactly 0 or 1 are left alone.
		if (Mathf.Abs(GlobalVars.isSound-1) != 0 && audio.volume == 0)
			audio.volume = 1;
		else if (Mathf.Abs(GlobalVars.isSound-1) == 0 && audio.volume == 1)
			audio.volume = 0;
	}
	
	public virtual IEnumerator Open ()
	{
		if (leftDoor != null && rightDoor != null)
		{	
			// Both doors first slide 0.5 × factor along x, then part along z in opposite
			// directions; Close reverses these two moves in the opposite order, without sound or
			// collider changes.
			iTween.MoveAdd(leftDoor,new Vector3(0.5f*factor,0,0),1);
			iTween.MoveAdd(rightDoor,new Vector3(0.5f*factor,0,0),1);
			audio.PlayOneShot(openClip);
			yield return new WaitForSeconds(1);
			iTween.MoveAdd(leftDoor,new Vector3(0,0,1f*factor),1);
			iTween.MoveAdd(rightDoor,new Vector3(0,0,-1f*factor),1);
		
			if (!unoDos)
			{
				yield return new WaitForSeconds(2);
				iTween.MoveAdd(leftDoor,new Vector3(0,0,-1f*factor),1);
				iTween.MoveAdd(rightDoor,new Vector3(0,0,1f*factor),1);
				audio.PlayOneShot(closeClip);
				yield return new WaitForSeconds(1);
				iTween.MoveAdd(leftDoor,new Vector3(-0.5f*factor,0,0),1);
				iTween.MoveAdd(rightDoor,new Vector3(-0.5f*factor,0,0),1);
				doorCollider.isTrigger = false;
			}
			else
			{
				Instantiate(Resources.Load("DoorOpen"),transform.position, Quaternion.identity);
				doorCollider.isTrigger = true;
			}
		}
	}
	
	public virtual IEnumerator Close ()
	{
		iTween.MoveAdd(leftDoor,new Vector3(0,0,-1f*factor),1);
		iTween.MoveAdd(rightDoor,new Vector3(0,0,1f*factor),1);
		yield return new WaitForSeconds(1);
		iTween.MoveAdd(leftDoor,new Vector3(-0.5f*factor,0,0),1);
		iTween.MoveAdd(rightDoor,new Vector3(-0.5f*factor,0,0),1);
	}
}
