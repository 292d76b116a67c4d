/*
 * Stage-select button that reads its stage's score from GameManager on Start. A score of -1 or
 * below leaves it locked; otherwise it enables the Button, hides the lock and shows the star
 * object that matches the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageLockStarsToggle : MonoBehaviour
{
    public GameObject stars1;
    public GameObject stars2;
    public GameObject stars3;
    public GameObject lockGO;
    public int stageId;

    // Use this for initialization
    void Start()
    {
        if (GameManager.instance.stagesScores[stageId] > -1)
        {
            UnlockButton();
            LoadStars();
        }
    }

    private void UnlockButton()
    {
        GetComponent<Button>().enabled = true;
        lockGO.SetActive(false);
    }

    private void LoadStars()
    {
        // At most one star object is shown; for example, score 2 shows stars2 alone. Scores above
        // 3 match no case and leave the objects as set in the scene.
        switch (GameManager.instance.stagesScores[stageId])
        {
            case 0:
                stars1.SetActive(false);
                stars2.SetActive(false);
                stars3.SetActive(false);
                break;
            case 1:
                stars1.SetActive(true);
                stars2.SetActive(false);
                stars3.SetActive(false);
                break;
            case 2:
                stars1.SetActive(false);
                stars2.SetActive(true);
                stars3.SetActive(false);
                break;
            case 3:
                stars1.SetActive(false);
                stars2.SetActive(false);
                stars3.SetActive(true);
                break;

        }
    }
}
