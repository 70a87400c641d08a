/*
 * Keeps spawning collectible prefabs in batches around configured points. Start picks one prefab
 * name from how often the current level has been finished, as stored in PlayerPrefs. While not in
 * action and under the kopek limit, Setup chooses half of the configs at random, spawns each
 * config's amount one per second, and then waits 5 s. Amounts are never cleared, so the same
 * configs fire again on later rounds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KopekConfig
{
    public Kopeka kopek;
    public int amount;
    public Transform initPoint;
    public float radio;
    public float yPos=-99;
    public string action;
}

[System.Serializable]
public class ConfigA
{
    public KopekConfig[] config;
}

[System.Serializable]
public class InitRandomKopek : MonoBehaviour
{
    public int maxKopeks=5;
    public int maxKopeksInArea=10;

    public KopekConfig[] kopeks;

    float initZ;

    int qarCount;

    Transform _transform;
    Transform target;

    string kopekName;

    void Awake()
    {
        _transform=transform;
    }

    void Start()
    {
        // Keyed by level name; a missing key reads as 0, which picks Kopek5.
        int timesFinished = PlayerPrefs.GetInt(Application.loadedLevelName);

        if(timesFinished==0)
        {
            kopekName="Kopek5";
        }
        else if(timesFinished==1)
        {
            kopekName="Kopek4";
        }
        else if(timesFinished==2)
        {
            kopekName="Kopek3";
        }
        else if(timesFinished==3)
        {
            kopekName="Kopek2";
        }
        else
        {
            // Four or more finishes, and any negative value, pick Kopek1.
            kopekName="Kopek1";
        }

        StartCoroutine("Setup");
    }

    IEnumerator Setup()
    {
        while(true)
        {
            if(!GlobalVars.inAction)
            {
                if(GlobalVars.kopeks<maxKopeks)
                {

                    if(Random.value>=0.5f)
                    {
                        // Example with 5 configs: this half covers indices 0, 1 and 2, since lcv <
                        // 2.5.
                        for(int lcv=0; lcv<kopeks.Length*0.5f; lcv++)
                        {
                            yield return StartCoroutine(ManageKopeks(kopeks[lcv]));
                        }
                    }
                    else
                    {
                        // Starts at (int)2.5 = 2 for 5 configs, so index 2 also belongs to this
                        // half.
                        for(int lcv=(int)(kopeks.Length*0.5f); lcv<kopeks.Length; lcv++)
                        {
                            yield return StartCoroutine(ManageKopeks(kopeks[lcv]));
                        }
                    }
                }
                yield return new WaitForSeconds(5);
            }
            // Keeps the loop to one check per frame while in action or between rounds.
            yield return null;
        }
    }

    IEnumerator ManageKopeks(KopekConfig config)
    {
        int i=0;
        while(i<config.amount)
        {
            // Each copy lands at its own random angle on the config's circle.
            yield return StartCoroutine(AddKopek(RandomCircle(config.initPoint.position,config.radio),kopekName));
            i++;
        }
    }

    IEnumerator AddKopek(Vector3 pos, string kopek)
    {

        Instantiate(Resources.Load(kopek),pos,Quaternion.identity);
        // Counted per spawn, so the limit check in Setup sees every copy.
        GlobalVars.kopeks++;
        yield return new WaitForSeconds(1);
    }

    public Vector3 RandomCircle ( Vector3 center ,   float  radius  ){
        float ang = Random.value * 360;
        Vector3 pos=new Vector3();
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y;
        pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
     }
}
