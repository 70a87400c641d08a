/*
 * Plays a timed particle effect and then removes it. Start caches the four emitters, switches them
 * all off and raises the main line to y = 16; Manage then switches on the shaft, after 1 s the
 * main line, drops the main line to y = 0 over 0.5 s, switches on the ground lines and sparks, and
 * destroys the object 2 s later, about 3.5 s after it began.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HolyEffectManager : MonoBehaviour
{
    public GameObject groundLines;
    public GameObject lightingShaft;
    public GameObject mainLine;
    public GameObject sparks;

    ParticleEmitter mainLineP;
    ParticleEmitter lightingShaftP;
    ParticleEmitter sparksP;
    ParticleEmitter groundLinesP;

    void Start()
    {
        // Each child must carry a ParticleEmitter; Manage relies on these cached references, so it
        // starts only after they are set.
        mainLineP=(ParticleEmitter)mainLine.GetComponent(typeof(ParticleEmitter));
        lightingShaftP=(ParticleEmitter)lightingShaft.GetComponent(typeof(ParticleEmitter));
        sparksP=(ParticleEmitter)sparks.GetComponent(typeof(ParticleEmitter));
        groundLinesP=(ParticleEmitter)groundLines.GetComponent(typeof(ParticleEmitter));

        groundLinesP.emit=false;
        lightingShaftP.emit=false;
        mainLineP.emit=false;
        sparksP.emit=false;

        // Only the height changes; x and z stay as placed.
        mainLine.transform.position=new Vector3(mainLine.transform.position.x,16,mainLine.transform.position.z);
        StartCoroutine(Manage());
    }

    IEnumerator Manage()
    {
        lightingShaftP.emit=true;
        yield return new WaitForSeconds(1);
        mainLineP.emit=true;

        iTween.MoveTo(mainLine, iTween.Hash("y",0,"time",0.5f));

        yield return new WaitForSeconds(0.5f);

        groundLinesP.emit=true;
        mainLineP.emit=true;
        sparksP.emit=true;

        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
