/*
 * Asks MatchController to pause the match when its UI button calls Pause.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
    public void Pause()
    {
        MatchController.instance.PauseMatch();
    }
}
