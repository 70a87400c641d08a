using UnityEngine;
using System.Collections;


[System.Serializable]
public class SundukAnimation : MonoBehaviour 
{
	public int health = 3;
	public ParticleEmitter lightBeams;
	public float distance = 3;
	private bool isOpen = false;
	public AudioClip openClip, coinsClip;
	
	private GameObject flecha;
	private Transform _transform;

	// initialize things
	public virtual void Awake () 
	{
		lightBeams.emit = false;
		
		AnimationState animationState;
		animationState = animation["hit"];
		animationState.speed = 2;
		animationState.layer = 1;
		animationState.enabled = false;
		animationState.wrapMode = WrapMode.Once;

		animationState = animation["open"];
		animationState.speed = 2;
		animationState.layer = 1;
		animationState.enabled = false;
		animationState.wrapMode = WrapMode.Once;
		
		// Cache myself
		_transform = transform;
	}

	// Use this for initialization
	public virtual void Start () {
		
		flecha = Instantiate(Resources.Load("Flecha"), _transform.position+new Vector3(0, 2, 0), Quaternion.identity) as GameObject;
		flecha.SetActiveRecursively(false);
		InvokeRepeating("GetDistance", 3, 1f);
	}
	
	// Check sound
	public virtual void Update () 
	{
		if (Mathf.Abs(GlobalVars.isSound-1) != 0 && audio.volume == 0) // off
		{
			audio.volume = 1;
		}
		else if (Mathf.Abs(GlobalVars.isSound-1) == 0 && audio.volume == 1) // on
		{
			audio.volume = 0;
		}
	}
	
	// Distance from the sblock to the character.
	public virtual void GetDistance()
	{
		if (Vector3.Distance(PlayerMovementMotor._transform.position, _transform.position) > distance)
		{
			flecha.SetActiveRecursively(false);
		}
		else
		{
			if (!flecha.active)
			{
				flecha.SetActiveRecursively(true);
				
				// Show help text that says please destroy this chest.
				if (GlobalVars.helpManager)
					GlobalVars.helpManager.SendMessage("ShowText", new Vector2(0, 10));
			}
		}
	}
	
	// Hit the chest.
	public virtual void Hit(Vector3 pos)
	{
		// Instantiate a rip effect where the hammer had impact and destroy it soon after.
		Destroy(Instantiate(Resources.Load("RipEffect"), pos, Quaternion.identity), 1f);
		
		// Handle health of the chest.
		if (health > 0)
		{
			health -= 1;
			animation.Play("hit");
		}
		// We killed him.
		else
		{
			// Open it only once.
			if (!isOpen)
			{
				isOpen = true;
				
				// Kill the flash object.
				Destroy(flecha);
				
				// Make sure there is no invoke running.
				CancelInvoke();
				
				// Throw the moneys.
				StartCoroutine(ThrowKopek());
				
				// Play block open sound.
				audio.PlayOneShot(openClip);
			}
		}
	}
	
	// Shoot out all the coins.
	public virtual IEnumerator ThrowKopek()
	{
		// Make the box bounce.
		rigidbody.AddForce(new Vector3 (0, 2, 0) * 100);
		
		yield return new WaitForSeconds(1);

		// Play open animation.
		animation.Play("open");
		
		// Emit rays.
		lightBeams.emit = true;
		
		yield return new WaitForSeconds(1);

		// Random value.
		int rand = 0;
		GameObject kopek = null;

		// Randomly shoot out 4 to 5 kopeks of type 1.
		rand = Random.Range(4, 6);
		for (int i=0; i<rand; ++i)
		{
			kopek = Instantiate(Resources.Load("Kopek1"), _transform.position, Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
			audio.PlayOneShot(coinsClip);
			
			yield return new WaitForSeconds(0.1f);
		}

		// Randomly shoot out 3 to 4 kopeks of type 2.
		rand = Random.Range(3, 5);
		for (int i=0; i<rand; ++i)
		{
			kopek = Instantiate(Resources.Load("Kopek2"), _transform.position, Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
			audio.PlayOneShot(coinsClip);
			
			yield return new WaitForSeconds(0.1f);
		}

		// Randomly shoot out 2 to 3 kopeks of type 3.
		rand = Random.Range(2, 4);
		for (int i=0; i<rand; ++i)
		{
			kopek = Instantiate(Resources.Load("Kopek3"), _transform.position, Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
			audio.PlayOneShot(coinsClip);
			
			yield return new WaitForSeconds(0.1f);
		}

		// Randomly shoot out 1 to 2 kopeks of type 4.
		rand = Random.Range(1, 3);
		for (int i=0; i<rand; ++i)
		{
			kopek = Instantiate(Resources.Load("Kopek4"), _transform.position, Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
			audio.PlayOneShot(coinsClip);
			
			yield return new WaitForSeconds(0.1f);
		}
	
		// Randomly shoot out kopeks of type 5.
		rand = Random.Range(0, 1); // random integer between 0 and max-1.
		for (int i=0; i<rand; ++i)
		{
			kopek = Instantiate(Resources.Load("Kopek5"), _transform.position, Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
			audio.PlayOneShot(coinsClip);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// Shoot the extra life.
		kopek = Instantiate(Resources.Load("Vida"), transform.position+new Vector3(0, 3f, 0), Quaternion.identity) as GameObject;
		Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
		kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);

		yield return new WaitForSeconds(0.1f);

		kopek = Instantiate(Resources.Load("Shield"), transform.position+new Vector3(0, 3f, 0), Quaternion.identity) as GameObject;
		Physics.IgnoreCollision(collider, kopek.collider);
		kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);
		
		yield return new WaitForSeconds(0.1f);

		kopek = Instantiate(Resources.Load("Hammer"), transform.position+new Vector3(0, 3f, 0), Quaternion.identity) as GameObject;
		Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
		kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);

		if (!PlayerMovementMotor.superHit)
		{
			kopek = Instantiate(Resources.Load("SuperHit"), transform.position+new Vector3(0, 3f, 0), Quaternion.identity) as GameObject;
			Physics.IgnoreCollision(collider, kopek.collider); // We don't want the box to block the kopeks
			kopek.rigidbody.AddForce(new Vector3 (Random.Range(-0.3f, 0.3f), 2, Random.Range(0.5f, 1f)) * 100);	
		}

		yield return new WaitForSeconds(1);
		
		// Turn off ray rendering for the block.
		lightBeams.emit = false;
	}
}
