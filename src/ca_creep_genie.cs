/*
 * Creep that, after each 6-second wait, casts one of two 3-second buffs on itself: 20% faster
 * movement, turning and walk animation, or 1.6 more armor. RandomSpell and the two Debuff
 * coroutines chain into each other, so only one buff is active or pending at a time and a new cast
 * comes 9 seconds after the last. It also counts itself as spawned and settles the shared counters
 * when destroyed.
 */
using System.Collections;
using UnityEngine;
public class ca_creep_genie : MonoBehaviour
{
    public ParticleSystem speedup;
    public ParticleSystem armorup;
    private ca_creep_params cp;
    /// <summary>
    /// Boost amounts saved at cast time so DebuffMS removes exactly what was added.
    /// </summary>
    private float boost_ms;
    private float boost_rs;
    private float boost_as;
    private int roll;

    private void Start()
    {
        ca_GameCore.spawned_creeps++;
        cp = this.GetComponent<ca_creep_params>();
        StartCoroutine("RandomSpell", 6.0f);
    }

    IEnumerator RandomSpell(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The int overload's upper bound is exclusive, so roll is 0 or 1, an even split.
        roll = Random.Range(0, 2);
        if (roll == 0)
        {
            // Example: moveSpeed 2 gains 0.4 and becomes 2.4, and DebuffMS later subtracts the
            // same 0.4 even if the base value changed in the meantime.
            boost_ms = cp.moveSpeed * 0.2f;
            boost_rs = cp.rotationSpeed * 0.2f;
            boost_as = cp.animation["Walk"].speed * 0.2f;
            speedup.enableEmission = true;
            speedup.Play();
            cp.moveSpeed = cp.moveSpeed + boost_ms;
            cp.rotationSpeed = cp.rotationSpeed + boost_rs;
            cp.animation["Walk"].speed = cp.animation["Walk"].speed + boost_as;
            StartCoroutine("DebuffMS", 3.0f);
        }
        else if (roll == 1)
        {
            armorup.enableEmission = true;
            armorup.Play();
            cp.armor = cp.armor + 1.6f;
            // calcarmor_p is called after every armor change, here and in DebuffArmor.
            cp.calcarmor_p();
            StartCoroutine("DebuffArmor", 3.0f);
        }
    }
    IEnumerator DebuffArmor(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        cp.armor = cp.armor - 1.6f;
        cp.calcarmor_p();
        StartCoroutine("RandomSpell", 6.0f);
    }
    IEnumerator DebuffMS(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        cp.moveSpeed = cp.moveSpeed - boost_ms;
        cp.rotationSpeed = cp.rotationSpeed - boost_rs;
        cp.animation["Walk"].speed = cp.animation["Walk"].speed - boost_as;
        StartCoroutine("RandomSpell", 6.0f);
    }


    /// <summary>
    /// A kill adds a fixed 9 to goldEarned and to the saved total, bumps slot 9 and pays cp.Reward;
    /// any destruction lowers enemycounter by ec_decrese.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.tag == "Dead")
        {
            ca_GameCore.killed_creeps++;
            ca_GameCore.goldEarned = ca_GameCore.goldEarned + 9;
            AchievementWindow.KilledCreeps[9]++;
            AchievementWindow.KilledCreeps[13] = AchievementWindow.KilledCreeps[13] + 9;
            PlayerPrefs.SetInt("KilledGenies", AchievementWindow.KilledCreeps[9]);
            PlayerPrefs.SetInt("GoldEarned", AchievementWindow.KilledCreeps[13]);
            ca_GameCore.gold = ca_GameCore.gold + cp.Reward;
            ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese;
        }
        else if (gameObject.tag != "Dead")
        { ca_GameCore.enemycounter = ca_GameCore.enemycounter - cp.ec_decrese; }
    }
}
