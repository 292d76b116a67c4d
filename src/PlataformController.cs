using UnityEngine;

public class PlataformController : Entity {

    public float HangTime;

    private float currentHangTime;

    private bool hanging;

    // Use this for initialization
    void Start () {
        currentHangTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing sets hanging here, so the countdown runs only once another script sets it.
        if (hanging)
        {
            currentHangTime += Time.deltaTime;
            if(currentHangTime> HangTime)
            {
                // Keeps firing every frame after HangTime passes; setting gravity repeatedly is
                // harmless.
                StartDeathEvents();
            }
        }
	}

    public override void StartDeathEvents()
    {
        // Switching gravity on lets the platform fall.
        cachedRigidbody.gravityScale = 1;
    }
    
}
