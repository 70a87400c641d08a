/*
 * Moves up to three pairs of objects toward each other. Start spreads each pair to local x
 * −distance and +distance. Action, also bound to the M key, uses iTween to slide each left object
 * by +distance and each right object by −distance over one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MostManager : MonoBehaviour {
	public GameObject leftMost;
	public GameObject rightMost;
	public GameObject leftMost1;
	public GameObject rightMost1;
	public GameObject leftMost2;
	public GameObject rightMost2;
	public float dir = 1;
	public float distance = 7;
	
	void Start () {
		float x = distance * -1;
		
		Vector3 position = leftMost.transform.localPosition;
		position.x = x;
		leftMost.transform.localPosition = position;
		x = distance;
		
		position = rightMost.transform.localPosition;
		position.x = x;
		rightMost.transform.localPosition = position;
		
		// Optional pairs are detected by their left member only, so a set left object needs its
		// right partner too.
		if (leftMost1) {
			x = distance * -1;
			
			position = leftMost1.transform.localPosition;
			position.x = x;
			leftMost1.transform.localPosition = position;
			x = distance;
			
			position = rightMost1.transform.localPosition;
			position.x = x;
			rightMost1.transform.localPosition = position;
		}
		
		if (leftMost2) {
			x = distance * -1;
			
			position = leftMost2.transform.localPosition;
			position.x = x;
			leftMost2.transform.localPosition = position;
			x = distance;
			
			position = rightMost2.transform.localPosition;
			position.x = x;
			rightMost2.transform.localPosition = position;
		}
	}

	void Update () {
		if (Input.GetKeyDown("m"))
			Action();
	}
	
	void Action () {
		// MoveAdd is relative, so each further call adds the same offset again.
		if (leftMost != null && rightMost != null) {
			iTween.MoveAdd(leftMost, new Hashtable{{"x", distance}, {"time", 1}});
			iTween.MoveAdd(rightMost, new Hashtable{{"x", distance * -1}, {"time", 1}});
		}
		
		if (leftMost1 != null && rightMost1 != null) {
			iTween.MoveAdd(leftMost1, new Hashtable{{"x", distance}, {"time", 1}});
			iTween.MoveAdd(rightMost1, new Hashtable{{"x", distance * -1}, {"time", 1}});
		}
		
		if (leftMost2 != null && rightMost2 != null) {
			iTween.MoveAdd(leftMost2, new Hashtable{{"x", distance}, {"time", 1}});
			iTween.MoveAdd(rightMost2, new Hashtable{{"x", distance * -1}, {"time", 1}});
		}
	}
}
