using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class ScollText : MonoBehaviour
{
	private Array messages;

	public int VectorX;

	public int VectorY;

	public ScollText()
	{
		this.messages = new Array();
		this.VectorX = -480;
		this.VectorY = -100;
	}

	public virtual void Start()
	{
		this.DisplayMessage("Valod, pupul utes.\nValod, pupul utes.\nValod, pupul utes.\nValod, pupul utes.\nValod, pupul utes.\nValod, pupul utes.\n");
	}

	public virtual void DisplayMessage(object message)
	{
		this.messages.Add(message);
		this.UpdateDisplay();
		this.Invoke("DeleteOldestMessage", 5f);
		this.guiText.pixelOffset = new Vector2((float) this.VectorX, (float) this.VectorY);
	}

	public virtual void DeleteOldestMessage()
	{
		if (this.messages.length > 0)
		{
			this.messages.Shift();
			this.UpdateDisplay();
		}
	}

	public virtual void UpdateDisplay()
	{
		string text = string.Empty;
		for (int i = 0; i < this.messages.length; i++)
		{
			text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(this.messages[i], "\n"));
		}
		this.guiText.text = text;
		int num = 0;
		Color color = this.guiText.material.color;
		float num2;
		color.a = num2 = (float) num;
		Color color2;
		this.guiText.material.color = color2 = color;
	}

	public virtual void Update()
	{
		this.guiText.pixelOffset = this.guiText.pixelOffset + new Vector2((float) 0, 0.1f);
		if (this.guiText.pixelOffset.y > (float) (this.VectorY + 40))
		{
			float num = this.guiText.material.color.a - 0.05f;
			Color color = this.guiText.material.color;
			float num2;
			color.a = num2 = num;
			Color color2;
			this.guiText.material.color = color2 = color;
		}
		if (this.guiText.pixelOffset.y > (float) this.VectorY && this.guiText.pixelOffset.y < (float) (this.VectorY + 20))
		{
			float num3 = this.guiText.material.color.a + 0.1f;
			Color color3 = this.guiText.material.color;
			float num4;
			color3.a = num4 = num3;
			Color color4;
			this.guiText.material.color = color4 = color3;
		}
	}

	public virtual void Main()
	{
	}
}
