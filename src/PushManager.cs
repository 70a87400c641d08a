/*
 * Loops forever: every half second each object tagged "Psher" replays its animation, and this
 * object's audio replays after the "Take 001" clip length, read from the first tagged object, plus
 * half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PushManager : MonoBehaviour {

private GameObject[] _gameObjects;

private float length;

	// Use this for initialization
	public void Start () {
	_gameObjects = GameObject.FindGameObjectsWithTag("Psher");
	
	length = _gameObjects[0].animation["Take 001"].length;
	
	Debug.Log(length);
	
	StartCoroutine("Manager");
	StartCoroutine("AudioManager");
	}
	
	
	public IEnumerator Manager (){
	
		while(true){
			for (int a=0; a<_gameObjects.Length; a++)
			_gameObjects[a].animation.Play();
			yield return new WaitForSeconds(0.5f);
	
	}
	}
	
	public IEnumerator AudioManager (){
	
		while(true){
			audio.Play();
			yield return new WaitForSeconds(length+0.5f);
	
	}
	}
}
