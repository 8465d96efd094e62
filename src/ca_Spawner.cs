/*
 * Spawns a wave's creeps at this object's position and reports when the wave is over.
 * ca_GameCore's Start button sets isActive and ec. FixedUpdate then instantiates ca_Spawns[Wave]
 * every SpawnCD seconds until a WaitAndStop timer clears isActive. Once ec is set and the shared
 * enemycounter or Lives reaches zero, it raises wc_active and canplayaudio on ca_GameCore and pays
 * 10 gold. Four seconds later, activegc clears the banner and sets showwaveinfo.
 */
using System.Collections;
using UnityEngine;
public class ca_Spawner : MonoBehaviour
{
    public GameObject[] ca_Spawns;
    public Transform spawn;
    public static bool isActive;
    public static bool ec;
    public float SpawnTimer;
    public float SpawnCD;
    private GameObject players_gc;
    private ca_GameCore ca_gc;
    /// <summary>
    /// Finds ca_GameCore on the MainCamera-tagged object; the spawner needs it for Wave and for the
    /// end-of-wave flags.
    /// </summary>
    private void Awake()
    {
        players_gc = GameObject.FindWithTag("MainCamera");
        ca_gc = players_gc.GetComponent<ca_GameCore>();
    }
    /// <summary>
    /// The statics are reset here because they survive a scene reload.
    /// </summary>
    private void Start()
    {
        isActive = false;
        ec = false;
        SpawnTimer = 0;
        SpawnCD = 1;
    }
    private void FixedUpdate()
    {
        // SpawnTimer counts down in fixed steps and is clamped to exactly 0, the only value that
        // lets the next spawn happen.
        if (SpawnTimer > 0)
            SpawnTimer = SpawnTimer - Time.deltaTime;
        if (SpawnTimer < 0)
            SpawnTimer = 0;
        if (isActive == true &&
            SpawnTimer == 0)
        {
            StartSpawns();
            SpawnTimer = SpawnCD;
        }
        if(ec == true)
        {
            // ec is cleared at once, so the reward and banner fire a single time per wave.
            if (ca_GameCore.enemycounter <= 0 || ca_GameCore.Lives <= 0)
            {
                ca_gc.wc_active = true;
                ca_gc.canplayaudio = true;
                ca_GameCore.gold += 10;
                ec = false;
                StartCoroutine("activegc", 4);
            }
        }
    }
    /// <summary>
    /// Wave is the prefab index, so ca_Spawns needs an entry at Wave; the first wave, Wave 1, uses
    /// ca_Spawns[1]. With SpawnCD 1 a normal wave spawns about once per second for 30 seconds.
    /// </summary>
    private void StartSpawns()
    {
        isActive = true;
        if (ca_gc.Wave >= 0)
        {
            if (ca_GameCore.boss == false)
            {
                Instantiate(ca_Spawns[ca_gc.Wave], this.transform.position, this.transform.rotation);
                StartCoroutine("WaitAndStop", 30);
            }
            // A boss wave stops after 0.4 s, shorter than the 1 s cooldown, so it yields a single
            // spawn.
            if(ca_GameCore.boss == true)
            {
                Instantiate(ca_Spawns[ca_gc.Wave], this.transform.position, this.transform.rotation);
                StartCoroutine("WaitAndStop", 0.4f);
            }
        }
    }

    IEnumerator WaitAndStop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isActive = false;
        // Stops this wave's other spawn timers; a pending activegc still hides the banner.
        StopCoroutine("WaitAndStop");
    }

    /// <summary>
    /// Ends the banner and stops every coroutine on this spawner, including any WaitAndStop still
    /// waiting.
    /// </summary>
    IEnumerator activegc(float waitTime)
    {
         yield return new WaitForSeconds(waitTime);
         ca_gc.wc_active = false;
         ca_gc.showwaveinfo = true;
         StopAllCoroutines();
    }

    IEnumerator activegc1(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ca_gc.wc_active = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Swaps a pending activegc for activegc1, which clears the banner after 4 s without setting
    /// showwaveinfo.
    /// </summary>
    public void stopall()
    {
        StopCoroutine("activegc");
        StartCoroutine("activegc1", 4);
    }

}
