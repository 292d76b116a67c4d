/*
 * Opens the game's store page through a market URL, then reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyGameButton : MonoBehaviour
{
    public void BuyGame()
    {
        Debug.Log("Trying to open game store page");

        // GOOGLE PLAY
        Application.OpenURL("market://details?id=com.example.game");

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
