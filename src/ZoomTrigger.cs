/*
 * When a Player-tagged collider enters the trigger, this asks the SmoothFollow2D singleton to zoom
 * in or out, depending on zoomIn. It passes zoomValue and zoomTime.
 */
using UnityEngine;

public class ZoomTrigger : MonoBehaviour {

    public bool zoomIn;

    public float zoomValue = 2;

    public float zoomTime = 1;

	void OnTriggerEnter2D (Collider2D coll) {
        if (coll.CompareTag("Player"))
        {
            if (zoomIn)
            {
                SmoothFollow2D.instance.ZoomIn(zoomValue,zoomTime);
            }
            else
            {
                SmoothFollow2D.instance.ZoomOut(zoomValue, zoomTime);
            }
        }
	}
}
