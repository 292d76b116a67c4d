/*
 * Quits the application when a UI event calls Exit.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {
    public void Exit()
    {
        Application.Quit();
    }
}
