/*
 * Sends damage to whichever side this trigger opposes: under a Player-tagged parent it hits
 * Enemy-tagged colliders, otherwise Player-tagged ones. The amount is the parent Character's
 * damage.
 */
using UnityEngine;

public class AttackTrigger : MonoBehaviour
{
    private bool iAmPlayer;
    private Character character;

    private void Start()
    {
        iAmPlayer = transform.parent.CompareTag("Player");
        character = GetComponentInParent<Character>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (iAmPlayer == true && col.CompareTag("Enemy"))
        {
            col.SendMessage("TakeDamage", character.damage);
        }
        else if (iAmPlayer == false && col.CompareTag("Player"))
        {
            col.SendMessage("TakeDamage", character.damage);
        }
    }
}
