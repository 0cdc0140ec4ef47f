/*
 * Animates a dropped coin pickup and, 2.5 seconds after activation, pays gold, scrolls and gems
 * into GameManager's resources, then deactivates itself for reuse. Ordinary drops start moving at
 * 0.75 seconds: they rise to y 0.5, fall toward y -1, and scatter three child coins to random
 * local offsets. Boss, mini-boss, chest mimic and epic boss drops stay still. The payout is built
 * in a fixed order: base amount, additive bonuses, orc horde tripling, boss-type scaling, the
 * goldLustMark multiplier, then chance and timer multipliers. The type flags, fromTowerType and
 * goldLustMark must hold their values by the payout frame.
 */
using UnityEngine;

public class GoldDrop : MonoBehaviour
{
    /// <summary>
    /// Only compared with 2, for the exotic tree gold bonus; initObject does not reset it.
    /// </summary>
    public int fromTowerType;
    public bool isMiniBoss;
    public bool isBoss;
    public bool isChestMimic;
    public bool isEpicBoss;
    public bool isOrcHorde;
    /// <summary>
    /// Multiplies all gold computed before it, including boss card additions; initObject puts it
    /// back to 1 so a reused drop does not keep an earlier multiplier.
    /// </summary>
    public int goldLustMark;
    public int shieldType;

    /// <summary>
    /// initObject checks only coin1 for null before resetting all three, so coin2 and coin3 are
    /// expected to be assigned whenever coin1 is.
    /// </summary>
    public GameObject coin1;
    public GameObject coin2;
    public GameObject coin3;

    /// <summary>
    /// Local targets in the XZ square from -0.9 to 0.9, picked once per activation.
    /// </summary>
    private Vector3 horizPos1;
    private Vector3 horizPos2;
    private Vector3 horizPos3;
    /// <summary>
    /// Switches vertical motion from rising to falling once the drop is within 0.08 of y 0.5.
    /// </summary>
    private bool reachedTop;

    /// <summary>
    /// Seconds since activation, not counting paused frames: 0.75 starts the motion and 2.5
    /// triggers the payout.
    /// </summary>
    private float spawnCounter = 0;
    private bool needNewHorizPos = true;
    private float horizSpeed = 2f;
    private float vertSpeed = 7f;

    /// <summary>
    /// Resets what Update reads, then deactivates the object. Update calls this only at the end of
    /// a payout, so each activation pays out once.
    /// </summary>
    private void initObject()
    {
        isMiniBoss = false;
        isBoss = false;
        isChestMimic = false;
        isEpicBoss = false;
        isOrcHorde = false;
        goldLustMark = 1;

        if (coin1 != null)
        {
            coin1.transform.localPosition = new Vector3(0, 0, 0);
            coin2.transform.localPosition = new Vector3(0, 0, 0);
            coin3.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Without this, a reused drop would keep the previous scatter targets and start in the
        // falling phase.
        needNewHorizPos = true;
        reachedTop = false;
        spawnCounter = 0;

        gameObject.SetActive(false);
    }

    private void Update()
    {
        // The early return also stops spawnCounter, so paused time counts toward neither
        // threshold.
        if (UIManager.Instance.gameIsPaused)
        {
            return;
        }

        spawnCounter += Time.deltaTime;

        // Orc horde drops are not excluded here, so they move like ordinary drops.
        if (spawnCounter >= 0.75 && !isChestMimic && !isBoss && !isMiniBoss && !isEpicBoss)
        {
            if (!reachedTop)
            {
                Vector3 moveUpTarget = new Vector3(transform.position.x, 0.5f, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, moveUpTarget, vertSpeed * Time.deltaTime);
                // The 0.08 tolerance is reached because MoveTowards never overshoots and can land
                // exactly on the target.
                if (Vector3.Distance(transform.position, moveUpTarget) < 0.08f)
                {
                    reachedTop = true;
                }
            }
            else
            {
                Vector3 moveDownTarget = new Vector3(transform.position.x, -1f, transform.position.z);
                if (Vector3.Distance(transform.position, moveDownTarget) > 0.08f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, moveDownTarget, vertSpeed * Time.deltaTime);
                }
            }

            // Three independent points, so the coins usually spread in different directions.
            if (needNewHorizPos)
            {
                needNewHorizPos = false;
                horizPos1 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
                horizPos2 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
                horizPos3 = new Vector3(Random.Range(-0.9f, 0.9f), 0f, Random.Range(-0.9f, 0.9f));
            }
            
            // Each coin's distance check uses its own local position, as its move does.
            if (Vector3.Distance(coin1.transform.localPosition, horizPos1) > 0.05f)
            {
                coin1.transform.localPosition = Vector3.MoveTowards(coin1.transform.localPosition, horizPos1, horizSpeed * Time.deltaTime);
            }

            if (Vector3.Distance(coin2.transform.localPosition, horizPos2) > 0.05f)
            {
                coin2.transform.localPosition = Vector3.MoveTowards(coin2.transform.localPosition, horizPos2, horizSpeed * Time.deltaTime);
            }

            if (Vector3.Distance(coin3.transform.localPosition, horizPos3) > 0.05f)
            {
                coin3.transform.localPosition = Vector3.MoveTowards(coin3.transform.localPosition, horizPos3, horizSpeed * Time.deltaTime);
            }
        }

        // Fires on the first frame at or past 2.5 seconds; initObject at the end deactivates the
        // drop, so this block does not repeat.
        if (spawnCounter >= 2.5f)
        {
            if (isMiniBoss || isBoss || isChestMimic || isEpicBoss)
            {
                // All boss-type drops share this one pair of systems from UIManager, so two such
                // payouts close together move the same effect.
                ParticleSystem bossParticles = UIManager.Instance.goldDropBossParticles;
                bossParticles.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                bossParticles.gameObject.SetActive(true);
                bossParticles.Play();

                ParticleSystem chestParticles = UIManager.Instance.goldDropChestParticles;
                chestParticles.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                chestParticles.gameObject.SetActive(true);
                chestParticles.Play();

                SoundManager.Instance.playChest();
            }
            else
            {
                // Takes the first inactive system in the pool. If every one is active, no effect
                // plays, but the coin sound and the payout still happen.
                ParticleSystem particleToShow = null;
                for (int i = 0; i < UIManager.Instance.goldDropParticlesPool.Count; i++)
                {
                    if (!UIManager.Instance.goldDropParticlesPool[i].gameObject.activeSelf)
                    {
                        particleToShow = UIManager.Instance.goldDropParticlesPool[i];
                        break;
                    }
                }

                if (particleToShow != null)
                {
                    particleToShow.transform.position = transform.position + new Vector3(0f, 1.5f, 0f);
                    particleToShow.gameObject.SetActive(true);
                    particleToShow.Play();
                }

                SoundManager.Instance.playCoin();
            }

            int calculatedAmount = 1;
            int calculatedScrolls = 0;
            int calculatedGems = 0;

            // Base is 1 up to wave 600, 2 for waves 601 to 2500, and 3 above 2500.
            if (GameManager.Instance.onWaveNum > 2500)
            {
                calculatedAmount = 3;
            }
            else if (GameManager.Instance.onWaveNum > 600)
            {
                calculatedAmount = 2;
            }

            // Adds 1 only when all five cards equal 1.
            if (GameManager.Instance.cardBaseGold1 == 1
                && GameManager.Instance.cardBaseGold2 == 1
                && GameManager.Instance.cardBaseGold3 == 1
                && GameManager.Instance.cardBaseGold4 == 1
                && GameManager.Instance.cardBaseGold5 == 1)
            {
                calculatedAmount++;
            }

            if (GameManager.Instance.auraLvl11 == 1)
            {
                calculatedAmount++;
            }

            if (TowerManager.Instance.exoticRange.onPlaceNum > 0
                && GameManager.Instance.exotic2Tree6 == 1
                && fromTowerType == 2)
            {
                calculatedAmount++;
            }

            // Added as is, so a tree level of 3 adds 3 gold before any multiplier.
            calculatedAmount += GameManager.Instance.generalTree6;

            // For example, a base of 2 plus 1 from the aura becomes 9 here, and then each horde
            // card adds its count times its weight of 1 to 5.
            if (isOrcHorde)
            {
                calculatedAmount *= 3;

                calculatedAmount += GameManager.Instance.cardHordeGold1;
                calculatedAmount += GameManager.Instance.cardHordeGold2 * 2;
                calculatedAmount += GameManager.Instance.cardHordeGold3 * 3;
                calculatedAmount += GameManager.Instance.cardHordeGold4 * 4;
                calculatedAmount += GameManager.Instance.cardHordeGold5 * 5;
            }

            // Boss-type scaling runs only while waveAttempted is false. A mini-boss, boss or chest
            // mimic payout sets it true at the end, so while it stays true these drops keep only
            // the unscaled amount. Epic bosses are handled outside this check.
            if (!GameManager.Instance.waveAttempted)
            {
                // Integer division truncates toward zero: wave 152 gives 150 / 50 = 3 blocks and
                // an incrementer of 15, while wave 1 gives -1 / 50 = 0.
                int fiftyWaveBlocks = (GameManager.Instance.onWaveNum - 2) / 50;
                int goldIncrementer = 5 * fiftyWaveBlocks;

                if (isMiniBoss)
                {
                    // At wave 152 with a base of 1: 1 × (20 + 15) = 35 gold and 1 + 3 = 4 scrolls,
                    // before the card additions.
                    calculatedAmount *= 20 + goldIncrementer;
                    calculatedScrolls = 1 + fiftyWaveBlocks;

                    calculatedAmount += GameManager.Instance.cardBossGold1 * 4;
                    calculatedAmount += GameManager.Instance.cardBossGold2 * 8;
                    calculatedAmount += GameManager.Instance.cardBossGold3 * 12;
                    calculatedAmount += GameManager.Instance.cardBossGold4 * 16;
                    calculatedAmount += GameManager.Instance.cardBossGold5 * 20;

                    calculatedScrolls += GameManager.Instance.cardBossScrolls1;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls2 * 2;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls3 * 3;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls4 * 4;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls5 * 5;


                }
                else if (isBoss)
                {
                    // At wave 152 with a base of 1: 1 × (40 + 30) = 70 gold, 6 scrolls and 5 gems,
                    // before the cards.
                    calculatedAmount *= 40 + (2 * goldIncrementer);
                    calculatedScrolls = 3 + fiftyWaveBlocks;
                    calculatedGems = 2 + fiftyWaveBlocks;

                    calculatedAmount += GameManager.Instance.cardBossGold1 * 4;
                    calculatedAmount += GameManager.Instance.cardBossGold2 * 8;
                    calculatedAmount += GameManager.Instance.cardBossGold3 * 12;
                    calculatedAmount += GameManager.Instance.cardBossGold4 * 16;
                    calculatedAmount += GameManager.Instance.cardBossGold5 * 20;

                    calculatedScrolls += GameManager.Instance.cardBossScrolls1;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls2 * 2;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls3 * 3;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls4 * 4;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls5 * 5;

                    calculatedGems += GameManager.Instance.cardBossGems1;
                    calculatedGems += GameManager.Instance.cardBossGems2 * 2;
                    calculatedGems += GameManager.Instance.cardBossGems3 * 3;
                    calculatedGems += GameManager.Instance.cardBossGems4 * 4;
                    calculatedGems += GameManager.Instance.cardBossGems5 * 5;
                }
                else if (isChestMimic)
                {
                    // Scrolls and gems start at a flat 1 here, not growing with the wave blocks as
                    // the boss values do.
                    calculatedAmount *= 80 + (3 * goldIncrementer);
                    calculatedScrolls = 1;
                    calculatedGems = 1;

                    calculatedAmount += GameManager.Instance.cardBossGold1 * 4;
                    calculatedAmount += GameManager.Instance.cardBossGold2 * 8;
                    calculatedAmount += GameManager.Instance.cardBossGold3 * 12;
                    calculatedAmount += GameManager.Instance.cardBossGold4 * 16;
                    calculatedAmount += GameManager.Instance.cardBossGold5 * 20;

                    calculatedScrolls += GameManager.Instance.cardBossScrolls1;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls2 * 2;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls3 * 3;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls4 * 4;
                    calculatedScrolls += GameManager.Instance.cardBossScrolls5 * 5;

                    calculatedGems += GameManager.Instance.cardBossGems1;
                    calculatedGems += GameManager.Instance.cardBossGems2 * 2;
                    calculatedGems += GameManager.Instance.cardBossGems3 * 3;
                    calculatedGems += GameManager.Instance.cardBossGems4 * 4;
                    calculatedGems += GameManager.Instance.cardBossGems5 * 5;
                }
            }

            // Overwrites calculatedAmount, so the base, tier, horde and wave-attempt amounts above
            // are discarded for epic bosses.
            if (isEpicBoss)
            {
                // With statEpicBossesKilled = 21: actual is 20, tier is 1 + 20 / 20 = 2, and gold
                // is 250 + 10 × (20 × 2) = 650.
                int actualEpicBossesKilled = GameManager.Instance.statEpicBossesKilled - 1;
                int epicBossKillTier = 1 + (actualEpicBossesKilled / 20);
                calculatedAmount = 250 + (10 * (actualEpicBossesKilled * epicBossKillTier));

                // Each card level adds 0.5% to 2.5% depending on its tier. For example,
                // cardEpicBossRes5 = 2 gives 1.05, and 650 × 1.05 = 682.5, which truncates to 682.
                float epicBossGoldMultiplier = 1f;
                epicBossGoldMultiplier += GameManager.Instance.cardEpicBossRes1 * 0.005f;
                epicBossGoldMultiplier += GameManager.Instance.cardEpicBossRes2 * 0.010f;
                epicBossGoldMultiplier += GameManager.Instance.cardEpicBossRes3 * 0.015f;
                epicBossGoldMultiplier += GameManager.Instance.cardEpicBossRes4 * 0.020f;
                epicBossGoldMultiplier += GameManager.Instance.cardEpicBossRes5 * 0.025f;

                float increasedEpicBossGold = calculatedAmount * epicBossGoldMultiplier;
                calculatedAmount = (int)increasedEpicBossGold;

                // Derived from the multiplied gold before the boss card additions: 682 / 15 = 45
                // scrolls and 45 gems.
                calculatedScrolls = calculatedAmount / 15;
                calculatedGems = calculatedAmount / 15;

                calculatedAmount += GameManager.Instance.cardBossGold1 * 4;
                calculatedAmount += GameManager.Instance.cardBossGold2 * 8;
                calculatedAmount += GameManager.Instance.cardBossGold3 * 12;
                calculatedAmount += GameManager.Instance.cardBossGold4 * 16;
                calculatedAmount += GameManager.Instance.cardBossGold5 * 20;

                calculatedScrolls += GameManager.Instance.cardBossScrolls1;
                calculatedScrolls += GameManager.Instance.cardBossScrolls2 * 2;
                calculatedScrolls += GameManager.Instance.cardBossScrolls3 * 3;
                calculatedScrolls += GameManager.Instance.cardBossScrolls4 * 4;
                calculatedScrolls += GameManager.Instance.cardBossScrolls5 * 5;

                calculatedGems += GameManager.Instance.cardBossGems1;
                calculatedGems += GameManager.Instance.cardBossGems2 * 2;
                calculatedGems += GameManager.Instance.cardBossGems3 * 3;
                calculatedGems += GameManager.Instance.cardBossGems4 * 4;
                calculatedGems += GameManager.Instance.cardBossGems5 * 5;
            }

            calculatedAmount *= goldLustMark;

            // Random.Range with int arguments returns 0 to 99, so a chance of 10 succeeds on 10 of
            // 100 values.
            int pos8Chance = GameManager.Instance.artLvl8 * 2;
            if (pos8Chance > 0)
            {
                int pos8RandNum = Random.Range(0, 100);
                if (pos8RandNum < pos8Chance)
                {
                    calculatedAmount *= 2;
                }
            }

            // The chance can be fractional: at 0.5, only a roll of 0 passes the less-than test.
            float pos7Chance = 0;
            pos7Chance += GameManager.Instance.card3xGold1 * 0.5f;
            pos7Chance += GameManager.Instance.card3xGold2 * 1;
            pos7Chance += GameManager.Instance.card3xGold3 * 1.5f;
            pos7Chance += GameManager.Instance.card3xGold4 * 2;
            pos7Chance += GameManager.Instance.card3xGold5 * 2.5f;

            if (pos7Chance > 0)
            {
                int pos7RandNum = Random.Range(0, 100);
                if (pos7RandNum < pos7Chance)
                {
                    calculatedAmount *= 3;
                }
            }

            // The doubling checks below stack, so the timer, video boost, purchase and tournament
            // doubles together give ×16.
            if (TowerManager.Instance.exoticRange.spellActiveTimer > 0)
            {
                calculatedAmount *= 2;
            }

            // exotic2Tree4 is used as a percent chance to add one scroll and one gem, independent
            // of the gold amount.
            if (TowerManager.Instance.exoticRange.onPlaceNum > 0)
            {
                int exoticChestRoll = Random.Range(0, 100);
                if (exoticChestRoll < GameManager.Instance.exotic2Tree4)
                {
                    calculatedScrolls++;
                    calculatedGems++;
                }
            }

            if (UIManager.Instance.videoAdGoldBoostTimer > 0)
            {
                calculatedAmount *= 2;
            }

            if (GameManager.Instance.iap2xGoldDrop)
            {
                calculatedAmount *= 2;
            }

            if (GameManager.Instance.iapTournBoost && GameManager.Instance.tournActive)
            {
                calculatedAmount *= 2;
            }

            if (GameManager.Instance.skillActive7 > 0)
            {
                // With resLvlSkill7 = 3 the multiplier is 1.6, so 100 gold becomes 160 after
                // truncation.
                float skill7GoldMultiplier = 1 + GameManager.Instance.resLvlSkill7 * 0.20f;
                float skill7Gold = calculatedAmount * skill7GoldMultiplier;
                calculatedAmount = (int)skill7Gold;
            }

            // A sum above 2,000,000,000, or below -10,000,000 as when int addition wraps past its
            // maximum, is stored as 2,000,000,000.
            int tempGold = GameManager.Instance.resGold + calculatedAmount;
            if (tempGold > 2000000000 || tempGold < -10000000)
            {
                tempGold = 2000000000;
            }
            GameManager.Instance.resGold = tempGold;

            GameManager.Instance.resBps += calculatedScrolls;
            GameManager.Instance.resGems += calculatedGems;

            // Stats receive the full calculatedAmount, not the amount after the cap on resGold.
            GameManager.Instance.statGoldEarned += calculatedAmount;
            GameManager.Instance.statBpsEarned += calculatedScrolls;
            GameManager.Instance.statGemsEarned += calculatedGems;

            // Runs after every resource change, so the panel shows the new totals.
            UIManager.Instance.updateResourcePanel();

            if (isMiniBoss || isBoss || isChestMimic)
            {
                GameManager.Instance.waveAttempted = true;
            }

            // Must stay last, because it clears the flags and goldLustMark that the conditions
            // above read.
            initObject();
        }
    }
}
