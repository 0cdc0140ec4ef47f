/*
 * Drives the in-app purchase panel: it picks the WebGL or mobile layout, marks owned purchases
 * with cover objects, runs a temporary double game speed paid for in bps and gems, and shows
 * resource pack amounts scaled by multipliers. Start swaps the layout once. OnEnable and
 * buyTempSpeed both call updatePanel, which reads the current GameManager flags and rewrites every
 * label. The pack amounts are kept in public fields, and both the Mobile and Kong labels are
 * written on every platform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IapPanel : MonoBehaviour {
  public RectTransform contentRect;
  public GameObject contentMobile, contentKong;
  public GameObject skipAdsCoverMobile, adRewardsCoverMobile, gameSpeedCoverMobile, heroDamageCoverMobile, goldDropCoverMobile, rarerHeroesCoverMobile;
  public GameObject adBundleCoverMobile, slayerBundleCoverMobile, progressBundleCoverMobile;
  public GameObject gameSpeedCoverKong, heroDamageCoverKong, goldDropCoverKong, rarerHeroesCoverKong;
  public GameObject gameSpeedLock;
  public Button gameSpeedTempButton;
  public GameObject gameSpeedTempCoverKong, gameSpeedTempTimerKong;
  public Text gameSpeedTempTimeText, gameSpeedTempCostText;
  public GameObject slayerBundleCoverKong, progressBundleCoverKong;
  /// <summary>
  /// Pack amounts last computed by updatePanel, overwritten on each call.
  /// </summary>
  public int resGold1, resGold2, resGold3, resGold4, resGold5, resGems1, resGems2, resGems3, resGems4, resGems5, resOrbs1, resOrbs2, resOrbs3, resOrbs4, resOrbs5;
  public Text resGoldMobile1, resGoldMobile2, resGoldMobile3, resGoldMobile4, resGoldMobile5,
  resBpsMobile1, resBpsMobile2, resBpsMobile3, resBpsMobile4, resBpsMobile5,
  resGemsMobile1, resGemsMobile2, resGemsMobile3, resGemsMobile4, resGemsMobile5,
  resOrbsMobile1, resOrbsMobile2, resOrbsMobile3, resOrbsMobile4, resOrbsMobile5;
  public Text resGoldKong1, resGoldKong2, resGoldKong3, resGoldKong4, resGoldKong5,
  resBpsKong1, resBpsKong2, resBpsKong3, resBpsKong4, resBpsKong5,
  resGemsKong1, resGemsKong2, resGemsKong3, resGemsKong4, resGemsKong5,
  resOrbsKong1, resOrbsKong2, resOrbsKong3, resOrbsKong4, resOrbsKong5;

  /// <summary>
  /// On WebGL, shows the Kong layout in place of the mobile one and sets the scroll content height
  /// to 2050 to fit it. On other platforms the scene's own layout is kept.
  /// </summary>
  void Start () {
    if (Application.platform == RuntimePlatform.WebGLPlayer) {
      contentMobile.SetActive(false);
      contentKong.SetActive(true);
      contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 2050f);
    }
  }

  /// <summary>
  /// Refreshes each time the panel becomes active, so covers and amounts reflect purchases or
  /// progress made while it was hidden.
  /// </summary>
  void OnEnable () {
    updatePanel();
  }

  public void updatePanel() {
    if (Application.platform != RuntimePlatform.WebGLPlayer) {
      // This method only switches covers on and never hides one once it is shown.
      if (GameManager.Instance.iapSkipAds) skipAdsCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xAdRewards) adRewardsCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xGameSpeed) gameSpeedCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xHeroDamage) heroDamageCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xGoldDrop) goldDropCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xRarerHeroes) rarerHeroesCoverMobile.SetActive(true);
      // A bundle is covered as soon as either of its two items is owned.
      if (GameManager.Instance.iapSkipAds || GameManager.Instance.iap2xAdRewards) adBundleCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xHeroDamage || GameManager.Instance.iap2xGoldDrop) slayerBundleCoverMobile.SetActive(true);
      if (GameManager.Instance.iap2xGameSpeed || GameManager.Instance.iap2xRarerHeroes) progressBundleCoverMobile.SetActive(true);
    } else {
      // iap2xSpeedTemp is the remaining time in seconds; for example, 5400 gives a TimeSpan of 1h
      // 30m, shown as "Active" above "1h 30m". Only Hours and Minutes are read, which is enough
      // for the 14400-second span that buyTempSpeed sets.
      if (GameManager.Instance.iap2xSpeedTemp > 0) {
        TimeSpan timerSpan = TimeSpan.FromSeconds(GameManager.Instance.iap2xSpeedTemp);
        gameSpeedTempTimerKong.SetActive(true);
        gameSpeedTempTimeText.text = "Active\n" + string.Format("{0:D1}h {1:D1}m", timerSpan.Hours, timerSpan.Minutes);
      } else {
        gameSpeedTempTimerKong.SetActive(false);
        int tempCost = getTempCost();
        // The cost appears twice, one line per currency, because a purchase takes the same amount
        // of both bps and gems.
        gameSpeedTempCostText.text = tempCost + "\n" + tempCost;
        // The button is enabled and the text green only when both balances reach the cost; for
        // example, at cost 200, having 250 bps and 199 gems leaves the button disabled.
        if (GameManager.Instance.resBps >= tempCost && GameManager.Instance.resGems >= tempCost) {
          gameSpeedTempCostText.color = UIManager.colorGreen;
          gameSpeedTempButton.enabled = true;
        } else {
          gameSpeedTempCostText.color = UIManager.colorGreyDark;
          gameSpeedTempButton.enabled = false;
        }
      }

      // Owning the permanent speed upgrade also covers the temporary offer and hides its timer and
      // lock. Otherwise the lock stays until the highest wave reaches 25.
      if (GameManager.Instance.iap2xGameSpeed) {
        gameSpeedCoverKong.SetActive(true);
        gameSpeedTempCoverKong.SetActive(true);
        gameSpeedTempTimerKong.SetActive(false);
        gameSpeedLock.SetActive(false);
      } else if (GameManager.Instance.statHighestWave < 25) {
        gameSpeedLock.SetActive(true);
      } else {
        gameSpeedLock.SetActive(false);
      }

      if (GameManager.Instance.iap2xHeroDamage) heroDamageCoverKong.SetActive(true);
      if (GameManager.Instance.iap2xGoldDrop) goldDropCoverKong.SetActive(true);
      if (GameManager.Instance.iap2xRarerHeroes) rarerHeroesCoverKong.SetActive(true);
      if (GameManager.Instance.iap2xHeroDamage || GameManager.Instance.iap2xGoldDrop) slayerBundleCoverKong.SetActive(true);
      if (GameManager.Instance.iap2xGameSpeed || GameManager.Instance.iap2xRarerHeroes) progressBundleCoverKong.SetActive(true);
    }

    // The multipliers compound. GOLD grows for speed, gold drop, waves 600, 1000, 2500 and 3500,
    // and generalTree6; BPS for speed and waves from 1000; ORB for waves from 1000. For example,
    // speed, gold drop, wave 1200 and generalTree6 > 0 give GOLD 2×2×2×2×2 = 32, BPS 2×2 = 4 and
    // ORB 2.
    int GOLD = 1, BPS = 1, ORB = 1;
    if (GameManager.Instance.iap2xGameSpeed) {
      GOLD *= 2;
      BPS *= 2;
    }
    if (GameManager.Instance.iap2xGoldDrop) GOLD *= 2;
    if (GameManager.Instance.statHighestWave >= 600) GOLD *= 2;
    if (GameManager.Instance.statHighestWave >= 1000) {
      ORB *= 2;
      BPS *= 2;
      GOLD *= 2;
    }
    if (GameManager.Instance.statHighestWave >= 2500) {
      ORB *= 2;
      BPS *= 2;
      GOLD *= 2;
    }
    if (GameManager.Instance.statHighestWave >= 3500) {
      ORB *= 2;
      // The 3500 tier triples BPS and GOLD but only doubles ORB. With every condition met, GOLD
      // reaches 192 and resGold5 reaches 192,000,000, which stays within int range.
      BPS *= 3;
      GOLD *= 3;
    }
    if (GameManager.Instance.generalTree6 > 0) GOLD *= 2;

    // Base pack sizes are fixed. The gems packs scale by BPS, so wave 1000 alone gives resGems1 =
    // 200 × 2 = 400.
    resGold1 = 20000 * GOLD;
    resGold2 = 50000 * GOLD;
    resGold3 = 125000 * GOLD;
    resGold4 = 400000 * GOLD;
    resGold5 = 1000000 * GOLD;
    resGems1 = 200 * BPS;
    resGems2 = 500 * BPS;
    resGems3 = 1250 * BPS;
    resGems4 = 4000 * BPS;
    resGems5 = 10000 * BPS;
    resOrbs1 = 200 * ORB;
    resOrbs2 = 500 * ORB;
    resOrbs3 = 1250 * ORB;
    resOrbs4 = 4000 * ORB;
    resOrbs5 = 10000 * ORB;

    // "n0" formats with group separators and no decimals under the current culture, for example
    // 20000 as "+20,000".
    resGoldMobile1.text = "+" + resGold1.ToString("n0");
    resGoldMobile2.text = "+" + resGold2.ToString("n0");
    resGoldMobile3.text = "+" + resGold3.ToString("n0");
    resGoldMobile4.text = "+" + resGold4.ToString("n0");
    resGoldMobile5.text = "+" + resGold5.ToString("n0");
    resGoldKong1.text = "+" + resGold1.ToString("n0");
    resGoldKong2.text = "+" + resGold2.ToString("n0");
    resGoldKong3.text = "+" + resGold3.ToString("n0");
    resGoldKong4.text = "+" + resGold4.ToString("n0");
    resGoldKong5.text = "+" + resGold5.ToString("n0");

    // The bps labels show the resGems values, so the bps and gems rows display the same numbers.
    resBpsMobile1.text = "+" + resGems1.ToString("n0");
    resBpsMobile2.text = "+" + resGems2.ToString("n0");
    resBpsMobile3.text = "+" + resGems3.ToString("n0");
    resBpsMobile4.text = "+" + resGems4.ToString("n0");
    resBpsMobile5.text = "+" + resGems5.ToString("n0");
    resBpsKong1.text = "+" + resGems1.ToString("n0");
    resBpsKong2.text = "+" + resGems2.ToString("n0");
    resBpsKong3.text = "+" + resGems3.ToString("n0");
    resBpsKong4.text = "+" + resGems4.ToString("n0");
    resBpsKong5.text = "+" + resGems5.ToString("n0");

    resGemsMobile1.text = "+" + resGems1.ToString("n0");
    resGemsMobile2.text = "+" + resGems2.ToString("n0");
    resGemsMobile3.text = "+" + resGems3.ToString("n0");
    resGemsMobile4.text = "+" + resGems4.ToString("n0");
    resGemsMobile5.text = "+" + resGems5.ToString("n0");
    resGemsKong1.text = "+" + resGems1.ToString("n0");
    resGemsKong2.text = "+" + resGems2.ToString("n0");
    resGemsKong3.text = "+" + resGems3.ToString("n0");
    resGemsKong4.text = "+" + resGems4.ToString("n0");
    resGemsKong5.text = "+" + resGems5.ToString("n0");

    resOrbsMobile1.text = "+" + resOrbs1.ToString("n0");
    resOrbsMobile2.text = "+" + resOrbs2.ToString("n0");
    resOrbsMobile3.text = "+" + resOrbs3.ToString("n0");
    resOrbsMobile4.text = "+" + resOrbs4.ToString("n0");
    resOrbsMobile5.text = "+" + resOrbs5.ToString("n0");
    resOrbsKong1.text = "+" + resOrbs1.ToString("n0");
    resOrbsKong2.text = "+" + resOrbs2.ToString("n0");
    resOrbsKong3.text = "+" + resOrbs3.ToString("n0");
    resOrbsKong4.text = "+" + resOrbs4.ToString("n0");
    resOrbsKong5.text = "+" + resOrbs5.ToString("n0");
  }

  /// <summary>
  /// The cost steps up with the highest wave: below 100 it is 150, 100–199 is 200, 200–299 is 250,
  /// and 300 or more is 300. For example, wave 150 costs 200.
  /// </summary>
  public int getTempCost() {
    if (GameManager.Instance.statHighestWave >= 300) return 300;
    else if (GameManager.Instance.statHighestWave >= 200) return 250;
    else if (GameManager.Instance.statHighestWave >= 100) return 200;
    else return 150;
  }

  /// <summary>
  /// Subtracts the cost from both balances without checking them, so it should only be reached when
  /// updatePanel has enabled the button. It grants 14400 seconds (four hours) of double speed and
  /// sets settings2xSpeed to 2. It then refreshes this panel, which now shows the timer, and the
  /// resource panel.
  /// </summary>
  public void buyTempSpeed() {
    int tempCost = getTempCost();
    GameManager.Instance.resBps -= tempCost;
    GameManager.Instance.resGems -= tempCost;
    GameManager.Instance.iap2xSpeedTemp = 14400;
    GameManager.Instance.settings2xSpeed = 2f;
    updatePanel();
    UIManager.Instance.updateResourcePanel();
  }

}
