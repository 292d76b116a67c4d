/*
 * Quits the application whenever the Cancel input button is pressed down.
 */
using UnityEngine;

public class BackButtonExit : MonoBehaviour {

	void Update () {
	    if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
	}
}
