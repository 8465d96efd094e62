/*
 * Creep behavior with no special ability: it counts itself as spawned and settles the shared
 * counters when destroyed.
 */
using UnityEngine;
public class ca_creep_golem : MonoBehaviour
{
    private ca_creep_params cp;
    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
    }
    /// <summary>
    /// A kill adds 6 to goldEarned and to the saved GoldEarned total and bumps slot 6; every
    /// destruction lowers enemycounter by ec_decrese.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 6;
            AchievementWindow.KilledCreeps[6]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 6;
            
            PlayerPrefs.SetInt("KilledGolems", AchievementWindow.KilledCreeps[6]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
