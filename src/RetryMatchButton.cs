/*
 * Restarts the match after destroying the death-marker container and resetting the player death
 * count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RetryMatchButton : MonoBehaviour {

    public void Retry()
    {
        Destroy(DeathMarkersController.instance.gameObject);
        GameManager.instance.playerDeathsCount = 0;

        MatchController.instance.RetryMatch();
    }
}
