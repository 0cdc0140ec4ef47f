/*
 * Each time the panel is enabled it fills eight rows, one per GameManager heroColl1 to heroColl8
 * value, showing that level and a damage bonus that scales with it. The same rows also show
 * progress for eight TowerManager tower lists, from common to god. Every list goes through the
 * same two passes: find the lowest tierLevel, then count the towers above it. That count is shown
 * as a number out of 6 and as a slider fraction. Nothing refreshes while the panel stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewHeroesPanel : MonoBehaviour
{
    /// <summary>
    /// Each row's level label, written as "Level n" from the matching heroColl value.
    /// </summary>
    public Text levelText1;
    public Text levelText2;
    public Text levelText3;
    public Text levelText4;
    public Text levelText5;
    public Text levelText6;
    public Text levelText7;
    public Text levelText8;

    /// <summary>
    /// Damage bonus labels. The multiplier per level is 5, 10, 15 and so on up to 35, then 75 for
    /// the eighth row.
    /// </summary>
    public Text dmgText1;
    public Text dmgText2;
    public Text dmgText3;
    public Text dmgText4;
    public Text dmgText5;
    public Text dmgText6;
    public Text dmgText7;
    public Text dmgText8;

    /// <summary>
    /// Progress labels for the eight tower lists, each read as a count out of 6.
    /// </summary>
    public Text progressText1;
    public Text progressText2;
    public Text progressText3;
    public Text progressText4;
    public Text progressText5;
    public Text progressText6;
    public Text progressText7;
    public Text progressText8;

    /// <summary>
    /// Each slider is set to the progress count divided by 6, so a count of 3 gives 0.5.
    /// </summary>
    public Slider slider1,slider2,slider3,slider4,slider5,slider6,slider7,slider8;
    /// <summary>
    /// Refreshing on enable means changes made while the panel was hidden appear when it is
    /// reopened.
    /// </summary>
    void OnEnable(){
        updatePanel();
    }   

    void updatePanel(){
        int tLevel;
        int towersNum;

        levelText1.text = "Level " + GameManager.Instance.heroColl1.ToString();
        levelText2.text = "Level " + GameManager.Instance.heroColl2.ToString();
        levelText3.text = "Level " + GameManager.Instance.heroColl3.ToString();
        levelText4.text = "Level " + GameManager.Instance.heroColl4.ToString();
        levelText5.text = "Level " + GameManager.Instance.heroColl5.ToString();
        levelText6.text = "Level " + GameManager.Instance.heroColl6.ToString();
        levelText7.text = "Level " + GameManager.Instance.heroColl7.ToString();
        levelText8.text = "Level " + GameManager.Instance.heroColl8.ToString();

        // The bonus is multiplier times level; heroColl3 at 4 gives 15 * 4, so "+60% Dmg".
        dmgText1.text = "+" + (5 * GameManager.Instance.heroColl1).ToString() + "% Dmg";
        dmgText2.text = "+" + (10 * GameManager.Instance.heroColl2).ToString() + "% Dmg";
        dmgText3.text = "+" + (15 * GameManager.Instance.heroColl3).ToString() + "% Dmg";
        dmgText4.text = "+" + (20 * GameManager.Instance.heroColl4).ToString() + "% Dmg";
        dmgText5.text = "+" + (25 * GameManager.Instance.heroColl5).ToString() + "% Dmg";
        dmgText6.text = "+" + (30 * GameManager.Instance.heroColl6).ToString() + "% Dmg";
        dmgText7.text = "+" + (35 * GameManager.Instance.heroColl7).ToString() + "% Dmg";
        // The eighth row uses 75 rather than continuing the step of 5, so level 2 reads "+150%
        // Dmg".
        dmgText8.text = "+" + (75 * GameManager.Instance.heroColl8).ToString() + "% Dmg";
        // Common
        tLevel = 999;
        // First pass finds the lowest tierLevel among the common towers. Because it starts at 999,
        // an empty list leaves 999.
        for(int i =0; i < TowerManager.Instance.commonTowers.Count; i++){
            if(TowerManager.Instance.commonTowers[i].tierLevel < tLevel){
                tLevel = TowerManager.Instance.commonTowers[i].tierLevel;
            }
        }

        towersNum = 0;
        // Second pass counts towers strictly above that lowest tier. Tiers 1,1,2,3,1,2 give a
        // minimum of 1 and a count of 3.
        for(int i =0; i < TowerManager.Instance.commonTowers.Count; i++){
            if(TowerManager.Instance.commonTowers[i].tierLevel > tLevel){
                towersNum++;
            }
        }
        // A lowest tier of 0 reads as an unlocked count. Otherwise the label names the next tier;
        // with the tiers above it reads "3 / 6 at Tier 2".
        if(tLevel == 0){
            progressText1.text = towersNum.ToString() + " / 6 Unlocked";
        }else{
            progressText1.text = towersNum.ToString() + " / 6 at Tier " + (tLevel+1);
        }
        
        // The float cast avoids integer division, and the denominator stays 6 whatever the list
        // length. An empty list shows "0 / 6 at Tier 1000" and a slider value of 0.
        slider1.value = (float)towersNum / 6;

        // Uncommon
        int tLevel2 = 999;
        // Uncommon towers repeat the same minimum pass, using their own variables.
        for(int i =0; i < TowerManager.Instance.uncommonTowers.Count; i++){
            if(TowerManager.Instance.uncommonTowers[i].tierLevel < tLevel2){
                tLevel2 = TowerManager.Instance.uncommonTowers[i].tierLevel;
            }
        }
        
        int towersNum2 = 0;
        // If every uncommon tower shares one tier, none is strictly above it, so the count is 0.
        // All at tier 2 reads "0 / 6 at Tier 3".
        for(int i =0; i < TowerManager.Instance.uncommonTowers.Count; i++){
            if(TowerManager.Instance.uncommonTowers[i].tierLevel > tLevel2){
                towersNum2++;
            }
        }
        if(tLevel2 == 0){
            progressText2.text = towersNum2.ToString() + " / 6 Unlocked";
        }else{
            progressText2.text = towersNum2.ToString() + " / 6 at Tier " + (tLevel2+1);
        }
        
        slider2.value = (float)towersNum2 / 6;
        // Rare
        int tLevel3 = 999;
        // Rare towers follow the same minimum-then-count logic.
        for(int i =0; i < TowerManager.Instance.rareTowers.Count; i++){
            if(TowerManager.Instance.rareTowers[i].tierLevel < tLevel3){
                tLevel3 = TowerManager.Instance.rareTowers[i].tierLevel;
            }
        }

        int towersNum3 = 0;
        for(int i =0; i < TowerManager.Instance.rareTowers.Count; i++){
            if(TowerManager.Instance.rareTowers[i].tierLevel > tLevel3){
                towersNum3++;
            }
        }
        // If three rare towers are at tier 0 and the rest are higher, the label reads "3 / 6
        // Unlocked".
        if(tLevel3 == 0){
            progressText3.text = towersNum3.ToString() + " / 6 Unlocked";
        }else{
            progressText3.text = towersNum3.ToString() + " / 6 at Tier " + (tLevel3+1);
        }
        slider3.value = (float)towersNum3 / 6;

        // Ultrarare
        int tLevel4 = 999;
        // Ultrarare towers use the same two passes.
        for(int i =0; i < TowerManager.Instance.ultrarareTowers.Count; i++){
            if(TowerManager.Instance.ultrarareTowers[i].tierLevel < tLevel4){
                tLevel4 = TowerManager.Instance.ultrarareTowers[i].tierLevel;
            }
        }
        int towersNum4 = 0;
        for(int i =0; i < TowerManager.Instance.ultrarareTowers.Count; i++){
            if(TowerManager.Instance.ultrarareTowers[i].tierLevel > tLevel4){
                towersNum4++;
            }
        }
        if(tLevel4 == 0){
            progressText4.text = towersNum4.ToString() + " / 6 Unlocked";
        }else{
            progressText4.text = towersNum4.ToString() + " / 6 at Tier " + (tLevel4+1);
        }
        slider4.value = (float)towersNum4 / 6;

        // Legendary
        int tLevel5 = 999;
        // Legendary towers use the same two passes.
        for(int i =0; i < TowerManager.Instance.legendaryTowers.Count; i++){
            if(TowerManager.Instance.legendaryTowers[i].tierLevel < tLevel5){
                tLevel5 = TowerManager.Instance.legendaryTowers[i].tierLevel;
            }
        }
        int towersNum5 = 0;
        for(int i =0; i < TowerManager.Instance.legendaryTowers.Count; i++){
            if(TowerManager.Instance.legendaryTowers[i].tierLevel > tLevel5){
                towersNum5++;
            }
        }
        // The "Unlocked" wording depends only on the minimum being 0, not on how many towers are
        // counted.
        if(tLevel5 == 0){
            progressText5.text = towersNum5.ToString() + " / 6 Unlocked";
        }else{
            progressText5.text = towersNum5.ToString() + " / 6 at Tier " + (tLevel5+1);
        }
        slider5.value = (float)towersNum5 / 6;
        // Mythic
        int tLevel6 = 999;
        // Mythic towers use the same two passes.
        for(int i =0; i < TowerManager.Instance.mythicTowers.Count; i++){
            if(TowerManager.Instance.mythicTowers[i].tierLevel < tLevel6){
                tLevel6 = TowerManager.Instance.mythicTowers[i].tierLevel;
            }
        }

        int towersNum6 = 0;
        for(int i =0; i < TowerManager.Instance.mythicTowers.Count; i++){
            if(TowerManager.Instance.mythicTowers[i].tierLevel > tLevel6){
                towersNum6++;
            }
        }
        if(tLevel6 == 0){
            progressText6.text = towersNum6.ToString() + " / 6 Unlocked";
        }else{
            progressText6.text = towersNum6.ToString() + " / 6 at Tier " + (tLevel6+1);
        }
        slider6.value = (float)towersNum6 / 6;
        // Celestial
        int tLevel7 = 999;
        // Celestial towers use the same two passes.
        for(int i =0; i < TowerManager.Instance.celestialTowers.Count; i++){
            if(TowerManager.Instance.celestialTowers[i].tierLevel < tLevel7){
                tLevel7 = TowerManager.Instance.celestialTowers[i].tierLevel;
            }
        }
        int towersNum7 = 0;
        for(int i =0; i < TowerManager.Instance.celestialTowers.Count; i++){
            if(TowerManager.Instance.celestialTowers[i].tierLevel > tLevel7){
                towersNum7++;
            }
        }
        if(tLevel7 == 0){
            progressText7.text = towersNum7.ToString() + " / 6 Unlocked";
        }else{
            progressText7.text = towersNum7.ToString() + " / 6 at Tier " + (tLevel7+1);
        }
        slider7.value = (float)towersNum7 / 6;

        // God
        int tLevel8 = 999;
        // God towers use the same two passes, the last of the eight groups.
        for(int i =0; i < TowerManager.Instance.godTowers.Count; i++){
            if(TowerManager.Instance.godTowers[i].tierLevel < tLevel8){
                tLevel8 = TowerManager.Instance.godTowers[i].tierLevel;
            }
        }
        int towersNum8 = 0;
        for(int i =0; i < TowerManager.Instance.godTowers.Count; i++){
            if(TowerManager.Instance.godTowers[i].tierLevel > tLevel8){
                towersNum8++;
            }
        }
        if(tLevel8 == 0){
            progressText8.text = towersNum8.ToString() + " / 6 Unlocked";
        }else{
            progressText8.text = towersNum8.ToString() + " / 6 at Tier " + (tLevel8+1);
        }
        // The final slider; a count of 6 fills it to 1, and a count above 6 still gives a value
        // above 1 before the Slider applies its own range.
        slider8.value = (float)towersNum8 / 6;
    }
}
