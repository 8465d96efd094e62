/*
 * Draws a full-screen splash texture, sets the saved IntShow value to 0, asks AdmobAd to load an
 * interstitial, and switches to MainMenu after three seconds.
 */
using UnityEngine;
using System.Collections;

public class Advertisement : MonoBehaviour {
	public Texture2D VGS;
	void Start () {
		StartCoroutine(GoNext(3f));
		PlayerPrefs.SetInt("IntShow",0);

		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	void OnGUI () {
	GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),VGS);
	}

	IEnumerator GoNext(float waitTime)  {
		yield return new WaitForSeconds( waitTime );
		Application.LoadLevel("MainMenu");
	}
}
