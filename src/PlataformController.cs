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

    void OnCollisionEnter2D(Collision2D col)
    {
        // The countdown starts once the player lands on the platform.
        if (col.collider.CompareTag("Player"))
        {
            hanging = true;
        }
    }

    public override void StartDeathEvents()
    {
        // Switching gravity on lets the platform fall.
        cachedRigidbody.gravityScale = 1;
    }
    
}
