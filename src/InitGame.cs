/*
 * Spawns enemies from inspector configs as the player reaches them. Setup polls every 0.5 s while
 * the global enemy counts are under both limits; a config fires when the player is within 2 units
 * of its point in x, within 1 in y if yPos is positive, and its action condition holds.
 * ManageEnemies then spawns that config's amount one per second on a random circle around its
 * point and zeroes amount, so each config fires at most once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyConfig
{
    public Enemy enemy;
    public int amount;
    public Transform initPoint;
    public float radio;
    /// <summary>
    /// Any value at or below zero, including this default, turns off the height check in Setup.
    /// </summary>
    public float yPos=-99;
    /// <summary>
    /// Names a condition that must hold before spawning; empty means none.
    /// </summary>
    public string action;
    public bool flash;
}

[System.Serializable]
public class Config
{
    public EnemyConfig[] config;
}

[System.Serializable]
public class InitGame : MonoBehaviour
{
    public int maxEnemies=5;
    public int maxEnemiesInArea=10;

    public EnemyConfig[] enemies;

    float initZ;

    int qarCount;

    Transform _transform;
    Transform target;

    void Awake()
    {
        _transform=transform;
    }

    void Start()
    {
        initZ=_transform.position.z;
        // Snapshot taken at start, so the drop in GlobalVars.qarCount since then counts pickups
        // for the QarPicked actions.
        qarCount=GlobalVars.qarCount;
        target=PlayerMovementMotor._transform;

        StartCoroutine("Setup");
    }

    IEnumerator Setup()
    {
        while(true)
        {
            // Limits are checked once per pass, not per enemy, so a config spawns its whole amount
            // even if that goes past maxEnemies.
            if(GlobalVars.enemies<maxEnemies && GlobalVars.enemiesInArea<maxEnemiesInArea)
            {
                for(int lcv=0; lcv<enemies.Length; lcv++)
                {

                    // Configs already zeroed still pass this far but spawn nothing.
                    if(Mathf.Abs(target.position.x-enemies[lcv].initPoint.position.x)>2)
                    {
                        continue;
                    }

                    if(enemies[lcv].yPos>0)
                    if(Mathf.Abs(target.position.y-enemies[lcv].yPos)>1)
                    {
                        continue;
                    }

                    // An action that matches no case falls through to spawning.
                    if(enemies[lcv].action!=string.Empty)
                    {
                        switch(enemies[lcv].action)
                        {
                            case "OneQarPicked":
                                // A continue inside the switch moves to the next config in the for
                                // loop. Example: for TwoQarPicked with 5 at start and 4 now, 1 is
                                // less than 2, so it waits.
                                if(qarCount-GlobalVars.qarCount<1)
                                {
                                    continue;
                                }
                            break;

                            case "TwoQarPicked":
                                if(qarCount-GlobalVars.qarCount<2)
                                {
                                    continue;
                                }
                            break;

                            case "ThreeQarPicked":
                                if(qarCount-GlobalVars.qarCount<3)
                                {
                                    continue;
                                }
                            break;

                            case "FourQarPicked":
                                if(qarCount-GlobalVars.qarCount<4)
                                {
                                    continue;
                                }
                            break;

                            case "Action1":
                                if(!GlobalVars.action1)
                                {
                                    continue;
                                }
                            break;

                            case "DoorOpen":
                                if(GlobalVars.action!="DoorOpen")
                                {
                                    continue;
                                }
                            break;

                            case "AllStonesPicked":
                                // Never satisfied here, so such configs never spawn.
                                continue;
                        }
                    }

                    // Waiting on the spawn coroutine makes configs spawn one after another rather
                    // than together.
                    yield return StartCoroutine(ManageEnemies(enemies[lcv]));
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator ManageEnemies(EnemyConfig enemies)
    {
        int i=0;
        while(i<enemies.amount)
        {
            // The enemy value's string form names the prefab under Resources/Enemies.
            yield return StartCoroutine(AddEnemy(RandomCircle(enemies.initPoint.position,enemies.radio),enemies.enemy+string.Empty,enemies.flash));
            GlobalVars.enemies++;
            i++;
        }

        // Keeps the config from firing again on later passes.
        enemies.amount=0;
    }

    IEnumerator AddEnemy(Vector3 pos, string enemy, bool flash)
    {
        if(flash)
            Destroy(Instantiate(Resources.Load("Healed"), pos-new Vector3(0.0f,0.5f,0.0f),Quaternion.identity),0.5f);
        Instantiate(Resources.Load("Enemies/"+enemy),pos,Quaternion.identity);
        // This 1 s wait spaces out consecutive spawns.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Returns a point on a horizontal circle around center, keeping its y. Example: radius 2 at
    /// angle 90 gives center plus 2 in x and 0 in z.
    /// </summary>
    public Vector3 RandomCircle ( Vector3 center ,   float  radius  ){
        float ang = Random.value * 360;
        Vector3 pos=new Vector3();
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y;
        pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
     }
}
