/*
 * When enabled, this plays a one-shot sound and triggers every cached lightning bolt on each
 * physics step. After a delay, it deals specialDamage to the Distortio singleton.
 */
using UnityEngine;

public class LightningBoltsDragonDistortioController : MonoBehaviour {

	public GameObject[] lightningBolt;

	public LightningBoltScript[] lightningScript;

	public AudioClip specialLightningSFX;

	public GameObject distortioSpecialTarget;

    public float timeToKillEnemy = 0.3f;

    public int specialDamage = 1000;

	private void Awake(){
		// The inspector array is replaced with one entry per bolt, so each bolt object needs a
		// LightningBoltScript.
		lightningScript=new LightningBoltScript[lightningBolt.Length];

		for(int i=0; i<lightningBolt.Length; i++){
			lightningScript[i]=lightningBolt[i].GetComponent<LightningBoltScript>();
		}
	}

	private void OnEnable(){
		AudioManager.instance.PlayOneShot(specialLightningSFX);

        // Damage lands timeToKillEnemy seconds after each enable (0.3 s by default). Invoke finds
        // the method by its name string, so renaming ApplyDamage would silently stop the damage.
        Invoke("ApplyDamage", timeToKillEnemy);
	}

	private void FixedUpdate(){
		for(int i=0; i<lightningScript.Length; i++){
			lightningScript[i].Trigger();
		}
	}

    private void ApplyDamage()
    {
        Distortio.instance.TakeDamage(specialDamage);
    }
}
