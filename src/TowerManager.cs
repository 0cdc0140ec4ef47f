/*
 * Singleton that tracks which tower placement is selected and opens the matching menu. It also
 * holds the placement lists, tower lists and special tower references used elsewhere. Clicking a
 * placement closes the three tower menus, then either clears the selection (if the same placement
 * was clicked again) or selects it. Selection opens the build menu for an empty spot and the
 * upgrade menu for an occupied one. Every placement then refreshes its visuals and the range
 * circle follows the selected tower. Tutorial stages 3 and 5 restrict or block these clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerManager : MonoBehaviour
{
    public static TowerManager Instance;

    [Header("UI")]
    public GameObject buildTowerMenu;
    public GameObject infoTowerMenu;
    public GameObject upgradeTowerMenu;
    public GameObject newUnlockedLoadingMenu;
    public GameObject newTowersPanel;

    [Header("Tower Placements")]
    public int numActiveTowers;
    public TowerPlacement activePlacement;
    public Tower activeTower;
    public List<TowerPlacement> listTowerPlacements;
    public List<TowerPlacement> listPlacementsDungeon;
    public List<TowerPlacement> listPlacementsIslands;
    public List<TowerPlacement> listPlacementsTemple;
    public List<TowerPlacement> listPlacementsUndead;
    public List<TowerPlacement> listPlacementsDesert;
    public List<TowerPlacement> listPlacementsChallenge;

    [Header("Towers")]
    public List<Tower> listTowers;
    public List<Tower> commonTowers;
    public List<Tower> uncommonTowers;
    public List<Tower> rareTowers;
    public List<Tower> ultrarareTowers;
    public List<Tower> legendaryTowers;
    public List<Tower> mythicTowers;
    public List<Tower> celestialTowers;
    public List<Tower> godTowers;

    [Header("Pack Towers")]
    public Tower ranger;
    public Tower assassin;
    public Tower necromancer;
    public Tower warden;
    public Tower godOfPrecision;
    public Tower godOfWar;

    [Header("Exotic Towers")]
    public Tower exoticMelee;
    public Tower exoticRange;
    public Tower exoticMage;

    [Header("Enemies")]
    public Enemy focusEnemy;

    [Header("Other")]
    public GameObject towerRangeCircle;

    void Awake()
    {
        // The most recently awakened instance becomes `Instance`, so the scene is expected to hold
        // only one.
        Instance = this;
    }

    public void clickedTowerPlacement(TowerPlacement _placement)
    {
        // In tutorial stage 3, only the second dungeon placement is accepted, and only if it is
        // not already selected. Clicking it hides the tutorial prompt, moves to stage 4, and then
        // falls through to open the build menu as usual. Any other click is ignored.
        if (DataManager.Instance.onTutNum == 3)
        {
            if (_placement == listPlacementsDungeon[1] && activePlacement != _placement)
            {
                UIManager.Instance.tut3Panel.SetActive(false);
                UIManager.Instance.tut3PlacementGlow.SetActive(false);

                DataManager.Instance.onTutNum = 4;
                UIManager.Instance.doTutorial();
            }
            else
            {
                return;
            }
        }

        // Stage 5 ignores placement clicks entirely.
        if (DataManager.Instance.onTutNum == 5)
        {
            return;
        }

        // All three menus are closed first, so at most one of them is open after the toggle below.
        buildTowerMenu.SetActive(false);
        infoTowerMenu.SetActive(false);
        upgradeTowerMenu.SetActive(false);
        Debug.Log("clicked tower placement");

        // Clicking the selected placement again clears the selection. `clickedExitButton` relies
        // on this to deselect by re-sending the active placement.
        if (activePlacement == _placement)
        {
            activePlacement = null;
            activeTower = null;
        }
        else
        {
            activePlacement = _placement;
            activeTower = _placement.thisTower;

            if (activeTower == null)
            {
                buildTowerMenu.SetActive(true);
            }
            else
            {
                upgradeTowerMenu.SetActive(true);
            }
        }

        // Every placement is refreshed, not just the clicked one, so the previously selected
        // placement also redraws as unselected.
        for (int i = 0; i < listTowerPlacements.Count; i++)
        {
            listTowerPlacements[i].updatePlacementObject();
        }

        updateRangeCircle();
    }

    public void clickedExitButton()
    {
        clickedTowerPlacement(Instance.activePlacement);
        UIManager.Instance.mainMenu.SetActive(false);
    }

    /// <summary>
    /// The circle's scale is set to twice the tower's range, so a range of 2.5 gives a scale of (5,
    /// 5, 1). It is raised 0.1 units above the tower's position, and hidden when no tower is
    /// selected.
    /// </summary>
    public void updateRangeCircle()
    {
        if (activeTower != null)
        {
            float diameter = activeTower.getRange(false) * 2;
            towerRangeCircle.transform.position = activeTower.transform.position + new Vector3(0f, 0.1f, 0f);
            towerRangeCircle.transform.localScale = new Vector3(diameter, diameter, 1);
            towerRangeCircle.SetActive(true);
        }
        else
        {
            towerRangeCircle.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the focused enemy and moves the focus arrow back under the combat UI parent, hidden
    /// until it is used again.
    /// </summary>
    public void initEnemyFocusArrow()
    {
        focusEnemy = null;
        UIManager.Instance.enemyFocusArrow.transform.SetParent(UIManager.Instance.combatUiParent.transform);
        UIManager.Instance.enemyFocusArrow.SetActive(false);
    }
}
