/*
 * Makes the linked Dragon spit fire whenever an Enemy-tagged collider enters this trigger.
 */
using UnityEngine;

public class DragonAttackDetectTrigger : MonoBehaviour {

    public Dragon dragonScript;


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            dragonScript.SpitFire();
        }
    }

}
