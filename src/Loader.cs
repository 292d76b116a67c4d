/*
 * On Awake, this instantiates the GameManager prefab only when no GameManager instance exists yet,
 * so no duplicate is made.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	public GameObject gameManager;
    
	void Awake() {
        if (GameManager.instance == null)
            Instantiate(gameManager);
    }
}
