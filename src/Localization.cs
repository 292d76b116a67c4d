using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Localization : MonoBehaviour {

	public string localizationId = "Localization.";
	
	private Text uiText;

	void Start()
	{
		// Pega o componente 'Text' do objeto
		uiText = GetComponent<Text>();

		// Verifica se há um componente válido
		if(uiText)
		{
			// Altera o texto para o valor da chave inserida nesse componente já traduzido
			uiText.text = LanguageManager.Instance.GetTextValue(localizationId);
		}
		else
			Debug.LogWarning ("Não foi anexado nenhum Text a esse objeto!");

		// Subscribes even when no Text was found; a later language change would then fail on the
		// null uiText.
		LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
	}

	void OnDestroy()
	{
		// Checks HasInstance first so teardown does not touch a manager that is already gone.
		if(LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
	}

	// Evento executado quando o idioma é modificado manualmente
	void OnChangeLanguage(LanguageManager thisLanguageManager)
	{
		// Re-reads the same key from the new language so the label follows runtime changes.
		uiText.text = thisLanguageManager.GetTextValue(localizationId);
	}
}
