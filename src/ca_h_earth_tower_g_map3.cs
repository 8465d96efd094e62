/*
 * Shows an earth-tower build menu for one plot, with the same flow as ca_h_earth_tower_g. Stats
 * come from the ca_h_earth_tower_lv1 component on the tower prefab and are shown in a window drawn
 * by DoArrowTowerWindow. Its bottom icon row has six slots, with towersG[5] and icons[5] placed at
 * the 0.72 position. Choosing a slot swaps in that prefab, while BUILD and CLOSE restore the
 * camera and build flags before this object destroys itself.
 */
using System;
using UnityEngine;

public class ca_h_earth_tower_g_map3 : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, before Start and OnGUI read the range and the other stats.
	/// </summary>
	private ca_h_earth_tower_lv1 ca_h_et_lv1;

	private int guiFontSize;

	public GameObject _ca_h_earth_tower;

	public GameObject _ca_h_tf;

	public Texture2D[] icons;

	public GameObject Range_Circle;

	public Rect windowRect;

	public GameObject[] towersG;

	public GUISkin VGS64;

	private void Awake()
	{
		ca_h_et_lv1 = _ca_h_earth_tower.GetComponent<ca_h_earth_tower_lv1>();
	}

	private void Start()
	{
		// Screen heights of 480 or less get 20, up to 600 get 24, and up to 800 get 30; anything
		// taller keeps 0, the skin's default size.
		if (Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			guiFontSize = 30;
		}
		// Screen.width / 2 is integer division, so an odd width loses half a pixel.
		windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.8f);
		Range_Circle.transform.localScale = new Vector3(ca_h_et_lv1.range, 0f, ca_h_et_lv1.range);
		// Pinning y to 0 keeps the spawned tower or menu on the ground plane.
		transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	private void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		// Window id 0, drawn again on every OnGUI pass.
		GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
		// Slots start at the screen's left edge in the bottom 20%; each press spawns towersG at
		// the same index and position.
		if (GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[0]);
		if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[1]);
		if (GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[2]);
		if (GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[3]);
		if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[4]);
		// The prefab and icon at index 5 sit at 0.72 of the width, leaving the 0.6 position empty.
		if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[5], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[5]);
	}

	private void DoArrowTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(ca_h_et_lv1.tname + "\n\nAttack Type: " + ca_h_et_lv1.attack_type_str + "\nCost: " + ca_h_et_lv1.price_lv1 + "\nDamage: " + ca_h_et_lv1.damage + "\nReload Time: " + ca_h_et_lv1.AttackCD + "\nRange: " + ca_h_et_lv1.range + "\nAoE: " + ca_h_et_lv1.AoE);
		// The gold test comes after the click, so a player short of gold sees the button but
		// nothing happens.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "BUILD\n" + ca_h_et_lv1.price_lv1 + "G") && ca_GameCore.gold >= ca_h_et_lv1.price_lv1)
		{
			ca_GameCore.towersBuilt++;
			AchievementWindow.KilledCreeps[14]++;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			// Gold is deducted before the tower spawns, at the price shown on the button.
			ca_GameCore.gold -= ca_h_et_lv1.price_lv1;
			Instantiate(_ca_h_earth_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Camera height comes from ca_GameCore.scaleInt, 2 units behind the plot at a 63°
			// tilt.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			// With CLOSE, no gold or counters change; only the _ca_h_tf prefab is restored at this
			// spot.
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
