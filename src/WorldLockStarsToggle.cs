/*
 * World-select button: for world 0, it unlocks itself if any of stages 0 to 2 scores above -1, and
 * it shows the summed stars and orbs of those unlocked stages. Other world ids stay locked and
 * show 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldLockStarsToggle : MonoBehaviour {

    public GameObject lockGO;
    public Text starsCountText;
    public Text orbsCountText;
    public int worldId;

    private int starsCount = 0;
    private int orbsCount = 0;
    
    void Start()
    {
        switch (worldId)
        {
            case 0:
                CheckWorldStagesStars(0, 2);
                SumTotalStarsAndOrbs(0, 2);
                break;
            default:
                Debug.Log("Only 3 stages available in free version");
                break;
        }

        starsCountText.text = starsCount.ToString();
        orbsCountText.text = orbsCount.ToString();
    }

    private void SumTotalStarsAndOrbs(int startIndex, int finalIndex)
    {
        // finalIndex is inclusive. Example: (0, 2) with scores 3, 1, -1 and orbs 2, 1, 0 skips the
        // locked third stage and gives 4 stars and 3 orbs.
        for (int i = startIndex; i <= finalIndex; i++)
        {
            if (GameManager.instance.stagesScores[i] > -1)
            {
                starsCount += GameManager.instance.stagesScores[i];
                orbsCount += GameManager.instance.stagesOrbs[i];
            }
        }
    }

    private void CheckWorldStagesStars(int startIndex, int finalIndex)
    {
        for (int i = startIndex; i <= finalIndex; i++)
        {
            if (GameManager.instance.stagesScores[i] > -1)
            {
                UnlockButton();
                break;
            }
        }
    }

    private void UnlockButton()
    {
        GetComponent<Button>().enabled = true;
        lockGO.SetActive(false);
    }

}
