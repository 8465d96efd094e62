/*
 * Creep that can evade damage. Each fixed step it compares its health with a saved copy and, when
 * they differ, has an 11% chance to undo the change and play the evasion effect. It also sets its
 * animation speeds and settles the shared counters when destroyed.
 */
using UnityEngine;
public class ca_creep_harpy : MonoBehaviour
{
    public ParticleSystem evasion;
    private ca_creep_params cp;
    /// <summary>
    /// Health as of the last accepted change; the baseline for spotting new damage.
    /// </summary>
    private float curHP;
    private int roll;
    private void Start()
    {
        animation["Walk"].speed = 1.25f;
        animation["Death"].speed = 1.4f;
        animation["Death1"].speed = 1.4f;
        animation["Death2"].speed = 1.4f;
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
        curHP = cp.curHP;
    }
    private void FixedUpdate()
    {
        if (curHP != cp.curHP)
        {
            // Range(0, 100) yields 0–99, and 0 to 10 is 11 values, so 11% of changes are undone.
            // Example: a hit from 100 HP to 80 goes back to 100 on a roll of 7, while a roll of 50
            // makes 80 the new baseline. Any change counts, heals included, and several hits in
            // one step are judged together.
            roll = Random.Range(0, 100);
            if (roll <= 10) 
            {
                cp.curHP = curHP;
                cp.StopCheck();
                evasion.enableEmission = true;
                evasion.Play();
            }
            else if (roll >= 11) { curHP = cp.curHP; }
        }
    }
    /// <summary>
    /// A kill adds 5 to goldEarned and to the saved total, bumps slot 5 and pays cp.Reward; any
    /// destruction lowers enemycounter.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 5;
            AchievementWindow.KilledCreeps[5]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 5;
            PlayerPrefs.SetInt("KilledHarpies", AchievementWindow.KilledCreeps[5]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
