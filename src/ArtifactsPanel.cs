/*
 * Runs the artifact upgrade screen, where the player spends resBps to raise any of ten artifact
 * levels. updatePanel works out every price from the current level and stores it in the artCost
 * fields. It also shows a row's cover once that level reaches its cap, and enables a button only
 * when resBps covers its price. clickedUpgradeButton charges the stored price, raises the level,
 * refreshes the resource display and this panel, and advances an artifact-upgrade mission if one
 * is active. Because the charge uses stored prices, updatePanel must run between any level change
 * and the next click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsPanel : MonoBehaviour
{
    public Text nextArtText;
    public Text level1, level2, level3, level4, level5, level6,
        level7, level8, level9, level10;
    public Text desc1, desc2, desc3, desc4, desc5, desc6,
        desc7, desc8, desc9, desc10;
    public Button button1, button2, button3, button4, button5, button6,
        button7, button8, button9, button10;
    public Text cost1, cost2, cost3, cost4, cost5, cost6,
        cost7, cost8, cost9, cost10;
    public GameObject cover1, cover2, cover3, cover4, cover5, cover6,
        cover7, cover8, cover9, cover10;

    /// <summary>
    /// Prices written by updatePanel and read back by clickedUpgradeButton.
    /// </summary>
    int artCost1, artCost2, artCost3, artCost4, artCost5, artCost6,
        artCost7, artCost8, artCost9, artCost10;

    void OnEnable()
    {
        updatePanel();
    }

    public void updatePanel()
    {
        int artLevel;
        // Read once, so every row is checked against the same balance.
        int currRes = GameManager.Instance.resBps;
        // artNextLvl grows as artifacts are granted elsewhere; once it passes wave 250, the text
        // treats every artifact as unlocked.
        if (GameManager.Instance.artNextLvl <= 250)
        {
            nextArtText.text = "Unlock next Artifact at " +
                "<color=yellow>wave " + GameManager.Instance.artNextLvl + "</color>.";
        }
        else
        {
            nextArtText.text = "You have unlocked every Artifact.";
        }
        artLevel = GameManager.Instance.artLvl1;
        // The price rises by 3 per level from 17, so level 0 costs 17 and level 5 costs 32. The
        // effect is 2% per level.
        artCost1 = 17 + 3 * artLevel;
        level1.text = "Lv. " + artLevel;
        desc1.text = "Increase all hero damage by " + 2 * artLevel + "%.";
        cost1.text = artCost1.ToString();
        // 9999 serves as the cap for the first four artifacts. Below the cap, the cover is hidden,
        // and disabling the Button component stops clicks while keeping the row visible. At the
        // cap, the cover is shown and the button's enabled state is left as it was.
        if (artLevel < 9999)
        {
            cover1.SetActive(false);
            if (currRes >= artCost1)
            {
                button1.enabled = true;
                cost1.color = UIManager.colorGreen;
            }
            else
            {
                button1.enabled = false;
                cost1.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover1.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl2;
        artCost2 = 17 + 3 * artLevel;
        level2.text = "Lv. " + artLevel;
        desc2.text = "Increase all melee hero damage by " + 6 * artLevel + "%.";
        cost2.text = artCost2.ToString();
        if (artLevel < 9999)
        {
            cover2.SetActive(false);
            if (currRes >= artCost2)
            {
                button2.enabled = true;
                cost2.color = UIManager.colorGreen;
            }
            else
            {
                button2.enabled = false;
                cost2.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover2.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl3;
        artCost3 = 17 + 3 * artLevel;
        level3.text = "Lv. " + artLevel;
        desc3.text = "Increase all range hero damage by " + 6 * artLevel + "%.";
        cost3.text = artCost3.ToString();
        if (artLevel < 9999)
        {
            cover3.SetActive(false);
            if (currRes >= artCost3)
            {
                button3.enabled = true;
                cost3.color = UIManager.colorGreen;
            }
            else
            {
                button3.enabled = false;
                cost3.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover3.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl4;
        artCost4 = 17 + 3 * artLevel;
        level4.text = "Lv. " + artLevel;
        desc4.text = "Increase all mage hero damage by " + 6 * artLevel + "%.";
        cost4.text = artCost4.ToString();
        if (artLevel < 9999)
        {
            cover4.SetActive(false);
            if (currRes >= artCost4)
            {
                button4.enabled = true;
                cost4.color = UIManager.colorGreen;
            }
            else
            {
                button4.enabled = false;
                cost4.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover4.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl5;
        artCost5 = 17 + 3 * artLevel;
        level5.text = "Lv. " + artLevel;
        desc5.text = "Reduce all enemy's base HP by " + 2 * artLevel + "%.";
        cost5.text = artCost5.ToString();
        // The caps for artifacts 5 to 8 and 10 each rise by one per auraLvl8 level. With auraLvl8
        // at 2, for example, artifact 5 caps at 22.
        if (artLevel < 20 + GameManager.Instance.auraLvl8)
        {
            cover5.SetActive(false);
            if (currRes >= artCost5)
            {
                button5.enabled = true;
                cost5.color = UIManager.colorGreen;
            }
            else
            {
                button5.enabled = false;
                cost5.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover5.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl6;
        // This one starts from 27 instead of 17, so level 0 costs 27.
        artCost6 = 27 + 3 * artLevel;
        level6.text = "Lv. " + artLevel;
        desc6.text = "Increase all hero crit chance by " + 1 * artLevel + "%.";
        cost6.text = artCost6.ToString();
        if (artLevel < 10 + GameManager.Instance.auraLvl8)
        {
            cover6.SetActive(false);
            if (currRes >= artCost6)
            {
                button6.enabled = true;
                cost6.color = UIManager.colorGreen;
            }
            else
            {
                button6.enabled = false;
                cost6.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover6.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl7;
        artCost7 = 17 + 3 * artLevel;
        level7.text = "Lv. " + artLevel;
        desc7.text = "Increase all hero crit damage by " + 5 * artLevel + "%.";
        cost7.text = artCost7.ToString();
        if (artLevel < 15 + GameManager.Instance.auraLvl8)
        {
            cover7.SetActive(false);
            if (currRes >= artCost7)
            {
                button7.enabled = true;
                cost7.color = UIManager.colorGreen;
            }
            else
            {
                button7.enabled = false;
                cost7.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover7.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl8;
        artCost8 = 17 + 3 * artLevel;
        level8.text = "Lv. " + artLevel;
        desc8.text = "Increase chance of enemy dropping 2x gold by " + 2 * artLevel + "%.";
        cost8.text = artCost8.ToString();
        if (artLevel < 25 + GameManager.Instance.auraLvl8)
        {
            cover8.SetActive(false);
            if (currRes >= artCost8)
            {
                button8.enabled = true;
                cost8.color = UIManager.colorGreen;
            }
            else
            {
                button8.enabled = false;
                cost8.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover8.SetActive(true);
        }
        artLevel = GameManager.Instance.artLvl9;
        // This is the dearest row, at 45 plus 5 per level, so level 3 costs 60. Its cap of 10 does
        // not depend on auraLvl8.
        artCost9 = 45 + 5 * artLevel;
        level9.text = "Lv. " + artLevel;
        desc9.text = "Increase chance of unlocking rarer heroes by " + artLevel + "%.";
        cost9.text = artCost9.ToString();
        if (artLevel < 10)
        {
            cover9.SetActive(false);
            if (currRes >= artCost9)
            {
                button9.enabled = true;
                cost9.color = UIManager.colorGreen;
            }
            else
            {
                button9.enabled = false;
                cost9.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover9.SetActive(true);
        }

        artLevel = GameManager.Instance.artLvl10;
        artCost10 = 27 + 3 * artLevel;
        level10.text = "Lv. " + artLevel;
        desc10.text = "Increase chance for a hero's skill to instantly refresh by " + artLevel + "%.";
        cost10.text = artCost10.ToString();
        if (artLevel < 10 + GameManager.Instance.auraLvl8)
        {
            cover10.SetActive(false);
            if (currRes >= artCost10)
            {
                button10.enabled = true;
                cost10.color = UIManager.colorGreen;
            }
            else
            {
                button10.enabled = false;
                cost10.color = UIManager.colorGreyDark;
            }
        }
        else
        {
            cover10.SetActive(true);
        }
    }

    /// <summary>
    /// Called by the row buttons with a number from 1 to 10. It does not check the balance itself
    /// and relies on updatePanel having disabled any row the player cannot afford. An unmatched
    /// number charges 0 and raises no level, but still counts toward missions.
    /// </summary>
    public void clickedUpgradeButton(int _artNum)
    {
        int artCost = 0;
        if (_artNum == 1)
        {
            // The stored price belongs to the level before this increment, so the player pays the
            // amount the row showed.
            artCost = artCost1;
            GameManager.Instance.artLvl1++;
        }
        else if (_artNum == 2)
        {
            artCost = artCost2;
            GameManager.Instance.artLvl2++;
        }
        else if (_artNum == 3)
        {
            artCost = artCost3;
            GameManager.Instance.artLvl3++;
        }
        else if (_artNum == 4)
        {
            artCost = artCost4;
            GameManager.Instance.artLvl4++;
        }
        else if (_artNum == 5)
        {
            artCost = artCost5;
            GameManager.Instance.artLvl5++;
            UIManager.Instance.updateWavePanel();
        }
        else if (_artNum == 6)
        {
            artCost = artCost6;
            GameManager.Instance.artLvl6++;
        }
        else if (_artNum == 7)
        {
            artCost = artCost7;
            GameManager.Instance.artLvl7++;
        }
        else if (_artNum == 8)
        {
            artCost = artCost8;
            GameManager.Instance.artLvl8++;
        }
        else if (_artNum == 9)
        {
            artCost = artCost9;
            GameManager.Instance.artLvl9++;
        }
        else if (_artNum == 10)
        {
            artCost = artCost10;
            GameManager.Instance.artLvl10++;
        }
        GameManager.Instance.resBps -= artCost;
        UIManager.Instance.updateResourcePanel();
        // Run again after the charge so every row's affordability and the upgraded row's new price
        // match the lower balance.
        updatePanel();

        // Mission type 7 counts artifact upgrades. Only the first of slots m7, m8 and m9 holding
        // that type advances, and then checkMissionCompletion evaluates progress.
        if (GameManager.Instance.m7Num == 7)
        {
            GameManager.Instance.m7CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m8Num == 7)
        {
            GameManager.Instance.m8CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
        else if (GameManager.Instance.m9Num == 7)
        {
            GameManager.Instance.m9CurrVal++;
            GameManager.Instance.checkMissionCompletion();
        }
    }
}
