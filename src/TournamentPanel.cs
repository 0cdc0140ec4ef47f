using UnityEngine;

public class TournamentPanel : MonoBehaviour
{
    public GameObject boostButton;

    /// <summary>
    /// The boost offer is hidden once the tournament boost is owned.
    /// </summary>
    public void updateButtons()
    {
        boostButton.SetActive(!GameManager.Instance.iapTournBoost);
    }
}
