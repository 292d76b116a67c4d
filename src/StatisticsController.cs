/*
 * Each time this object is enabled, it copies the orb, enemy kill and player death counts into its
 * three texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsController : MonoBehaviour
{
	public Text orbsCountText;
	public Text enemiesKillCountText;
	public Text playerDeathsCountText;

	void OnEnable()
	{
        this.orbsCountText.text = CounterController.Instance.getPoints().ToString();
		this.enemiesKillCountText.text = MatchController.instance.enemiesKillCount.ToString();
		this.playerDeathsCountText.text = GameManager.instance.playerDeathsCount.ToString();
	}
}
