using System;
using UnityEngine;

public class HUDMusicalNote : MonoBehaviour {
    // Vars
    public Transform targetPosition;
    private Vector2 target;
    private float initialDist;
    private float randomFactor;

    // Methods
    void Start() {
        // Get initial vars
        target = targetPosition.position;
        initialDist = Vector2.Distance(targetPosition.position, transform.position);
        // Integer overload: the offset is a whole number from -700 to 899, max exclusive.
        randomFactor = UnityEngine.Random.Range(-700, 900);

        // Offset the target's position by the random factor
        target.x = targetPosition.position.x + randomFactor;
    }

    void Update() {
        if(targetPosition != null) {
            // Move the position closer to the target
            float dist = Vector2.Distance(targetPosition.position, transform.position);
            // Drift shrinks with distance; at half the starting distance, 800 becomes 400.
            target.x = targetPosition.position.x + randomFactor * (dist / initialDist);
            // Moves 5 * deltaTime of the remaining gap each frame, about 8% at 60 fps.
            this.transform.position = Vector2.Lerp(transform.position, target, 5 * Time.deltaTime);

            // If the dist is smaller than setting, destroy the note
            if(dist < 50) {
                Destroy(this.gameObject);
            }
        }
    }
}
