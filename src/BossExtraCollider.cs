/*
 * Any object entering this trigger makes the parent receive SetLookFactor.
 */
using UnityEngine;

public class BossExtraCollider : MonoBehaviour {

    public void OnTriggerEnter(Collider col) {
        transform.parent.gameObject.SendMessage("SetLookFactor");
    }
}
