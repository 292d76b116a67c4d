/*
 * Keeps one game object alive across scene loads that holds player progress, the chosen language
 * and an interstitial ad. The first Awake loads saved stage scores and orb counts from
 * PlayerPrefs, picks a localization language and requests an ad, while any later copy destroys
 * itself. Each closed ad is destroyed and a new one is requested half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public static GameManager instance = null;

	public string currentLanguage;
	public int totalStars;
	public int totalOrbs;
	public int[] stagesScores;
	public int[] stagesOrbs;
	public bool hasSkippedTutorial;

	[HideInInspector]
	public int playerDeathsCount;

	//Ads
	private InterstitialAd interstitial;

	public List<string> languageList = new List<string>( new string[] {"Português", "English", "Deutsch", "Español", "Français"} );

	void Awake () {
		//Check if instance already exists
		if (instance == null)
			//if not, set instance to this
			instance = this;

		//If instance already exists and it's not this:
		else if (instance != this) {
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a Game Manager.
			Destroy (gameObject); 	
			// Returning here keeps a duplicate from reloading progress into this copy and
			// requesting a second ad before it is destroyed.
			return;
		}

		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad (gameObject);
		Application.targetFrameRate = 60;

		SmartLocalization.LanguageManager.SetDontDestroyOnLoad ();

		LoadProgression ();
		LoadSettings ();

		RequestInterstitialAds();
	}

	private void LoadProgression () {
		// A stage with no saved score is unlocked (0) if it is the first or the previous stage
		// scored above zero, otherwise locked (-1); saved {3, 1} with no key for stages 2 and 3
		// gives 0 then -1.
		for (int m = 0; m < stagesScores.Length; m++) {
			string playerprefsName = "StageScore" + m;
			if (PlayerPrefs.HasKey (playerprefsName)) {
				stagesScores[m] = PlayerPrefs.GetInt(playerprefsName);
				// Only saved scores add to totalStars, on top of whatever value it already held.
				totalStars += stagesScores[m];
			}
			else {
				if (m == 0 || stagesScores[m - 1] > 0) {
					stagesScores[m] = 0;
				}
				else {
					stagesScores[m] = -1;
				}
			}
		}
		// An orb count with no saved key keeps its existing array value.
		for (int m = 0; m < stagesOrbs.Length; m++) {
			string playerprefsName = "StageOrbs" + m;
			if (PlayerPrefs.HasKey (playerprefsName)) {
				stagesOrbs[m] = PlayerPrefs.GetInt(playerprefsName);
			}
		}
	}

	public void LoadSettings () {
		// Any saved name that matches none of the four branches falls back to English.
		if (PlayerPrefs.HasKey("Language")) {
			if (PlayerPrefs.GetString("Language").Equals("Português")) {
				LanguageManager.Instance.ChangeLanguage("pt-BR");
				currentLanguage = languageList[0];
			}
			else if (PlayerPrefs.GetString("Language").Equals("Deutsch")) {
				LanguageManager.Instance.ChangeLanguage("de-DE");
				currentLanguage = languageList[2];
			}
			else if (PlayerPrefs.GetString("Language").Equals("Español")) {
				LanguageManager.Instance.ChangeLanguage("es");
				currentLanguage = languageList[3];
			}
			else if (PlayerPrefs.GetString("Language").Equals("Français")) {
				LanguageManager.Instance.ChangeLanguage("fr");
				currentLanguage = languageList[4];
			}
			else {
				LanguageManager.Instance.ChangeLanguage("en");
				currentLanguage = languageList[1];
			}
		}
		else {
			// With no saved choice, only a Portuguese system language maps to pt-BR; every other
			// language gets English.
			if (Application.systemLanguage.ToString().Equals("Portuguese")) {
				LanguageManager.Instance.ChangeLanguage("pt-BR");
				currentLanguage = languageList[0];
			}
			else {
				LanguageManager.Instance.ChangeLanguage("en");
				currentLanguage = languageList[1];
			}
		}
	}

	#region AdMobMediation
	public void RequestInterstitialAds() {
		//PRODUCTION
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		interstitial = new InterstitialAd(adUnitId);
		AdRequest requestAd = new AdRequest.Builder().Build();

		interstitial.OnAdClosed += OnAdClosed;
		interstitial.LoadAd(requestAd);

		Debug.Log("AD LOADED");
	}

	void OnAdClosed (object sender, EventArgs e) {
		interstitial.Destroy();
		// Invoke finds the method by its name string, so renaming RequestInterstitialAds stops ads
		// from reloading.
		Invoke ("RequestInterstitialAds", 0.5f);
	}

	public void ShowInterstitialAd () {
		// If the ad has not finished loading, the call does nothing.
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			Debug.Log("SHOW AD");
		}
	}
	#endregion
}
