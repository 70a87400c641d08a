/*
 * Shows a queue of text lines on the attached GUIText that drift upward, fade in just above the
 * start offset and fade out higher up. DisplayMessage appends a line, rebuilds the text, resets
 * the offset and schedules DeleteOldestMessage five seconds later, so lines leave oldest first.
 */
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
		// Each call schedules its own deletion, so each line is removed about five seconds after
		// it was added.
		this.Invoke("DeleteOldestMessage", 5f);
		// Resetting the offset on every new message restarts the rise and fade for the whole
		// block.
		this.guiText.pixelOffset = new Vector2(this.VectorX, this.VectorY);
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
		string lines = string.Empty;
		for (int i = 0; i < this.messages.length; i++)
		{
			// Each message is followed by a newline, so "a" and "b" give "a\nb\n".
			lines = RuntimeServices.op_Addition(lines, RuntimeServices.op_Addition(this.messages[i], "\n"));
		}
		this.guiText.text = lines;
		Color color = this.guiText.material.color;
		// Every rebuild makes the text invisible so that Update can fade it in again.
		color.a = 0;
		this.guiText.material.color = color;
	}

	public virtual void Update()
	{
		this.guiText.pixelOffset = this.guiText.pixelOffset + new Vector2(0, 0.1f);
		// With VectorY -100 and a rise of 0.1 per frame, alpha gains 0.1 per frame while y is
		// between -100 and -80 and loses 0.05 per frame once y passes -60.
		if (this.guiText.pixelOffset.y > this.VectorY + 40)
		{
			float alpha = this.guiText.material.color.a - 0.05f;
			Color color = this.guiText.material.color;
			color.a = alpha;
			this.guiText.material.color = color;
		}
		if (this.guiText.pixelOffset.y > this.VectorY && this.guiText.pixelOffset.y < this.VectorY + 20)
		{
			float alpha = this.guiText.material.color.a + 0.1f;
			Color color = this.guiText.material.color;
			color.a = alpha;
			this.guiText.material.color = color;
		}
	}

	public virtual void Main()
	{
	}
}
