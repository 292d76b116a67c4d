using UnityEngine;
using ProgressBar;

/// <summary>
/// Holds the boss's life bar, which Distortio lowers on each hit.
/// </summary>
public class DistortioLifeBarController : MonoBehaviour
{
    public ProgressBarBehaviour lifeBar;
}
