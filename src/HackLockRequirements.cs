/*
 * On-screen debug buttons that either wipe saved progress or unlock every stage. Each then reloads
 * the active scene so the stage buttons re-read GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HackLockRequirements : MonoBehaviour {

    private void ResetProgression()
    {
        GameManager.instance.totalStars = 0;

        for (int i = 0; i < GameManager.instance.stagesScores.Length; i++)
        {
            GameManager.instance.stagesScores[i] = -1;
        }
        // -1 marks a stage as locked and 0 marks it unlocked with no stars, so only the first
        // stage stays playable.
        GameManager.instance.stagesScores[0] = 0;

        for (int i = 0; i < GameManager.instance.stagesOrbs.Length; i++)
        {
            GameManager.instance.stagesOrbs[i] = 0;
        }

        // Deletes every saved PlayerPrefs key, not only progression, so the Language key saved by
        // the options screen goes too.
        PlayerPrefs.DeleteAll();
    }

    void OnGUI()
    {
        //Reset
        if (GUI.Button(new Rect(Screen.width - 260, 5, 120, 30), "Reset Progression"))
        {
            ResetProgression();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        //Unlock All Spots
        if (GUI.Button(new Rect(Screen.width - 130, 5, 120, 30), "Unlock All Spots"))
        {
            for (int i = 0; i < GameManager.instance.stagesScores.Length; i++)
            {
                // Only locked stages are raised to 0, so existing star scores are kept.
                if (GameManager.instance.stagesScores[i] < 0)
                {

                    GameManager.instance.stagesScores[i] = 0;
                }
            }
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
