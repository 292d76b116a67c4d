// Stand-ins for the renderer effects the game uses (a lightning bolt, a screen transition, a fade):
// no renderer here, so they only keep the state they are given.
using UnityEngine;

public class LightningBoltScript : MonoBehaviour
{
    /// <summary>How many bolts it was asked to draw.</summary>
    public int bolts;

    public void Trigger() => bolts++;
}

public class ScreenTransitionImageEffect : MonoBehaviour
{
    public float maskValue;
}

public class FadeObjectInOut : MonoBehaviour
{
    /// <summary>Hides the object: turns off its renderers and its children's.</summary>
    public void FadeOut()
    {
        foreach (var renderer in GetComponentsInChildren<Renderer>()) renderer.enabled = false;
    }
}
