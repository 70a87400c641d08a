/*
 * Toggles the escalera animation. Action plays it in reverse from the end to open, or forward from
 * the start to close, and flips isOpen.
 */
using UnityEngine;

[System.Serializable]
public class LavaEscalera : MonoBehaviour {
    private AnimationState escalera;
    public bool isOpen;
    
	void  Start (){
        escalera = animation["escalera"];
                    
        if (!isOpen)
    		animation.Play("escalera");
	}
	
	void  Update (){
		// Y plays the opening reverse but leaves isOpen unchanged.
		if (Input.GetKeyDown("y")) {
        	escalera.speed = -1;
            escalera.time = escalera.length;
    
    		animation.CrossFade("escalera");
		}
	}
	
	void  Action (){
		if (!isOpen) {
        	escalera.speed = -1;
            escalera.time = escalera.length;
    
    		animation.CrossFade("escalera");
    		
    		isOpen = true;
		} else {
			escalera.speed = 1;
            escalera.time = 0;
    
    		animation.CrossFade("escalera");
    		
    		isOpen = false;
		}
	}
}
