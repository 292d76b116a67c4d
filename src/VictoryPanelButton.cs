/*
 * Victory-panel button that becomes clickable 6 seconds after it is enabled, then restores time
 * scale and picks the next scene by stage id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VictoryPanelButton : MonoBehaviour {

    void OnEnable()
    {
        // Invokes the method only after 6 seconds
        Invoke("EnableButton", 6f);
    }

    private void EnableButton()
    {
        GetComponent<Image>().raycastTarget = true;
    }

    public void LoadWithoutLoadingPanel()
    {
        Time.timeScale = 1f;

        // IF IS IN DEMO VERSION
        if (MatchController.instance.stageId < 2)
        {
            SceneManager.LoadScene("3.World01StagesSelect");
            GameManager.instance.ShowInterstitialAd();
        }
        else
        {
            // DEMO COMPLETED
            SceneManager.LoadScene("8.BuyGameScene");
        }
        
    }
}
