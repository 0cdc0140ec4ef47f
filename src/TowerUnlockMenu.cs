using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The summon menu: one button a pack, each opening NewTowersPanel for one hero. NewTowersPanel
/// charges without checking, so a pack's button is enabled only while the balance covers it.
/// </summary>
public class TowerUnlockMenu : MonoBehaviour
{
    public NewTowersPanel newTowersPanel;
    public Button packButton1, packButton2, packButton3, packButton4, packButton5, packButton6;

    private void OnEnable()
    {
        updatePanel();
    }

    public void updatePanel()
    {
        packButton1.enabled = GameManager.Instance.resBps >= 10;
        packButton2.enabled = GameManager.Instance.resBps >= 15;
        packButton3.enabled = GameManager.Instance.resGems >= 35;
        packButton4.enabled = GameManager.Instance.resBps >= 60;
        packButton5.enabled = GameManager.Instance.resGems >= 80;
        packButton6.enabled = GameManager.Instance.resGems >= 100 && GameManager.Instance.resBps >= 125;
    }

    public void clickedPack(int _num)
    {
        newTowersPanel.buttonNum = _num;
        newTowersPanel.numHeroes = 1;
        newTowersPanel.gameObject.SetActive(true);
    }
}
