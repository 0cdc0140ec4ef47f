/*
 * Runs a hero purchase: when the panel is enabled it clears the results table, plays a timed
 * sprite animation, then rolls numHeroes heroes and lists what each one gave. OnEnable resets the
 * layout and summary counters, then calls doLoadingPanel, which picks a sprite set and schedules
 * updateImage through Invoke. updateImage reschedules itself every 0.1 s until the sprites run
 * out, then calls doSummaryPanel. doSummaryPanel calls getNewTower once per hero; each call
 * charges the cost, draws a tower by weighted roll, applies the unlock or tier experience, updates
 * mission and collection counters, and adds result rows 80 units apart. buttonNum and numHeroes
 * must be set before the panel is enabled, because OnEnable starts the whole chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewTowersPanel : MonoBehaviour
{
  [Header("Passed In")]
  public int buttonNum; //Which button they pressed
  /// <summary>
  /// Number of getNewTower calls made in doSummaryPanel. With zero there are no rolls, but the
  /// sound, refresh, summary and save still run.
  /// </summary>
  public int numHeroes; //How many heroes are they getting?

  [Header("Loading Panel")]
  public GameObject loadingPanel;
  public Image loadingIcon; //Sprite image
  /// <summary>
  /// Grows by 0.05 on each uniform step per animation frame and is reset to 1 in OnEnable, so 10
  /// sprites end the animation at scale 1.5.
  /// </summary>
  public RectTransform loadingIconRT; //For scalinging
  /// <summary>
  /// Starts inactive at alpha 0 and fades to full alpha over 1.8 s, starting on the first
  /// updateImage call.
  /// </summary>
  public Image whiteBg;
  /// <summary>
  /// Points at one of the six lists below. It needs at least one sprite, because doLoadingPanel
  /// reads index 0 directly.
  /// </summary>
  public List<Sprite> useListSprites; //Which set of sprites are we using for the animation
  public List<Sprite> listSprites1; //Common
  public List<Sprite> listSprites2; //Uncommon
  public List<Sprite> listSprites3; //Rare
  public List<Sprite> listSprites4; //Ultra-Rare
  public List<Sprite> listSprites5; //Legendary
  public List<Sprite> listSprites6; //Mythic
  /// <summary>
  /// Index of the next sprite that updateImage shows; doLoadingPanel sets it back to 0 for each
  /// opening.
  /// </summary>
  private int onImageNum; //For animating

  [Header("Main Panel")]
  public Text summaryHeroesBoughtText;
  public Text summaryTierExpText;
  public Text summaryTierLevelsText;
  public Text summaryCollectionsText;
  /// <summary>
  /// Pool of hero rows, used strictly in order by index numCells, so row k uses entry k for up to
  /// 100 rows.
  /// </summary>
  public List<UnlockedCellNormal> listNormalCells;
  /// <summary>
  /// Tier and collection rows are not indexed. Each use takes the first inactive entry, and when
  /// every entry is active the row is skipped.
  /// </summary>
  public List<UnlockedCellTier> listTierCells;
  public List<UnlockedCellCollection> listCollCells;
  /// <summary>
  /// Starts at height 365 in OnEnable and grows by 80 per added row of any kind, as detailsPanel
  /// does from 45.
  /// </summary>
  public RectTransform tableContent;
  public RectTransform detailsPanel;
  /// <summary>
  /// Shown once 100 hero rows have been placed; later heroes still take effect but get no rows.
  /// </summary>
  public GameObject maxCellsText;
  /// <summary>
  /// Totals across all heroes of one opening, reset in OnEnable and written to the texts in
  /// doSummaryPanel.
  /// </summary>
  private int summaryHeroesBought;
  private int summaryTierExp;
  private int summaryTierLevels;
  private int summaryCollections;
  /// <summary>
  /// Anchored y of the next row: it starts at -35 and drops by 80 per row, so rows sit at -35,
  /// -115, -195 and so on.
  /// </summary>
  private float useYPos;
  /// <summary>
  /// Counts hero rows only; tier and collection rows do not advance it, so it also indexes
  /// listNormalCells.
  /// </summary>
  private int numCells;

  [Header("Unlock Panel")]
  public TowerUnlockMenu towerUnlockMenuScript;



  /// <summary>
  /// Resets the table and counters and then starts the animation. The reset must come first,
  /// because getNewTower places rows from useYPos and numCells. Deactivating every cell also marks
  /// the tier and collection pools free, since getNewTower finds free cells by activeSelf.
  /// </summary>
  private void OnEnable() //Called when panel is opened
  {
    // Hides the cells of a previous opening so only this opening's rows show.
    for (int i = 0; i < listNormalCells.Count; i++) //Disable everything.
    {
      listNormalCells[i].gameObject.SetActive(false);
    }
    for (int j = 0; j < listTierCells.Count; j++)
    {
      listTierCells[j].gameObject.SetActive(false);
    }
    for (int k = 0; k < listCollCells.Count; k++)
    {
      listCollCells[k].gameObject.SetActive(false);
    }
    // Base heights with no rows; each row added in getNewTower adds 80 to both.
    tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, 365f);
    detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, 45f);
    useYPos = -35;
    numCells = 0;
    maxCellsText.SetActive(false);
    summaryHeroesBought = 0;
    summaryTierExp = 0;
    summaryTierLevels = 0;
    summaryCollections = 0;
    // Without this reset, the 0.05 steps from the last opening would pile onto the icon's scale.
    loadingIconRT.localScale = new Vector3(1f, 1f, 1f); //Reset
    // Leaving it inactive with alpha 0 lets the first updateImage call detect the new opening and
    // fade it in from transparent.
    whiteBg.gameObject.SetActive(false);
    whiteBg.canvasRenderer.SetAlpha(0f);
    doLoadingPanel();
  }



  /// <summary>
  /// Chooses the sprite set from buttonNum, shows its first sprite, then waits one second before
  /// the frame loop starts.
  /// </summary>
  private void doLoadingPanel()
  {
    // Must restart at 0 or updateImage would continue from the previous opening's last index and
    // finish at once.
    onImageNum = 0;
    if (buttonNum == 1)
    {
      useListSprites = listSprites1;
    }
    else if (buttonNum == 2)
    {
      useListSprites = listSprites2;
    }
    else if (buttonNum == 3)
    {
      useListSprites = listSprites3;
    }
    else if (buttonNum == 4)
    {
      useListSprites = listSprites4;
    }
    else if (buttonNum == 5)
    {
      useListSprites = listSprites5;
    }
    else
    {
      useListSprites = listSprites6;
    }

    // Throws if the chosen list is empty, and the chain to doSummaryPanel then never starts.
    loadingIcon.sprite = useListSprites[0];
    loadingPanel.SetActive(true);
    // Invoke finds the method by its name string, so renaming updateImage silently stops the
    // animation and the rolls.
    Invoke("updateImage", 1f);
  }



  /// <summary>
  /// Shows one sprite per call, grows the icon and reschedules itself after 0.1 s; once every
  /// sprite has been shown, the next call runs doSummaryPanel. With 8 sprites, calls at 1.0 s to
  /// 1.7 s show sprites 0 to 7 (sprite 0 again first), the call at 1.8 s runs the summary, and the
  /// scale ends at 1.4.
  /// </summary>
  private void updateImage()
  {
    // whiteBg stays active until doSummaryPanel hides it, so the fade starts only on the first
    // call of each opening. The false argument makes the fade follow Time.timeScale.
    if (whiteBg.gameObject.activeSelf == false)
    {
      whiteBg.gameObject.SetActive(true);
      whiteBg.CrossFadeAlpha(1f, 1.8f, false);
    }


    // The index is checked before use, so onImageNum never reads past the list.
    if (onImageNum < useListSprites.Count) //Get Image until we display the final one
    {
      loadingIconRT.localScale = new Vector3(loadingIconRT.localScale.x + 0.05f, loadingIconRT.localScale.y + 0.05f, loadingIconRT.localScale.z + 0.05f); //Scale up
      loadingIcon.sprite = useListSprites[onImageNum]; //Display
      onImageNum += 1; //Increment
      Invoke("updateImage", 0.1f);
    }
    else
    {
      // The chain ends here: no further updateImage is scheduled.
      doSummaryPanel();
    }
  }



  /// <summary>
  /// Does all the rolls in one frame after the animation, then refreshes the other menus, writes
  /// the totals, hides the loading view and saves. Rolls come first so the refresh and the save
  /// both see the changed towers and resources.
  /// </summary>
  private void doSummaryPanel()
  {
    //Do the heroes
    for (int i = 0; i < numHeroes; i++)
    {
      // Uses the same buttonNum that chose the sprites, so each hero in one opening draws from the
      // same branch.
      getNewTower(buttonNum);
    }

    SoundManager.Instance.playReward();
    towerUnlockMenuScript.updatePanel(); //Update hero unlock menu
    UIManager.Instance.updateResourcePanel();

    summaryHeroesBoughtText.text = summaryHeroesBought.ToString("n0");
    summaryTierExpText.text = summaryTierExp.ToString("n0");
    summaryTierLevelsText.text = summaryTierLevels.ToString("n0");
    summaryCollectionsText.text = summaryCollections.ToString("n0");
    //Turn off loading panel
    loadingPanel.SetActive(false);
    whiteBg.gameObject.SetActive(false);
    // Saves once, after every hero of this opening has been applied.
    DataManager.Instance.saveData(true);
    // During tutorial step 2 the tutorial overlay opens over the results. Passing true to
    // SetParent keeps the two panels at their world positions when moved under the tutorial
    // parent.
    if (DataManager.Instance.onTutNum == 2)
    {
      UIManager.Instance.tutBg.SetActive(true);
      UIManager.Instance.tut25Panel.SetActive(true);
      UIManager.Instance.tut25SummaryPanel.SetParent(UIManager.Instance.tutParentForMovingThings.transform, true);
      UIManager.Instance.tut25DetailsPanel.SetParent(UIManager.Instance.tutParentForMovingThings.transform, true);
    }
  }



  /// <summary>
  /// Handles one hero: it draws a tower, charges the cost, unlocks it or adds tier experience,
  /// updates missions and the collection count, adds to the summary and lays out result rows. Each
  /// branch draws from three consecutive rarity lists: the lowest by default, the middle one on a
  /// mid roll and the highest on a low roll.
  /// </summary>
  private void getNewTower(int _buttonNum)
  {
    List<Tower> listTowers = new List<Tower>();
    Tower useTower = null;


    //1: Colors 1 - 5 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 1)
    {
      //Count the unlocked common, uncommon, and rare heroes
      int numUnlocked = 0;
      // numUnlocked counts unlocked towers across the three lists this branch can draw from. It
      // decides whether the loop below must keep rerolling until it draws a locked tower.
      for (int i = 0; i < TowerManager.Instance.commonTowers.Count; i++)
      {
        if (TowerManager.Instance.commonTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.uncommonTowers.Count; i++)
      {
        if (TowerManager.Instance.uncommonTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
      {
        if (TowerManager.Instance.rareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }



      // While fewer than 4 of these towers are unlocked, a draw of an already unlocked tower is
      // rerolled, so early purchases give new heroes. The loop ends only when a locked tower is
      // drawn.
      bool goodToGo = false;
      while (goodToGo == false)
      {
        // Weights out of 100. With no bonuses, rarest is 10 and the middle band is 30: rolls 0-9
        // give the rarest list, 10-39 the middle and 40-99 the lowest. With iap2xRarerHeroes they
        // are 20 and 60, so 0-19, 20-79 and 80-99. Each bonus adds points, and cardRarestHero2
        // counts twice; once the two reach 100, the lowest list is never drawn.
        int subNumRarest = 10;
        if (GameManager.Instance.iap2xRarerHeroes) //player owns Double Luck
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;


        int subNumRarer = 30;
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        // The integer Random.Range excludes its maximum, so subNum is 0 to 99 and the weights read
        // directly as percent.
        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //Rare 10%
        {
          listTowers = TowerManager.Instance.rareTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Uncommon 30%
        {
          listTowers = TowerManager.Instance.uncommonTowers;
        }
        else //60%
        {
          listTowers = TowerManager.Instance.commonTowers;
        }
        // The excluded maximum keeps randNum a valid index; the chosen list must not be empty.
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Thresholds differ by branch: 4 here, 3 for buttons 2 and 3, 2 for buttons 4 and 5, and 1
        // for button 6.
        if (numUnlocked >= 4)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }

      } //Still true

      // In tutorial step 2 the result is fixed to the first common tower after the loop, whatever
      // was rolled.
      if (DataManager.Instance.onTutNum == 2)
      {
        useTower = TowerManager.Instance.commonTowers[0];
      }

      //Start Costs
      GameManager.Instance.resBps -= 10;
    } //End of if num == 1 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-




    //2: Colors 2 - 5 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 2)
    {
      //Count the unlocked uncommon, rare, and ultra-rare heroes
      int numUnlocked = 0;
      // Same counting for the three lists of button 2: uncommon, rare and ultra-rare.
      for (int i = 0; i < TowerManager.Instance.uncommonTowers.Count; i++)
      {
        if (TowerManager.Instance.uncommonTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
      {
        if (TowerManager.Instance.rareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
      {
        if (TowerManager.Instance.ultrarareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }




      // Same weighting and reroll as button 1, shifted one rarity higher.
      bool goodToGo = false;
      while (goodToGo == false)
      {
        int subNumRarest = 10; //10%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;

        int subNumRarer = 30; //30%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //Ultra-Rare 10%
        {
          listTowers = TowerManager.Instance.ultrarareTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Rare 30%
        {
          listTowers = TowerManager.Instance.rareTowers;
        }
        else //60% = Uncommon
        {
          listTowers = TowerManager.Instance.uncommonTowers;
        }
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Lower threshold than button 1: with 3 or more unlocked, any draw is accepted.
        if (numUnlocked >= 3)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }

      } //Still true
      // Charged per hero, so a purchase of numHeroes costs 15 × numHeroes resBps.
      GameManager.Instance.resBps -= 15; //Costs
    } //End of if num == 2 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*




    //3: Colors 3 - 5 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 3)
    {
      //Count the unlocked rare, ultra-rare, and legendary heroes
      int numUnlocked = 0;
      // Counts the rare, ultra-rare and legendary lists for button 3.
      for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
      {
        if (TowerManager.Instance.rareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
      {
        if (TowerManager.Instance.ultrarareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
      {
        if (TowerManager.Instance.legendaryTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }



      bool goodToGo = false;
      while (goodToGo == false)
      {
        int subNumRarest = 10; //10%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;

        int subNumRarer = 30; //30%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //Legendary 10%
        {
          listTowers = TowerManager.Instance.legendaryTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Ultra-Rare 30%
        {
          listTowers = TowerManager.Instance.ultrarareTowers;
        }
        else //60% = Rare
        {
          listTowers = TowerManager.Instance.rareTowers;
        }
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Accepts any draw once 3 or more of these are unlocked.
        if (numUnlocked >= 3)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }
      } //Still true
      // Button 3 charges resGems rather than resBps, 35 per hero.
      GameManager.Instance.resGems -= 35; //Costs
    } //End of if num == 3 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*




    //4: Colors 4 - 6 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 4)
    {
      //Count the unlocked ultra-rare, lengendary, and mythic heroes
      int numUnlocked = 0;
      // Counts the ultra-rare, legendary and mythic lists for button 4.
      for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
      {
        if (TowerManager.Instance.ultrarareTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
      {
        if (TowerManager.Instance.legendaryTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
      {
        if (TowerManager.Instance.mythicTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }



      bool goodToGo = false;
      while (goodToGo == false)
      {
        int subNumRarest = 10; //10%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;

        int subNumRarer = 30; //30%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //Mythic 10%
        {
          listTowers = TowerManager.Instance.mythicTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Legendary 30%
        {
          listTowers = TowerManager.Instance.legendaryTowers;
        }
        else //60% = Ultra-Rare
        {
          listTowers = TowerManager.Instance.ultrarareTowers;
        }
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Accepts any draw once 2 or more of these are unlocked.
        if (numUnlocked >= 2)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }
      } //Still true
      // 60 resBps per hero.
      GameManager.Instance.resBps -= 60; //Costs
    } //End of if num == 4 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*




    //5: Colors 5 - 7 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 5)
    {
      //Count the unlocked lengendary, mythic, and celestial heroes
      int numUnlocked = 0;
      // Counts the legendary, mythic and celestial lists for button 5.
      for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
      {
        if (TowerManager.Instance.legendaryTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
      {
        if (TowerManager.Instance.mythicTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
      {
        if (TowerManager.Instance.celestialTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }



      bool goodToGo = false;
      while (goodToGo == false)
      {
        int subNumRarest = 10; //10%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;

        int subNumRarer = 30; //30%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //Celestial 10%
        {
          listTowers = TowerManager.Instance.celestialTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Mythic 30%
        {
          listTowers = TowerManager.Instance.mythicTowers;
        }
        else //60% = Legendary
        {
          listTowers = TowerManager.Instance.legendaryTowers;
        }
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Accepts any draw once 2 or more of these are unlocked.
        if (numUnlocked >= 2)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }
      } //Still true
      // 80 resGems per hero.
      GameManager.Instance.resGems -= 80; //Costs
    } //End of if num == 5 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*




    //6: Colors 6 - 8 --------------------------------------------------------------------------------------------------------------------------------------------
    if (_buttonNum == 6)
    {
      //Count the unlocked mythic, celestial, and god heroes
      int numUnlocked = 0;
      // Counts the mythic, celestial and god lists for button 6.
      for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
      {
        if (TowerManager.Instance.mythicTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
      {
        if (TowerManager.Instance.celestialTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }
      for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
      {
        if (TowerManager.Instance.godTowers[i].isUnlocked == true)
        {
          numUnlocked += 1;
        }
      }



      bool goodToGo = false;
      while (goodToGo == false)
      {
        int subNumRarest = 10; //10%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarest = 20;
        }
        subNumRarest += GameManager.Instance.auraLvl4;
        subNumRarest += GameManager.Instance.cardRarestHero1;
        subNumRarest += (GameManager.Instance.cardRarestHero2 * 2); //Double
        subNumRarest += (GameManager.Instance.cardRarestHero3 * 3);
        subNumRarest += (GameManager.Instance.cardRarestHero4 * 4);
        subNumRarest += (GameManager.Instance.cardRarestHero5 * 5);
        subNumRarest += GameManager.Instance.artLvl9;

        int subNumRarer = 30; //30%
        if (GameManager.Instance.iap2xRarerHeroes)
        {
          subNumRarer = 60;
        }
        subNumRarer += GameManager.Instance.artLvl9;

        int subNum = UnityEngine.Random.Range(0, 100);

        if (subNum < subNumRarest) //God 10%
        {
          listTowers = TowerManager.Instance.godTowers;
        }
        else if (subNum < (subNumRarest + subNumRarer)) //Celestial 30%
        {
          listTowers = TowerManager.Instance.celestialTowers;
        }
        else //60% = Mythic
        {
          listTowers = TowerManager.Instance.mythicTowers;
        }
        int randNum = UnityEngine.Random.Range(0, listTowers.Count);
        useTower = listTowers[randNum];


        // Rerolls only while none of these three lists has an unlocked tower.
        if (numUnlocked >= 1)
        { //Enough unlocked already, any hero will do
          goodToGo = true;
        }
        else //Check to see if it is still locked
        {
          if (useTower.isUnlocked)
          { //Already unlocked = BAD
            goodToGo = false;
          }
          else
          { //We found a locked tower.  Procceed with the rest of the code
            goodToGo = true;
          }
        }

      } //Still true
      // Button 6 charges both currencies: 100 resGems and 125 resBps per hero.
      GameManager.Instance.resGems -= 100;
      GameManager.Instance.resBps -= 125; //Costs
    } //End of if num == 6 *-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*

    //Rarity of 1 is Col-1, and so on
    if (useTower.subClass.rarity >= 2) //7: Get #2 (Uncommon) (or better) Hero (Common heroes don't count)
    {
      // Only the first of slots m1 to m3 whose number is 6 advances, by one per qualifying hero.
      // The check runs on the drawn rarity, before unlock or experience is applied.
      if (GameManager.Instance.m1Num == 6)
      {
        GameManager.Instance.m1CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m2Num == 6)
      {
        GameManager.Instance.m2CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m3Num == 6)
      {
        GameManager.Instance.m3CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
    }

    if (useTower.subClass.rarity >= 5) //10: Get #5 (Legendary) (or better) Hero (Common heroes don't count)
    {
      // Same pattern for mission number 4 in slots m4 to m6, for rarity 5 and up.
      if (GameManager.Instance.m4Num == 4)
      {
        GameManager.Instance.m4CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m5Num == 4)
      {
        GameManager.Instance.m5CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m6Num == 4)
      {
        GameManager.Instance.m6CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
    }

    if (useTower.subClass.rarity >= 7) //13: Get #7 (Celestial) (or better) Hero (Common heroes don't count)
    {
      // Same pattern for mission number 6 in slots m7 to m9, for rarity 7 and up; a rarity 7 hero
      // can therefore advance all three groups.
      if (GameManager.Instance.m7Num == 6)
      {
        GameManager.Instance.m7CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m8Num == 6)
      {
        GameManager.Instance.m8CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
      else if (GameManager.Instance.m9Num == 6)
      {
        GameManager.Instance.m9CurrVal += 1;
        GameManager.Instance.checkMissionCompletion();
      }
    }



    //We gotta do stuff with this hero now-----------------------------------------------------------------------------------------
    bool leveledUp = false;
    bool isNew = false;
    bool isCollection = false;
    // Tier experience per duplicate draw. For example, with auraLvl10 at 2 and cardTierExp1 at 1
    // it is 5 + 2 + 1 = 8. It is computed for new heroes too but applied only to towers that were
    // already unlocked.
    int expAmt = 5; //Base 5
    expAmt += GameManager.Instance.auraLvl10;
    expAmt += GameManager.Instance.cardTierExp1;
    expAmt += GameManager.Instance.cardTierExp2;
    expAmt += GameManager.Instance.cardTierExp3;
    expAmt += GameManager.Instance.cardTierExp4;
    expAmt += GameManager.Instance.cardTierExp5;

    if (useTower.isUnlocked)
    {
      // currTierAmt is a running total that is never reset; nextTierAmt is the total that reaches
      // the next tier.
      useTower.currTierAmt += expAmt;
      // At most one tier is gained per draw even when the experience covers more; the surplus
      // counts toward the next draw's check.
      if (useTower.currTierAmt >= useTower.nextTierAmt)
      {
        leveledUp = true;
        useTower.tierLevel += 1;
        useTower.lastTierAmt = useTower.nextTierAmt;
        // Example: at tier 1 with nextTierAmt 10 and currTierAmt 8, adding 5 gives 13 ≥ 10, so
        // tier 2 follows with lastTierAmt 10 and nextTierAmt 10 + 5 × 2 = 20.
        useTower.nextTierAmt += (5 * useTower.tierLevel);

        // Only the first of slots m7 to m9 holding mission number 4 counts the tier reached.
        // Completion is checked by the checkMissionCompletion call after the summary.
        if (useTower.tierLevel >= 4 && GameManager.Instance.m7Num == 4) //16: Reach #4 Tier (or higher) on a Hero
        {
          GameManager.Instance.m7CurrVal += 1;
        }
        else if (useTower.tierLevel >= 4 && GameManager.Instance.m8Num == 4) //16: Reach #4 Tier (or higher) on a Hero
        {
          GameManager.Instance.m8CurrVal += 1;
        }
        else if (useTower.tierLevel >= 4 && GameManager.Instance.m9Num == 4) //16: Reach #4 Tier (or higher) on a Hero
        {
          GameManager.Instance.m9CurrVal += 1;
        }
        GameManager.Instance.statHeroTiers += 1;
      }
    }
    else
    {
      // A new unlock starts at tier 1 and gets no experience from this draw.
      isNew = true;
      useTower.isUnlocked = true;
      useTower.tierLevel = 1; //Start at 1
      GameManager.Instance.statHeroesUnlocked += 1;
    }



    //Check for collection
    if (isNew || leveledUp)
    { //Check for a hero that just got unlocked or someone who leveled up and get LOWEST tier level
      // A collection step counts when the tower's new tier equals the lowest tier in its rarity
      // list, meaning no tower of that rarity sits below it. The scan includes this tower's
      // updated tier and the tierLevel of locked towers in the list. Example: commons at tiers 2,
      // 2 and 1; the tier-1 one levels to 2, the minimum becomes 2 and heroColl1 rises. If another
      // common were still at 1, the minimum 1 would not match.
      int lowestTierLevel = 999;

      if (useTower.subClass.rarity == 1)
      {
        for (int i = 0; i < TowerManager.Instance.commonTowers.Count; i++)
        {
          if (TowerManager.Instance.commonTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.commonTowers[i].tierLevel;
          }
        }

        // heroColl1 to heroColl8 each count collection steps reached for one rarity, 1 to 8.
        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl1 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 2)
      {
        for (int i = 0; i < TowerManager.Instance.uncommonTowers.Count; i++)
        {
          if (TowerManager.Instance.uncommonTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.uncommonTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl2 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 3)
      {
        for (int i = 0; i < TowerManager.Instance.rareTowers.Count; i++)
        {
          if (TowerManager.Instance.rareTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.rareTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl3 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 4)
      {
        for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
        {
          if (TowerManager.Instance.ultrarareTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.ultrarareTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl4 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 5)
      {
        for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
        {
          if (TowerManager.Instance.legendaryTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.legendaryTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl5 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 6)
      {
        for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
        {
          if (TowerManager.Instance.mythicTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.mythicTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl6 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 7)
      {
        for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
        {
          if (TowerManager.Instance.celestialTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.celestialTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl7 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
      else if (useTower.subClass.rarity == 8)
      {
        for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
        {
          if (TowerManager.Instance.godTowers[i].tierLevel < lowestTierLevel)
          {
            lowestTierLevel = TowerManager.Instance.godTowers[i].tierLevel;
          }
        }

        if (lowestTierLevel == useTower.tierLevel)
        { //Means we hit a new collection, now we need to see if the boost has been unlocked
          GameManager.Instance.heroColl8 += 1;
          GameManager.Instance.statHeroCollections += 1;
          isCollection = true;
        }
      }
    }



    //Add to summary
    summaryHeroesBought += 1;
    // Tier experience is summed only for duplicates, matching what was actually added to
    // currTierAmt.
    if (isNew == false)
    {
      summaryTierExp += expAmt;
    }
    if (leveledUp == true)
    {
      summaryTierLevels += 1;
    }
    if (isCollection == true)
    {
      summaryCollections += 1;
    }

    // Called after every hero, so the tier-level mission counts set above are checked too.
    GameManager.Instance.checkMissionCompletion();


    //Do UI
    if (numCells >= 100)
    {
      // Returning here skips all rows for this hero, tier and collection rows included, while its
      // rolls, costs and counters have already been applied; numCells stays at 100.
      maxCellsText.SetActive(true);
      return;
    }
    // numCells is below 100 here, and listNormalCells must hold an entry at that index.
    UnlockedCellNormal thisCell = listNormalCells[numCells];
    thisCell.thisTower = useTower;
    thisCell.icon.sprite = useTower.subClass.towerIcon;
    thisCell.name.text = useTower.subClass.towerName;
    // Rarity 1 to 8 maps to a label and a colour from UIManager; rarity 8 uses colorBlack.
    if (useTower.subClass.rarity == 1)
    {
      thisCell.rarity.text = "(Common)";
      thisCell.rarity.color = UIManager.colorCommon;
    }
    else if (useTower.subClass.rarity == 2)
    {
      thisCell.rarity.text = "(Uncommon)";
      thisCell.rarity.color = UIManager.colorUncommon;
    }
    else if (useTower.subClass.rarity == 3)
    {
      thisCell.rarity.text = "(Rare)";
      thisCell.rarity.color = UIManager.colorRare;
    }
    else if (useTower.subClass.rarity == 4)
    {
      thisCell.rarity.text = "(Ultra-Rare)";
      thisCell.rarity.color = UIManager.colorUltra;
    }
    else if (useTower.subClass.rarity == 5)
    {
      thisCell.rarity.text = "(Legendary)";
      thisCell.rarity.color = UIManager.colorLegendary;
    }
    else if (useTower.subClass.rarity == 6)
    {
      thisCell.rarity.text = "(Mythic)";
      thisCell.rarity.color = UIManager.colorMythic;
    }
    else if (useTower.subClass.rarity == 7)
    {
      thisCell.rarity.text = "(Celestial)";
      thisCell.rarity.color = UIManager.colorCelestial;
    }
    else if (useTower.subClass.rarity == 8)
    {
      thisCell.rarity.text = "(God)";
      thisCell.rarity.color = UIManager.colorBlack;
    }

    // New heroes show the new-hero part; duplicates show the experience part with text such as "+8
    // Tier EXP".
    if (isNew)
    {
      thisCell.newTowerStuff.SetActive(true);
      thisCell.tierExpStuff.SetActive(false);
    }
    else
    {
      thisCell.newTowerStuff.SetActive(false);
      thisCell.tierExpStuff.SetActive(true);
      thisCell.tierExpText.text = "+" + expAmt + " Tier EXP";
    }
    // Each row takes the current useYPos, and both content heights grow by one 80-unit row so the
    // scroll area fits it.
    thisCell.rectTransform.anchoredPosition = new Vector2(0f, useYPos);
    thisCell.gameObject.SetActive(true);
    tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + 80f);
    detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + 80f);
    useYPos -= 80f;


    // The tier row goes right below the hero row that caused it, using the updated useYPos.
    if (leveledUp == true)
    { //Do Tier cell
      UnlockedCellTier levelUpCell = null;
      // Takes the first inactive cell; once the pool is used up, further tier rows are silently
      // left out and the layout does not grow.
      for (int i = 0; i < listTierCells.Count; i++)
      {
        if (listTierCells[i].gameObject.activeSelf == false)
        { //Not in use
          levelUpCell = listTierCells[i];
          break;
        }
      }
      if (levelUpCell != null)
      {
        // Uses rich text so the tier part shows in blue.
        levelUpCell.mainText.text = useTower.subClass.towerName + " reached <color=blue>Tier Level " + useTower.tierLevel + "</color>!";
        levelUpCell.rectTransform.anchoredPosition = new Vector2(0f, useYPos);
        levelUpCell.gameObject.SetActive(true);
        tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + 80f);
        detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + 80f);
        useYPos -= 80f;
      }
    }

    if (isCollection == true)
    { //Do collection cell
      // Same first-free pool search as the tier rows; a collection row is placed below the tier
      // row when both occur.
      UnlockedCellCollection newCollCell = null;
      for (int i = 0; i < listCollCells.Count; i++)
      {
        if (listCollCells[i].gameObject.activeSelf == false)
        { //Not in use
          newCollCell = listCollCells[i];
          break;
        }
      }
      if (newCollCell != null)
      {
        // The bonus text rises by 5 per rarity level for 1 to 7 (+5 to +35) and is +75 for rarity
        // 8. It is display text only here.
        string _rarity = string.Empty;
        string useText = string.Empty;
        if (useTower.subClass.rarity == 1)
        {
          _rarity = "Common";
          useText = "+5 Dmg";
        }
        else if (useTower.subClass.rarity == 2)
        {
          _rarity = "Uncommon";
          useText = "+10 Dmg";
        }
        else if (useTower.subClass.rarity == 3)
        {
          _rarity = "Rare";
          useText = "+15 Dmg";
        }
        else if (useTower.subClass.rarity == 4)
        {
          _rarity = "Ultra-Rare";
          useText = "+20 Dmg";
        }
        else if (useTower.subClass.rarity == 5)
        {
          _rarity = "Legendary";
          useText = "+25 Dmg";
        }
        else if (useTower.subClass.rarity == 6)
        {
          _rarity = "Mythic";
          useText = "+30 Dmg";
        }
        else if (useTower.subClass.rarity == 7)
        {
          _rarity = "Celestial";
          useText = "+35 Dmg";
        }
        else if (useTower.subClass.rarity == 8)
        {
          _rarity = "God";
          useText = "+75 Dmg";
        }

        newCollCell.mainText.text = "Completed a <color=blue>" + _rarity + " collection</color>!";
        newCollCell.dmgText.text = useText;
        newCollCell.rectTransform.anchoredPosition = new Vector2(0f, useYPos);
        newCollCell.gameObject.SetActive(true);
        tableContent.sizeDelta = new Vector2(tableContent.sizeDelta.x, tableContent.sizeDelta.y + 80f);
        detailsPanel.sizeDelta = new Vector2(detailsPanel.sizeDelta.x, detailsPanel.sizeDelta.y + 80f);
        useYPos -= 80f;
      }
    }

    // Incremented only after the hero row is placed, so the early return at 100 leaves the count
    // at 100.
    numCells += 1;
  }






} //End of script
