/*
 * Shows a window with four leader portraits and the support-tower bonuses, and lets the player
 * spend a stored gift on one of them. A gift can be spent only while the static gift_storage
 * equals 1. Spending it raises one popularity counter and its matching bonus, writes the counter,
 * the bonus and the remaining gift count to PlayerPrefs, then reloads every field through ReadPop.
 * Escape returns to CampaignMap's map window by flipping its doMapWindow and doPopWindow flags.
 */
using UnityEngine;


public class ca_popularity_window : MonoBehaviour 
{
    public Texture2D[] LeaderPortraits;
    public int hqp;
    public int eqp;
    public int bqp;
    public int dqp;
    /// <summary>
    /// Loaded from the gift key in Start; because it is static, all instances share one count.
    /// </summary>
    public static int gift_storage;
    public float damage_inc;
    public float atkspd_inc;
    public float slowing;
    public float armor_reduce;

    public CampaignMap CM;


    // Use this for initialization
    void Start()
    {
        CM = GetComponent<CampaignMap>();
        gift_storage = PlayerPrefs.GetInt("gift");
    }
	
    // Update is called once per frame
    void Update()
    {
        // Escape acts only while the popularity window is open, and switches CampaignMap back to
        // the map window.
        if (Input.GetKeyUp(KeyCode.Escape) && CM.doPopWindow == true)
        {
            CM.doMapWindow = true;
            CM.doPopWindow = false;
        }
    }

    public void DoPopWindow(int windowID)
    {
        // Bonuses are fractions shown as percents, so a damage_inc of 0.04 prints "Damage + 4%".
        // Rounding hides float drift from repeated 0.01f additions, such as 0.0399999.
        GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.5f, Screen.width * 0.38f, Screen.height * 0.1f), "Damage + " + Mathf.RoundToInt(damage_inc * 100.0f) + "%");
        GUI.Label(new Rect(Screen.width * 0.28f, Screen.height * 0.5f, Screen.width * 0.38f, Screen.height * 0.1f), "Attack Speed + " + Mathf.RoundToInt(atkspd_inc * 100.0f) + "%");            
        GUI.Label(new Rect(Screen.width * 0.52f, Screen.height * 0.5f, Screen.width * 0.38f, Screen.height * 0.1f), "Slowing + " + Mathf.RoundToInt(slowing * 100.0f) + "%");
        // Armor reduction is printed as the raw float, so starting from 0, two gifts show 0.8.
        GUI.Label(new Rect(Screen.width * 0.76f, Screen.height * 0.5f, Screen.width * 0.38f, Screen.height * 0.1f), "Armor Reduce + " + armor_reduce);

        GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.05f, Screen.width * 0.38f, Screen.height * 0.1f), "Humans");
        GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.05f, Screen.width * 0.38f, Screen.height * 0.1f), "Elves");
        GUI.Label(new Rect(Screen.width * 0.56f, Screen.height * 0.05f, Screen.width * 0.38f, Screen.height * 0.1f), "Barbarians");
        GUI.Label(new Rect(Screen.width * 0.81f, Screen.height * 0.05f, Screen.width * 0.38f, Screen.height * 0.1f), "Dwarves");

        // LeaderPortraits needs at least four entries, or these lookups throw
        // IndexOutOfRangeException.
        GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.15f, Screen.width * 0.2f, Screen.height * 0.334f), LeaderPortraits[0]);
        GUI.DrawTexture(new Rect(Screen.width * 0.28f, Screen.height * 0.15f, Screen.width * 0.2f, Screen.height * 0.334f), LeaderPortraits[1]);
        GUI.DrawTexture(new Rect(Screen.width * 0.52f, Screen.height * 0.15f, Screen.width * 0.2f, Screen.height * 0.334f), LeaderPortraits[2]);
        GUI.DrawTexture(new Rect(Screen.width * 0.76f, Screen.height * 0.15f, Screen.width * 0.2f, Screen.height * 0.334f), LeaderPortraits[3]);

        // The buttons appear only when gift_storage is exactly 1. After one gift it drops to 0,
        // and the buttons are gone from the next GUI pass.
        if(gift_storage == 1)
        {     
            if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.15f), "Send a gift") == true)
            {
                hqp++;
                damage_inc += 0.01f;
                gift_storage--;
                PlayerPrefs.SetFloat("Damage_inc_b", damage_inc);
                PlayerPrefs.SetInt("HQP", hqp);
                // The reduced gift count is saved, so a restart reads the same count.
                PlayerPrefs.SetInt("gift", gift_storage);
                // ReadPop reloads all eight fields from PlayerPrefs, replacing the in-memory
                // values with the ones just written.
                ReadPop();
            }

            if (GUI.Button(new Rect(Screen.width * 0.28f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.15f), "Send a gift") == true)
            {
                eqp++;
                atkspd_inc += 0.01f;
                gift_storage--;
                PlayerPrefs.SetFloat("AtkSpd_inc_b", atkspd_inc);
                PlayerPrefs.SetInt("EQP", eqp);
                PlayerPrefs.SetInt("gift", gift_storage);
                ReadPop();
            }

            if (GUI.Button(new Rect(Screen.width * 0.52f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.15f), "Send a gift") == true)
            {
                bqp++;
                slowing += 0.01f;
                gift_storage--;
                PlayerPrefs.SetFloat("Slowing_b", slowing);
                PlayerPrefs.SetInt("BQP", bqp);
                PlayerPrefs.SetInt("gift", gift_storage);
                ReadPop();
            }

            if (GUI.Button(new Rect(Screen.width * 0.76f, Screen.height * 0.6f, Screen.width * 0.2f, Screen.height * 0.15f), "Send a gift") == true)
            {
                dqp++;
                armor_reduce += 0.4f;
                gift_storage--;
                PlayerPrefs.SetFloat("Armor_Reduce_b", armor_reduce);
                PlayerPrefs.SetInt("DQP", dqp);
                PlayerPrefs.SetInt("gift", gift_storage);
                ReadPop();
            }
        }

        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.8f, Screen.width * 0.4f, Screen.height * 0.2f), "WORKS ONLY FOR SUPPORT TOWERS");
    }

    /// <summary>
    /// Missing keys read as 0 and 0.0, so before any gift all counters and bonuses show zero.
    /// Before the first call, the fields hold their inspector values.
    /// </summary>
    public void ReadPop()
    {
        hqp = PlayerPrefs.GetInt("HQP");
        eqp = PlayerPrefs.GetInt("EQP");
        bqp = PlayerPrefs.GetInt("BQP");
        dqp = PlayerPrefs.GetInt("DQP");

        damage_inc = PlayerPrefs.GetFloat("Damage_inc_b");
        atkspd_inc = PlayerPrefs.GetFloat("AtkSpd_inc_b");
        slowing = PlayerPrefs.GetFloat("Slowing_b");
        armor_reduce = PlayerPrefs.GetFloat("Armor_Reduce_b");
    }
}
