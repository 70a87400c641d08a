/*
 * Spawns a pickup that can pop upward, waits out a short falling period, then spins in place,
 * homes in on the player when close and applies its effect on contact. FollowPlayer, RIMAnim and
 * Destroy run as separate coroutines started from Start. FollowPlayer and Destroy both end by
 * destroying the object, whichever comes first, and both pause while GlobalVars.inAction is set.
 * OnDestroy decrements GlobalVars.kopeks however the object goes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Kopek : MonoBehaviour {
	private Transform player;
	public float fallingTime = 4;
	private bool isFollowing = false;
	private Quaternion rot;
	private Vector3 movement;
	private float distance;
	private Vector3 velocity;
	private float smoothTime = 0.3f;
	private Material material;
	public float cost;
	public bool destructible = true;
	public bool physics = true;
	public bool health = false;
	public bool shield = false;
	public bool hammer = false;
	public bool superHit = false;
	public bool banali = false;
	public bool rimanim = false;
	public float colDistance = 1f;
	public float followDistance = 2f;
	
	/// <summary>
	/// The player is read from the static PlayerMovementMotor._transform, so that must be set
	/// first. The impulse is mostly upward: 1.5 × 5 = 7.5 up against at most 0.5 sideways.
	/// </summary>
	void Start () {
		player = PlayerMovementMotor._transform;
		
		if (renderer)
			material = renderer.material;
		
		if (physics)
			rigidbody.AddForce(new Vector3(Random.Range(-0.1f, 0.1f), 1.5f, Random.Range(-0.1f, 0.1f)) * 5, ForceMode.Impulse);
		
		StartCoroutine("FollowPlayer");
		
		if (rimanim)
			StartCoroutine("RIMAnim");
		
		if (destructible)
			StartCoroutine("Destroy");
	}
	
	IEnumerator FollowPlayer() {
		while(true) {
			if (!GlobalVars.inAction && player.gameObject.active) {
				// fallingTime counts down only in unpaused frames, so with the default of 4 the
				// pickup ignores the player for its first two such seconds. Infinity stays
				// Infinity after subtraction, so that value makes the pickup active at once.
				if (fallingTime < 2 || fallingTime == Mathf.Infinity) {
					distance = Vector3.Distance(transform.position, player.position);
					
					if (distance <= colDistance) {			
						// Only the first set flag applies, in the order health, shield, hammer,
						// superHit, banali, with coins as the fallback.
						if (health) {
							player.SendMessage("SetHealth", cost);
							
							player.SendMessage("AudioManager", "heart");
						} else if (shield) {
							player.SendMessage("SetShield", cost);
							
							player.SendMessage("AudioManager", "poison");
						} else if (hammer) { 
							player.SendMessage("SetHammerEnergy", cost);
							
							player.SendMessage("AudioManager", "poison");
						} else if (superHit) {
							player.SendMessage("SetSuperHit");
							
							player.SendMessage("AudioManager", "poison");
						} else if (banali){
							GlobalVars.banali1 = true;
							
							player.SendMessage("AudioManager", "banali");
							
							if (GlobalVars.helpManager)
								GlobalVars.helpManager.SendMessage("ShowText", new Vector2(17, 10));
						} else {
							// The cast truncates after adding: 10 coins plus a cost of 2.7 gives
							// 12.
							GlobalVars.coins = (int)(GlobalVars.coins + cost);
							
							if (GlobalVars.helpManager)
								GlobalVars.helpManager.SendMessage("ShowText", new Vector2(16, 200));
							
							player.SendMessage("AudioManager", "pickup");
						}
												
						Instantiate(Resources.Load("Stars"), transform.position, Quaternion.identity);
						
						if (gameObject.name == "Banali(Clone)")
							GlobalVars.banali1 = true;
						
						Destroy(gameObject);
					} else {
						if (distance < followDistance) {
							// Zeroing x and z keeps only the yaw, so the pickup turns toward the
							// player without tilting.
							rot = Quaternion.LookRotation(player.position - transform.position)
;
							rot.x = 0;
							rot.z = 0;
							
							transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 5);
							
							Vector3 position = transform.position;
							// Each axis is damped on its own, with its own velocity component,
							// arriving in roughly smoothTime seconds.
							position.x = Mathf.SmoothDamp(transform.position.x, player.position.x, ref velocity.x, smoothTime);
							transform.position = position;
							
							position = transform.position;
							position.y = Mathf.SmoothDamp(transform.position.y, player.position.y, ref velocity.y, smoothTime);
							transform.position = position;
							
							position = transform.position;
							position.z = Mathf.SmoothDamp(transform.position.z, player.position.z, ref velocity.z, smoothTime);
							transform.position = position;
						} else {
							transform.Rotate(Vector3.up * Time.deltaTime * 200);
						}
					}
				}
				
				fallingTime -= Time.deltaTime;
			}
			
			yield return null;
		}
	}
	
	IEnumerator RIMAnim() {
		// Swings _RimPower between 0.5 and 2 at 10 units per second. This needs a renderer, since
		// material is only set when one exists.
		bool dir = true;
		float s = 0;
		
		while (true) {
			if (dir) {
				s += Time.deltaTime * 10;
				
				if (s >= 2)
					dir = false;
			} else {
				s -= Time.deltaTime * 10;
				
				if (s <= 0.5f)
					dir = true;
			}
				
			material.SetFloat("_RimPower", s);
			
			yield return null;
		}
	}
	
	IEnumerator Destroy() {
		yield return new WaitForSeconds(5);
		
		// After five seconds the object blinks, hidden and then shown for delay each. delay
		// shrinks by a tenth of a frame time per blink, so at 60 fps it takes about 30 blinks,
		// roughly eight seconds, to fall from 0.15 to 0.1.
		float delay = 0.15f;

		while(true) {
			if (!GlobalVars.inAction) {
				yield return new WaitForSeconds(delay);
				gameObject.renderer.enabled = false;
				
				yield return new WaitForSeconds(delay);
				gameObject.renderer.enabled = true;
				
				delay -= Time.deltaTime * 0.1f;
				
				if (delay <= 0.1f) {
					player = null;
					
					Destroy(gameObject);
				}
			}
			
			yield return null;
		}
	}
	
	void OnDestroy() {
		GlobalVars.kopeks--;
	}
}
