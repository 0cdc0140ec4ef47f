/*
 * Unity UI cell that holds one Tower plus display fields. Clicking it passes that tower to the
 * TowerInfoMenu on TowerManager's info menu and opens that menu. During tutorial step 2 it also
 * dismisses the tutorial overlays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellNormal : MonoBehaviour
{
    public Tower thisTower;
    public RectTransform rectTransform;
    public Image icon;
    public Text name,rarity;
    public GameObject newTowerStuff,tierExpStuff;
    public Text tierExpText;

    /// <summary>
    /// The tower is assigned before SetActive(true), so it is already in place if TowerInfoMenu
    /// reads it when the menu is enabled.
    /// </summary>
    public void clickedCell(){
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;

        TowerManager.Instance.infoTowerMenu.SetActive(true);

        // In tutorial step 2 the background and panel are hidden, and the summary and details
        // panels move under tut25Parent with their world positions kept, because SetParent is
        // passed true.
        if(DataManager.Instance.onTutNum == 2){
            UIManager.Instance.tutBg.SetActive(false);
            UIManager.Instance.tut25Panel.SetActive(false);
            UIManager.Instance.tut25SummaryPanel.SetParent(UIManager.Instance.tut25Parent.transform,true);
            UIManager.Instance.tut25DetailsPanel.SetParent(UIManager.Instance.tut25Parent.transform,true);
        }
    }
}
