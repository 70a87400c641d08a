/*
 * Fades this object's sound by its horizontal distance to the player, starting playback only on
 * the first approach.
 */
using UnityEngine;

public class BallSoundManager : MonoBehaviour {

    private Transform player;
    private bool once;
    public void Start () {
        audio.volume = 0;
        player = PlayerMovementMotor._transform;
    }

    public void Update(){
        // Nothing changes while isSound equals 1.
        if (Mathf.Abs(GlobalVars.isSound - 1) == 0) return ;
        float dist = player.position.x - transform.position.x;
        if(Mathf.Abs(dist) < 8){
                if(!audio.isPlaying && once == false){
                    once = true;
                    audio.Play();
                }
                // Volume is 1 over 0.75 times the distance: 4 units gives one third.
                audio.volume = 1 / (Mathf.Abs(dist) * 0.75f );
        }else audio.volume = 0;
    }
}
