/*
 * Keeps a shadow under the player at the last grounded height and fades it as the player rises
 * above that height. It hides the shadow when the player is below it. Start takes the player's
 * transform from a static on PlayerMovementMotor.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class ShadowManager : MonoBehaviour
{
	private Transform target;

	private Transform _transform;

	private Material _material;

	public virtual void Awake()
	{
		this._transform = this.transform;
		this._material = this.gameObject.renderer.material;
	}

	public virtual void Start()
	{
		this.target = PlayerMovementMotor._transform;
	}

	public virtual void Update()
	{
		this._transform.position = new Vector3(this.target.position.x, PlayerMovementMotor.lastGroundedYPos, this.target.position.z);
		if (Mathf.Round(this._transform.position.y) > Mathf.Round(this.target.position.y))
		{
			Color color = this._material.color;
			color.a = 0f;
			this._material.color = color;
		}
		else
		{
			// One unit above the ground gives 0.5 - 0.25 = 0.25 alpha, and two units give 0.
			float alpha = 0.5f - (this.target.position.y - this._transform.position.y) * 0.25f;
			Color color = this._material.color;
			color.a = alpha;
			this._material.color = color;
		}
	}

	public virtual void Main()
	{
	}
}
