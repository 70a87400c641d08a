/*
 * Shows indexed hint messages in a GUIText one at a time, sliding each into view for a time based
 * on its length and then back down. Callers send ShowText a Vector2 whose x is the message index
 * and whose y is a cooldown in seconds, and times records when each index was last shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HelpManager : MonoBehaviour
{

    public string[] messages;

    private bool flag=false;
    private float[] times;

    void Awake()
    {
        // One timestamp per message, so messages must be filled in before Awake runs.
        times=new float[messages.Length];
        for(int i=0; i<messages.Length; i++)
        {
            // The | character in a stored message becomes a line break.
            messages[i]=messages[i].Replace("|","\n");
        }
    }

    void Start()
    {
        if(Screen.width>1500)
        {
            guiText.fontSize=40;
        }
    }

    IEnumerator ShowText(Vector2 props)
    {

        // Only one message shows at a time; a request made while another is up is dropped, not
        // queued.
        if(flag)
        {
            yield break;
        }

        // A zero entry means the message was never shown. Example: (7,30) first shown at 100 s is
        // refused until Time.time passes 130 s.
        if(times[(int)props.x]!=0 && Time.time<=times[(int)props.x]+props.y)
        {
            yield break;
        }
    
        flag=true;
        string message=messages[(int)props.x];
        // Display time is 0.1 s per character, so a 50-character message stays up for 5 s.
        float wait=message.Length*0.1f;
        times[(int)props.x]=Time.time;
        guiText.text=message;
        iTween.MoveTo(gameObject, iTween.Hash("y",0.1f,"time",0.1f));
        iTween.MoveTo(gameObject, iTween.Hash("y",0.1f,"time",1));
        while(wait>0)
        {
            wait-=Time.deltaTime;
            yield return null;
        }

        iTween.MoveTo(gameObject, iTween.Hash("y",0,"time",0.1f));
        flag=false;
    }

    void HideText()
    {
        guiText.text=string.Empty;
    }
}
