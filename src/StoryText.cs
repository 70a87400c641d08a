/*
 * Plays a scrolling story overlay. Start sizes and tints the close button for the current player,
 * loads the "story" text asset, and launches one Manage coroutine per line at one-second
 * intervals. Each Manage call spawns a tilted StoryMesh child that drifts up and away, blanking
 * its text once it passes a set height. Clicking close asks the main camera to show the menu again
 * and destroys this object, which stops its coroutines and removes the child meshes.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoryText : MonoBehaviour {
	
	public GUITexture close;
	public Texture sclose, bclose;

	// Use this for initialization
	public virtual IEnumerator Start () 
	{
		Vector3 scale = close.transform.localScale;
		scale.y = scale.y * GlobalVars.whFactor;
		close.transform.localScale = scale;
		
		if (GlobalVars.playerName == "Sili")
		{
			close.texture = sclose;
			Color tmp = close.color;
			tmp.a = 0.5f;
			close.color = tmp;
		}
		else if (GlobalVars.playerName == "Bili")
		{
			close.texture = bclose;
			Color tmp = close.color;
			tmp.a = 0.5f;
			close.color = tmp;
		}
	
		// Read data from story file.
		TextAsset gdata = (TextAsset)Resources.Load("story", typeof(TextAsset));

		// Split on new line.
		string story = gdata.text.Replace("|", "\n\n");
		// Each | becomes a blank line. For example, "a|b" turns into "a\n\nb", which splits into
		// "a", "" and "b", so the empty entry adds a one-second gap.
		string[] lines = story.Split("\n"[0]);
		
		// Manage lines.
		foreach (string line in lines) 
		{
			StartCoroutine(Manage(line));
			
			yield return new WaitForSeconds(1);
		}
	}
	
	// Update is called once per frame
	public virtual void  Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (close.HitTest(Input.mousePosition))
			{
				Camera.main.SendMessage("ShowHide", true);
		    	Destroy(this.gameObject);
			}	
		}
	}
	
	public virtual IEnumerator Manage(string line)
	{
		// Create the story game object.
		GameObject story = Instantiate(Resources.Load("StoryMesh"), new Vector3(0, -4.5f, -4.5f), Quaternion.identity) as GameObject;
		// Set the sblock as sptial parent to the story object.
		story.transform.parent = transform;
		// Rotate.
		float rotValue = 60;
		Quaternion rot = story.transform.rotation;
		Vector3 euler = rot.eulerAngles;
		euler.x = rotValue;
		rot.eulerAngles = euler;
		story.transform.rotation = rot;
		// Change the text.
		TextMesh textMesh = (TextMesh)story.GetComponent(typeof(TextMesh));
		textMesh.text = line;	
	
		// Move it up.
		float distance = 2;
		// The loop never exits. The text moves 0.2 units per second both upward and toward +z, so
		// a line starting at y -4.5 passes 2 after about 32.5 s and is blanked. It keeps moving
		// until this object is destroyed.
		while (true)
		{
			if (story.transform.position.y > distance)
				textMesh.text = "";
			
			float y = story.transform.position.y + Time.deltaTime * 0.2f;
			Vector3 pos = story.transform.position;
			pos.y = y;
			story.transform.position = pos;
			
			float z = story.transform.position.z + Time.deltaTime * 0.2f;
			pos = story.transform.position;
			pos.z = z;
			story.transform.position = pos;
			
			yield return null;
		}
	}
}
