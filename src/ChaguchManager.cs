/*
 * Drives a set of child objects up and down in a repeating stamp motion. Start reads the rest
 * height from the first child and turns the stored rise into an absolute top height. It gives the
 * first two children kinematic rigidbodies with spawned collider prefabs, then starts a Marti2
 * loop on each descendant, staggered by delay seconds. The shared up and down heights bound every
 * loop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChaguchManager : MonoBehaviour
{
	public float up;
	public float delay = 1f;
	public float speed = 3f;
	
	float down;
	
	private Transform _transform;
	private Transform[] _gameObjects;
	
	
	public virtual IEnumerator Start ()
	{
		// Index 0 is this object's own transform, so the moving parts start at index 1.
		_gameObjects = gameObject.GetComponentsInChildren<Transform>();
		down = _gameObjects[1].transform.position.y;
		// up is entered as a rise above the rest height; for example, down 1 and up 2 gives a top
		// of 3.
		up += down;
		Transform marti1 = _gameObjects[1];
		marti1.gameObject.AddComponent(typeof(Rigidbody));
		marti1.rigidbody.useGravity = false;
		marti1.rigidbody.isKinematic = true;
		Transform marti2 = _gameObjects[2];
		marti2.gameObject.AddComponent(typeof(Rigidbody));
		marti2.rigidbody.useGravity = false;
		marti2.rigidbody.isKinematic = true;
		
		Instantiate(Resources.Load("MartiCollider"),marti1.position,Quaternion.identity);
		Instantiate(Resources.Load("MartiCollider"),marti2.position,Quaternion.identity);
		
		for (int i = 1; i < _gameObjects.Length; i++)
		{
			if (delay > 0)
				yield return new WaitForSeconds(delay);
			StartCoroutine(Marti2(_gameObjects[i].gameObject));
		}
	}
	
	public virtual IEnumerator Marti (GameObject _gameObject)
	{
		while (true)
		{
			iTween.MoveTo(_gameObject,iTween.Hash("y",up,"time",1));
			yield return new WaitForSeconds(1);
			iTween.MoveTo(_gameObject,iTween.Hash("y",down,"time",0.25f));
			iTween.PunchPosition(_gameObject,iTween.Hash("y",1,"time",0.5f));
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public virtual IEnumerator Marti2 (GameObject _gameObject)
	{
		// t counts down from 2.1. The object rises at 5 units per second for one second, holds for
		// 0.1, falls at 15 per second for 0.5, then rests until t drops below zero and the cycle
		// restarts.
		float t = 2.1f;
		while (true)
		{
			if (t >= 1.1f)
			{
				_gameObject.transform.position = new Vector3(_gameObject.transform.position.x,_gameObject.transform.position.y + Time.deltaTime*5,_gameObject.transform.position.z);
				_gameObject.transform.position = new Vector3(_gameObject.transform.position.x,Mathf.Min(_gameObject.transform.position.y,up),_gameObject.transform.position.z);
			}
			else if (t >= 1.0f)
				{}
			else if (t >= 0.5)
			{
				_gameObject.transform.position = new Vector3(_gameObject.transform.position.x,_gameObject.transform.position.y - Time.deltaTime*15,_gameObject.transform.position.z);
				_gameObject.transform.position = new Vector3(_gameObject.transform.position.x,Mathf.Max(_gameObject.transform.position.y,down),_gameObject.transform.position.z);
			}
			else if (t < 0)
				t = 2.1f;
			// The Max clamp sets y to exactly down, so this equality holds on each frame spent at
			// rest and punches then.
			if (_gameObject.transform.position.y == down)
				iTween.PunchPosition(_gameObject,iTween.Hash("y",1.5f,"time",0.5f));
			
			t -= Time.deltaTime;
			yield return null;
		}
	}
}
