/*
 * Creep behavior that tunes its walk and death animation speeds, counts itself as spawned and
 * settles the shared counters when destroyed.
 */
using UnityEngine;

public class ca_creep_goblin : MonoBehaviour
{

    private ca_creep_params cp;

    /// <summary>
    /// Set in Awake so the speeds apply from the first frame; the Animation component needs clips
    /// named Walk, Death, Death1 and Death2.
    /// </summary>
    private void Awake()
    {
        animation["Walk"].speed = 1.6f;
        animation["Death"].speed = 1.4f;
        animation["Death1"].speed = 1.4f;
        animation["Death2"].speed = 1.0f;
    }
    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
    }

    /// <summary>
    /// A kill is worth a fixed 1 to goldEarned and to the saved total, plus cp.Reward in spendable
    /// gold; any other destruction only lowers enemycounter.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 1;
            AchievementWindow.KilledCreeps[1]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 1;
            PlayerPrefs.SetInt("KilledGoblins", AchievementWindow.KilledCreeps[1]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
