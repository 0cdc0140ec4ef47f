/*
 * Fills the epic boss panel, each time it is enabled, with the current boss's name, hp, kill count
 * and summon state, and summons that boss when its button is clicked. The summon button is usable
 * only when the player is connected to PlayFab, has reached wave 25 and the stored next-summon
 * time has passed. Otherwise one of two notice objects or a countdown is shown. Clicking stores a
 * new next-summon time, spawns the boss at the start of the current path and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EpicBossPanel: MonoBehaviour {

    public Text bossName;
    public Slider hpSlider;
    public Text hpText;
    public Text numKilledText;
    public Button summonButton;
    public Text summonButtonText;
    public GameObject notConnectedButton;
    public GameObject notAtReqWaveButton;

    private void OnEnable() {
        //Set Boss Name
        if (GameManager.Instance.epicBossNum == 0) {
            bossName.text = "Red Dragon";
        }
        else if (GameManager.Instance.epicBossNum == 1) {
            bossName.text = "Blue Crystal Keeper";
        }
        else if (GameManager.Instance.epicBossNum == 2) {
            bossName.text = "Green Dragon";
        }
        else if (GameManager.Instance.epicBossNum == 3) {
            bossName.text = "Red Crystal Keeper";
        }
        else if (GameManager.Instance.epicBossNum == 4) {
            bossName.text = "Purple Dragon";
        }
        else if (GameManager.Instance.epicBossNum == 5) {
            bossName.text = "Green Crystal Keeper";
        }
        //Set Hp
        var currHp = GameManager.Instance.epicBossHp;
        var maxHp = GameManager.Instance.calcEpicBossMaxHp();
        hpSlider.value = (float)(currHp / maxHp);
        hpText.text = UIManager.Instance.convertNumberFormat(currHp.ToString("0")) + " / " + UIManager.Instance.convertNumberFormat(maxHp.ToString("0")) + " HP";
        numKilledText.text = "Epic Bosses killed: " + GameManager.Instance.statEpicBossesKilled;
        // Both notices are hidden first, so only the one that matches the current state is shown.
        notConnectedButton.SetActive(false);
        notAtReqWaveButton.SetActive(false);
        if (LoginManager.Instance.isConnectedPlayfab) {
            //Check To see if the player is even at the right wave to spawn a boss first
            if (GameManager.Instance.statHighestWave >= 25) {
                //Figure out if we disable the final summon button
                var nextSummonTime = Convert.ToDateTime(GameManager.Instance.epicBossNextTime);
                var timeDiff = nextSummonTime - GameManager.Instance.currTime;
                var totalSecs = (int)timeDiff.TotalSeconds;
                if (totalSecs <= 0) {
                    //Can summon a new boss, enable button
                    summonButton.enabled = true;
                    summonButtonText.color = UIManager.colorYellow;
                    summonButtonText.text = "Summon Boss!";
                }
                else {
                    //Can't summon a new boss yet, disable button until then
                    summonButton.enabled = false;
                    summonButtonText.color = UIManager.colorGreyDark;
                    var timeLeft = TimeSpan.FromSeconds(totalSecs);
                    // Hours and minutes come from the whole-second span: 5400 seconds shows
                    // "Wait... 1h 30m".
                    summonButtonText.text = "Wait... " + string.Format("{0:D1}h {1:D1}m", timeLeft.Hours, timeLeft.Minutes);
                }
            }
            else {
                notAtReqWaveButton.SetActive(true);
            }
        }
        else {
            notConnectedButton.SetActive(true);
        }
    } 

    public void clickedSummonButton() {
        //Set nextSummonTime hours in the future
        var hrs = 4.0f;
        var reduce = GameManager.Instance.auraLvl5 * 0.02f; //2% shorter per Aura 5 level
        // With auraLvl5 at 0 the wait is 4 * 3600 = 14400 seconds; each level takes 2% off, and
        // the cast truncates to whole seconds.
        var secs = (int)(hrs * 60.0f * 60.0f * (1.0f - reduce));
        GameManager.Instance.epicBossNextTime = GameManager.Instance.currTime.AddSeconds(secs).ToString();
        GameManager.Instance.checkTimes();
        //Close this panel
        gameObject.SetActive(false);
        // Unlike wave enemies, the epic boss starts at the first point of listUsePath, and
        // epicBossNum also picks its prefab from listEpicBosses.
        var spawnPos = EnemyManager.Instance.listUsePath[0].position;
        var newEnemy = Instantiate(EnemyManager.Instance.listEpicBosses[GameManager.Instance.epicBossNum], spawnPos, Quaternion.identity);
        newEnemy.waitToMoveTimer = 3.0f;
        EnemyManager.Instance.listCurrEnemies.Add(newEnemy);
        //Show a "Boss Incoming" message
        UIManager.Instance.epicBossIncomingPanel.SetActive(true);
        DataManager.Instance.saveData(false);
    }
}
