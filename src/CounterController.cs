using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage's points (the orbs that the stars are counted from), shown on the HUD.
/// </summary>
public class CounterController : MonoBehaviour
{
    public static CounterController Instance;
    public Text pointsText;

    private int points;

    void Awake()
    {
        Instance = this;
    }

    public void PumpPointsText(int value)
    {
        points += value;
        pointsText.text = points.ToString();
    }

    public int getPoints()
    {
        return points;
    }
}
