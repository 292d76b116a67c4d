using UnityEngine;

/// <summary>
/// Holds the markers left where the player died. It survives stage reloads, so the markers stay
/// until a retry destroys it.
/// </summary>
public class DeathMarkersController : MonoBehaviour
{
    public static DeathMarkersController instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
