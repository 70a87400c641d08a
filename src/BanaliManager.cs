/*
 * Picks up this object: records its name, flies it to the player while shrinking it, then destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class BanaliManager : MonoBehaviour {

    public IEnumerator Action(){
        // Untagging and disabling the collider stop it being found or triggered again.
        gameObject.tag = "Untagged";
        Transform player = GameObject.FindWithTag("Player").transform;
        GlobalVars.pickedQar = gameObject.name;
        collider.enabled = false;
        iTween.MoveTo(gameObject, player.position + new Vector3(0,0.5f,0), 0.75f);
        iTween.ScaleTo(gameObject, Vector3.zero, 0.75f);
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
