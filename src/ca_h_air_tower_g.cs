/*
 * Shows the build menu for a tower spot. It places a left-half window with the level-one air
 * tower's stats and BUILD/CLOSE buttons, and a bottom row of seven icon buttons. Most of those
 * buttons replace this menu with another prefab from towersG. Start snaps the spot to the ground
 * and points the camera straight down at it. BUILD (when gold allows) and CLOSE restore the tilted
 * game camera, spawn the tower or an empty spot, and destroy the menu.
 */
using System;
using UnityEngine;

public class ca_h_air_tower_g : MonoBehaviour
{
	public GameObject _ca_h_tf;
	public Rect windowRect;
	public GameObject Range_Circle;
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_air_tower;
	public GUISkin VGS64;
	private int guiFontSize;
	/// <summary>
	/// Read from the tower prefab in Awake so that Start and the window can show its range and
	/// stats.
	/// </summary>
	private ca_h_air_tower_lv1 ca_h_airt_lv1;

	private void Awake()
	{
		this.ca_h_airt_lv1 = this._ca_h_air_tower.GetComponent<ca_h_air_tower_lv1>();
	}

	private void Start()
	{
		// Screen heights above 800 match no branch, so guiFontSize stays 0; Unity treats a style
		// font size of 0 as the font's default.
		if (Screen.height <= 480)
		{
			this.guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481)
		{
			this.guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			this.guiFontSize = 30;
		}
		// The window covers the left half of the screen and the top 80 %, leaving the bottom 20 %
		// for the icon row.
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.8f);
		// Scales the range marker on x and z only, to the level-one range.
		this.Range_Circle.transform.localScale = new Vector3(this.ca_h_airt_lv1.range, 0f, this.ca_h_airt_lv1.range);
		transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		// Puts the camera 13 units above the spot at a 90° pitch, looking straight down.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	private void OnGUI()
	{
		GUI.skin = this.VGS64;
		GUI.skin.label.fontSize = this.guiFontSize;
		GUI.skin.button.fontSize = this.guiFontSize;
		// OnGUI redraws the window every GUI event; DoAirtowerWindow fills it.
		GUI.Window(0, this.windowRect, this.DoAirtowerWindow, string.Empty);
		// Each of the seven buttons is 12 % of the screen wide, placed at x = 0, 0.12 … 0.72. The
		// texture drawn after each button covers it, so only the icon shows. towersG and icons
		// must each hold at least seven entries.
		if (GUI.Button(new Rect(Screen.width * 0f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[0]);
		if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[1]);
		if (GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[2]);
		if (GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[3]);
		if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[4]);
		// A click here has no effect, though icons[5] is still drawn.
		if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[5]);
		if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[6], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[6]);
	}

	private void DoAirtowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(this.ca_h_airt_lv1.tname + "\n\nAttack Type: " + this.ca_h_airt_lv1.attack_type_str + "\nCost: " + this.ca_h_airt_lv1.price_lv1 + "\nDamage: " + this.ca_h_airt_lv1.damage + "\nReload Time: " + this.ca_h_airt_lv1.AttackCD + "\nRange: " + this.ca_h_airt_lv1.range + "\nAoE: " + this.ca_h_airt_lv1.AoE);
		// Inside a window, GUI rects are relative to the window's origin. GUI.Button is evaluated
		// first, so the button is drawn even when gold is short; only the click is ignored.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "BUILD\n" + this.ca_h_airt_lv1.price_lv1 + "G") && ca_GameCore.gold >= this.ca_h_airt_lv1.price_lv1)
		{
			// A tower counter is bumped and saved under the "TowersBuilt" key before the gold is
			// spent and the tower prefab is spawned at this spot.
			ca_GameCore.towersBuilt++;
			AchievementWindow.KilledCreeps[14]++;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= this.ca_h_airt_lv1.price_lv1;
			Instantiate(this._ca_h_air_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Returns the camera to height scaleInt, 2 units behind the spot on z, with a 63°
			// tilt; CLOSE does the same.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			// Puts the empty tower spot back in place of this menu.
			Instantiate(this._ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
