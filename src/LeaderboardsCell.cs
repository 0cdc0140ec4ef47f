/*
 * Holds references to the place, name and score labels of one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsCell : MonoBehaviour {
  public Text placeText;
  public Text nameText;
  public Text scoreText;
}
