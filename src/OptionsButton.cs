/*
 * Shows the options panel with the current language name. On Cancel or save, it stores
 * GameManager.currentLanguage under the Language PlayerPrefs key and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionsButton : MonoBehaviour {
	public GameObject optionsPanel;
	public Text languageValueText;

    void Update()
    {
        // Runs whether or not the panel is visible, so Cancel always saves and hides.
        if (Input.GetButtonDown("Cancel"))
        {
            SaveAndHideOptionsScreen();
        }
    }

	public void ShowOptionsScreen(){
        languageValueText.text = GameManager.instance.currentLanguage;
        optionsPanel.SetActive (true);
	}

	public void HideOptionsScreen()
    {
        optionsPanel.SetActive(false);
	}


	public void SaveAndHideOptionsScreen(){
		PlayerPrefs.SetString ("Language", GameManager.instance.currentLanguage);
		PlayerPrefs.Save ();

		HideOptionsScreen ();
	}
}
