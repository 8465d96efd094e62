/*
 * Creep behavior that sets a fast walk, counts itself as spawned and, once tagged "Dead", plays
 * its Death effect and destroys itself, after which OnDestroy settles the shared counters.
 */
using UnityEngine;
public class ca_creep_elementess : MonoBehaviour
{
    public ParticleSystem Death;
    private ca_creep_params cp;
    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
        animation["Walk"].speed = 2;
    }
    /// <summary>
    /// When tagged "Dead", the model is rotated, the Death particle effect spawns in place, and the
    /// object is destroyed at the end of the frame, so OnDestroy still sees the tag.
    /// </summary>
    private void FixedUpdate()
    {
        if (gameObject.tag == "Dead")
        {
            transform.Rotate(transform.rotation.x + 270, transform.rotation.y, transform.rotation.z);
            Instantiate(Death, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// A kill adds a fixed 2 to goldEarned and to the saved GoldEarned total, bumps slot 2 and pays
    /// cp.Reward; every destruction, killed or not, lowers enemycounter.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 2;
            AchievementWindow.KilledCreeps[2]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 2;
            PlayerPrefs.SetInt("KilledElementesses", AchievementWindow.KilledCreeps[2]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
