/*
 * Cycles GameManager.currentLanguage through GameManager.languageList in either direction,
 * wrapping at both ends. It then shows the new name in a Text and switches SmartLocalization's
 * LanguageManager to the matching culture code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class ChangeLanguageButton : MonoBehaviour
{
    public Text languageValueText;

    public void NextLanguage()
    {
        var languagesCount = GameManager.instance.languageList.Count;
        // IndexOf returns -1 if the current language is not in the list; NextLanguage then picks
        // index 0 and PreviousLanguage picks the last entry.
        var position = GameManager.instance.languageList.IndexOf(GameManager.instance.currentLanguage.ToString());

        // Example with three languages: index 1 moves to 2, while index 2 is the last and wraps to
        // index 0.
        if (position < languagesCount - 1)
        {
            var nextValue = GameManager.instance.languageList[position + 1];
            GameManager.instance.currentLanguage = nextValue;
        }
        else
        {
            GameManager.instance.currentLanguage = GameManager.instance.languageList[0];
        }

        RefreshLanguageTexts();
    }

    public void PreviousLanguage()
	{
		var languagesCount = GameManager.instance.languageList.Count;
		var position = GameManager.instance.languageList.IndexOf(GameManager.instance.currentLanguage.ToString());

		if (position > 0)
		{
			var previousValue = GameManager.instance.languageList[position - 1];
			GameManager.instance.currentLanguage = previousValue;
		}
		else
		{
            // Index 0, or a language not found, wraps around to the final entry.
            GameManager.instance.currentLanguage = GameManager.instance.languageList[GameManager.instance.languageList.Count - 1];
        }

        RefreshLanguageTexts();
    }

    private void RefreshLanguageTexts()
    {
        languageValueText.text = GameManager.instance.currentLanguage;

        // Matches on the displayed name; any name not listed here, English included, falls back to
        // the "en" culture.
        switch (GameManager.instance.currentLanguage)
        {
            case "Português":
                LanguageManager.Instance.ChangeLanguage("pt-BR");
                break;
            case "Español":
                LanguageManager.Instance.ChangeLanguage("es");
                break;
            case "Deutsch":
                LanguageManager.Instance.ChangeLanguage("de-DE");
                break;
            case "Français":
                LanguageManager.Instance.ChangeLanguage("fr");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
        }
    }
}
