/*
 * Shows the chosen player model running in place at double speed, turned to y = 180, then after
 * one second starts loading GlobalVars.loadingLevel asynchronously.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loading : MonoBehaviour {
	IEnumerator  Start (){
		GameObject player = null;
		
		// Any name other than Sili gets the LBili model.
		if (GlobalVars.playerName == "Sili") {
			player = Instantiate(Resources.Load("Player/LSili"), Vector3.zero, Quaternion.identity) as GameObject;	
		} else {
			player = Instantiate(Resources.Load("Player/LBili"), Vector3.zero, Quaternion.identity) as GameObject;	
		}
		
		AnimationState run = player.animation["run"];
		run.speed = 2;
		run.wrapMode = WrapMode.Loop;
		
		Quaternion rotation = player.transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.y = 180;
		rotation.eulerAngles = eulerAngles;
		player.transform.rotation = rotation;
		
		yield return new WaitForSeconds(1);
		
		Application.LoadLevelAsync(GlobalVars.loadingLevel);
	}
	
	void  Update (){
	}
}
