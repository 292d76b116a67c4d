using UnityEngine;

/// <summary>
/// Fades the HUD out and back in through its CanvasGroup; a time of 0 fades at once.
/// </summary>
public class HudElementsFader : MonoBehaviour
{
    public static HudElementsFader instance;

    private CanvasGroup canvasGroup;

    void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void StartFadingElements(float time)
    {
        FadeTo(0, time);
    }

    public void BackFromFadingElements(float time)
    {
        FadeTo(1, time);
    }

    private void FadeTo(float alpha, float time)
    {
        LeanTween.value(canvasGroup.alpha, alpha, time).setOnUpdate( (float val) => { canvasGroup.alpha = val; });
    }
}
