/*
 * MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;

public class RankingButton : MonoBehaviour {

}
