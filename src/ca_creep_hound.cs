/*
 * Creep behavior that sets its walk and death animation speeds at Start, counts itself as spawned
 * and settles the shared counters when destroyed.
 */
using UnityEngine;
public class ca_creep_hound : MonoBehaviour
{
    private ca_creep_params cp;
    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
        animation["Walk"].speed = 1.4f;
        animation["Death"].speed = 1.4f;
        animation["Death1"].speed = 1.4f;
        animation["Death2"].speed = 1.4f;
    }
    /// <summary>
    /// A kill adds 3 to goldEarned and to slot 13, bumps slot 3, saves both and pays cp.Reward; any
    /// destruction lowers enemycounter by ec_decrese.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 3;
            AchievementWindow.KilledCreeps[3]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 3;
            PlayerPrefs.SetInt("KilledHellhounds", AchievementWindow.KilledCreeps[3]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
