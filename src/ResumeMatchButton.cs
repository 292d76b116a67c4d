/*
 * Asks MatchController to resume the match when Resume is called.
 */
using UnityEngine;

public class ResumeMatchButton : MonoBehaviour {
    public void Resume()
    {
        MatchController.instance.ResumeMatch();
    }
}
