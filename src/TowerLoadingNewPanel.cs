/*
 * Plays a short flip-book animation and then reveals a newly obtained tower. It shows either a
 * "new tower" panel or, for a duplicate, the exp gained toward the next tier. The caller sets
 * `thisTower`, `useListNum`, `alreadyUnlocked` and `gotTier` before activating the object, because
 * `OnEnable` and the reveal read them. `OnEnable` picks a sprite list and schedules `updateImage`,
 * which re-invokes itself every 0.1 s until the list is used up and then builds the result panel.
 * `Update` counts time while the panel is open, and `clickedContinue` uses it to hold back clicks
 * until `timeToContinue` has passed. After that it hands the tower to `TowerInfoMenu` and closes
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerLoadingNewPanel : MonoBehaviour
{
    [Header("Auto Passed In")]
    public Tower thisTower;
    /// <summary>
    /// Picks which sprite list the animation uses: 1–5 select `listSprites1`–`listSprites5`, and
    /// any other value falls back to `listSprites6`.
    /// </summary>
    public int useListNum;
    public bool alreadyUnlocked;
    public bool gotTier;

    [Header("Loading Panel Stuff")]
    public GameObject loadingPanel;
    public Image loadingIcon;

    public GameObject donePanel;
    public Image towerIcon;
    public Text towerName;
    public GameObject towerRarity1;
    public GameObject towerRarity2;
    public GameObject towerRarity3;
    public GameObject towerRarity4;
    public GameObject towerRarity5;
    public GameObject towerRarity6;
    public GameObject towerRarity7;
    public GameObject towerRarity8;
    public GameObject newTowerPanel;
    public GameObject repeatTowerPanel;

    public GameObject gotExpPanel;
    public GameObject gotTierPanel;
    public Text tierText;
    public Text expText;
    public Text equipNextAmt;
    public Slider equipSlider;

    [Header("Sprites")]
    public List<Sprite> useListSprites;
    public List<Sprite> listSprites1;
    public List<Sprite> listSprites2;
    public List<Sprite> listSprites3;
    public List<Sprite> listSprites4;
    public List<Sprite> listSprites5;
    public List<Sprite> listSprites6;

    /// <summary>
    /// Index of the next sprite to show. It is reset on enable, and `clickedContinue` pushes it to
    /// the list's end to skip the animation.
    /// </summary>
    int onImageNum;
    float timeCounter;
    float timeToContinue;

    /// <summary>
    /// Set once the result panel is built, so `updateImage` cannot build it twice when a skip and a
    /// pending `Invoke` both reach the end of the list.
    /// </summary>
    public bool doneImages;

    void OnEnable()
    {
        // Everything is reset on enable because the same panel object is reused for each pull, and
        // the previous pull's rarity badge and sub-panels would otherwise stay visible.
        timeCounter = 0;
        onImageNum = 0;
        doneImages = false;

        loadingPanel.SetActive(true);
        donePanel.SetActive(false);
        towerRarity1.SetActive(false);
        towerRarity2.SetActive(false);
        towerRarity3.SetActive(false);
        towerRarity4.SetActive(false);
        towerRarity5.SetActive(false);
        towerRarity6.SetActive(false);
        towerRarity7.SetActive(false);
        towerRarity8.SetActive(false);
        newTowerPanel.SetActive(false);
        repeatTowerPanel.SetActive(false);
        gotExpPanel.SetActive(false);
        gotTierPanel.SetActive(false);

        // List to use
        if (useListNum == 1)
        {
            useListSprites = listSprites1;
        }
        else if (useListNum == 2)
        {
            useListSprites = listSprites2;
        }
        else if (useListNum == 3)
        {
            useListSprites = listSprites3;
        }
        else if (useListNum == 4)
        {
            useListSprites = listSprites4;
        }
        else if (useListNum == 5)
        {
            useListSprites = listSprites5;
        }
        else
        {
            useListSprites = listSprites6;
        }

        // The chosen list must hold at least one sprite, because index 0 is shown right away.
        loadingIcon.sprite = useListSprites[0];
        // Clicks are ignored until this many seconds have passed. With 10 sprites that is 2 + 1 =
        // 3 s, which covers the 1 s start delay plus 10 frames of 0.1 s, leaving about 1 s after
        // the reveal.
        timeToContinue = 2f + (useListSprites.Count * 0.1f);
        Invoke("updateImage", 1f);
    }

    void updateImage()
    {
        // Each call shows one sprite and schedules the next one 0.1 s later. The first call shows
        // index 0 again, so a list of n sprites takes n calls before the reveal branch runs.
        if (onImageNum < useListSprites.Count)
        {
            loadingIcon.sprite = useListSprites[onImageNum];
            onImageNum++;
            Invoke("updateImage", 0.1f);
        }
        else
        {
            // Reached again when a pending `Invoke` fires after a skip has already revealed the
            // result. Returning here keeps the sound and panels from being triggered a second
            // time.
            if (doneImages == true)
            {
                return;
            }

            doneImages = true;
            loadingPanel.SetActive(false);
            donePanel.SetActive(true);

            SoundManager.Instance.playSpawn();

            towerIcon.sprite = thisTower.subClass.towerIcon;
            towerName.text = thisTower.subClass.towerName;

            if (thisTower.subClass.rarity == 1)
            {
                towerRarity1.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 2)
            {
                towerRarity2.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 3)
            {
                towerRarity3.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 4)
            {
                towerRarity4.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 5)
            {
                towerRarity5.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 6)
            {
                towerRarity6.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 7)
            {
                towerRarity7.SetActive(true);
            }
            else if (thisTower.subClass.rarity == 8)
            {
                towerRarity8.SetActive(true);
            }

            // A duplicate tower shows the tier exp it earned: a base of 5 plus the aura bonus and
            // five card bonuses. For example, an aura bonus of 1 and card bonuses 2, 0, 0, 0, 0
            // show "+8 exp". The value is only displayed here; it is not added to the tower.
            if (alreadyUnlocked == true)
            {
                int tempEXP = 5;
                tempEXP += GameManager.Instance.auraLvl10; // aura lvl10
                tempEXP += GameManager.Instance.cardTierExp1;
                tempEXP += GameManager.Instance.cardTierExp2;
                tempEXP += GameManager.Instance.cardTierExp3;
                tempEXP += GameManager.Instance.cardTierExp4;
                tempEXP += GameManager.Instance.cardTierExp5;
                tierText.text = "Tier " + thisTower.tierLevel;
                expText.text = "+" + tempEXP + " exp";

                repeatTowerPanel.SetActive(true);

                // If the pull reached a new tier, only the tier panel is shown. Otherwise the exp
                // panel shows progress within the current tier, worked out the same way as in
                // `TowerInfoMenu`.
                if (gotTier == true)
                {
                    gotTierPanel.SetActive(true);
                }
                else
                {
                    gotExpPanel.SetActive(true);
                    equipNextAmt.text = (thisTower.currTierAmt - thisTower.lastTierAmt) + " / " + (thisTower.nextTierAmt - thisTower.lastTierAmt) + " exp";
                    equipSlider.value = (float)(thisTower.currTierAmt - thisTower.lastTierAmt) / (float)(thisTower.nextTierAmt - thisTower.lastTierAmt);
                }
            }
            else
            {
                newTowerPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clicks that come too early do not continue. In tutorial stage 99 or later they skip the
    /// animation instead. The skip jumps to the last sprite, runs the reveal at once and sets the
    /// timer to 5 s, so the next click can proceed once the timer passes `timeToContinue`.
    /// </summary>
    public void clickedContinue()
    {
        if (timeCounter < timeToContinue)
        {
            if (DataManager.Instance.onTutNum >= 99)
            {
                onImageNum = useListSprites.Count;
                timeCounter = 5;
                updateImage();
            }
            return;
        }

        timeCounter = 0;
        // The info menu reads `thisTower` in its own `OnEnable`, so the tower must be assigned
        // before the menu is activated.
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // `Update` only runs while the panel is active, so the count covers only the time this
        // pull has been on screen.
        timeCounter += Time.deltaTime;
    }
}
