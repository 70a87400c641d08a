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
			float num = 0f;
			Color color = this._material.color;
			float num2;
			color.a = num2 = num;
			Color color2;
			this._material.color = color2 = color;
		}
		else
		{
			float num3 = 0.5f - (this.target.position.y - this._transform.position.y) * 0.25f;
			Color color3 = this._material.color;
			float num4;
			color3.a = num4 = num3;
			Color color4;
			this._material.color = color4 = color3;
		}
	}

	public virtual void Main()
	{
	}
}
