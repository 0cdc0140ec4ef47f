using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer of resource pack 2 outside the shop; its amounts are the ones IapPanel computes.
/// </summary>
public class AdIapPanel : MonoBehaviour
{
    public IapPanel iapPanel;
    public int resGold2, resGems2, resOrbs2;
    public Text resGoldText, resGemsText, resOrbsText;

    void OnEnable()
    {
        updatePanel();
    }

    public void updatePanel()
    {
        iapPanel.updatePanel();
        resGold2 = iapPanel.resGold2;
        resGems2 = iapPanel.resGems2;
        resOrbs2 = iapPanel.resOrbs2;
        resGoldText.text = "+" + resGold2.ToString("n0");
        resGemsText.text = "+" + resGems2.ToString("n0");
        resOrbsText.text = "+" + resOrbs2.ToString("n0");
    }
}
