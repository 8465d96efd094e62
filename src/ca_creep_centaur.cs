/*
 * Creep behavior that speeds up its walk animation, counts itself as spawned, regenerates health
 * each second and settles the shared counters when destroyed.
 */
using UnityEngine;
using System.Collections;
public class ca_creep_centaur : MonoBehaviour
{
    private ca_creep_params cp;
    private void Awake()
    {
        animation["Walk"].speed = 1.5f;
    }
    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
        StartCoroutine("Regen", 1.0f);
    }
    /// <summary>
    /// Reschedules itself every second whether or not it healed, so regeneration lasts for the
    /// creep's lifetime. Example: maxHP 500 heals 1 HP per second, capped at maxHP.
    /// </summary>
    IEnumerator Regen(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (cp.curHP < cp.maxHP)
        {
            cp.curHP = cp.curHP + cp.maxHP * 0.002f;
            if (cp.curHP > cp.maxHP) { cp.curHP = cp.maxHP; }
            StartCoroutine("Regen", 1.0f);
        }
        else if (cp.curHP >= cp.maxHP)
        {
            StartCoroutine("Regen", 1.0f);
        }
    }

    /// <summary>
    /// Every destruction lowers enemycounter by ec_decrese. Only a creep tagged "Dead" also counts
    /// a kill, adds a fixed 7 to goldEarned and to achievement slot 13 (the GoldEarned total),
    /// saves slot 7 and the total, and pays cp.Reward.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 7;
            AchievementWindow.KilledCreeps[7]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 7;
            PlayerPrefs.SetInt("KilledCentaurs", AchievementWindow.KilledCreeps[7]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
