/*
 * Sells in-game products through the Kongregate web API and applies their rewards to the game's
 * shared state. Each buy method records the product id in savePurchaseId, shows the "purchasing"
 * overlay and runs JavaScript that asks Kongregate to buy that item. The JavaScript reports back
 * by calling OnKongregatePurchaseResultSuccess or OnKongregatePurchaseResultFailed by name on this
 * GameObject. The success handler looks up the saved id to decide which flags, resources and hero
 * tiers to grant in GameManager and TowerManager. It then refreshes the panels, saves, consumes
 * the user's Kongregate items and clears the id.
 */
using UnityEngine;

public class IapManagerKong : MonoBehaviour
{
	/// <summary>
	/// These product ids are compared against savePurchaseId in the success handler. Each buy
	/// method also repeats its id as a literal inside its JavaScript, so changing a value here
	/// means changing the matching literal too.
	/// </summary>
	public static string iap2xGameSpeed = "ihtd.2xgamespeed";
	public static string iap2xGoldDrop = "ihtd.2xgolddrop";
	public static string iap2xHeroDamage = "ihtd.2xherodamage";
	public static string iap2xRarerHeroes = "ihtd.2xrarerheroes";

	/// <summary>
	/// In the success handler, each res id reads the panel fields one index lower: iapRes2 uses
	/// resGold1/resGems1/resOrbs1, and so on up to iapRes6, which uses the index 5 fields.
	/// </summary>
	public static string iapRes1 = "ihtd.res1";
	public static string iapRes2 = "ihtd.res2";
	public static string iapRes3 = "ihtd.res3";
	public static string iapRes4 = "ihtd.res4";
	public static string iapRes5 = "ihtd.res5";
	public static string iapRes6 = "ihtd.res6";

	public static string iapTournBoost = "ihtd.tournboost";
	public static string iapStarterPack = "ihtd.starterpack";
	public static string iapProPack = "ihtd.propack";
	public static string iapEpicPack = "ihtd.epicpack";
	public static string iapOfflinePerk = "ihtd.offlineperk";

	public static string iapSlayerBundle = "ihtd.slayerbundle";
	public static string iapProgressBundle = "ihtd.progressbundle";

	public static string iapBountyKeys1 = "ihtd.bountykeys1";
	public static string iapBountyKeys2 = "ihtd.bountykeys2";
	public static string iapBountyKeys3 = "ihtd.bountykeys3";

	/// <summary>
	/// Set in Awake, so it is null before any Awake has run. If more than one instance exists, the
	/// last one to wake replaces the others.
	/// </summary>
	public static IapManagerKong Instance;
	/// <summary>
	/// Inspector references. The success handler calls updatePanel on iapPanel and adIapPanel after
	/// every purchase, so both must be assigned even for purchases that don't involve them.
	/// </summary>
	public IapPanel iapPanel;
	public AdIapPanel adIapPanel;
	public TournamentPanel tournPanel;
	public SkillTreePanel skillTreePanel;


	/// <summary>
	/// Holds the id of the purchase waiting for its JavaScript result. It holds one id at a time,
	/// so a second buy call before the first result arrives replaces it. The later result is then
	/// applied to the newer id. Both result handlers reset it to empty.
	/// </summary>
	private string savePurchaseId = string.Empty;

	/// <summary>
	/// Publishes this component as the shared Instance before any Start runs, so other scripts can
	/// call the buy methods from their own Start.
	/// </summary>
	private void Awake()
    {
		Instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        // Assigning name on a component renames its GameObject. The JavaScript callbacks use
        // SendMessage with 'IapManagerKong' as the target object name, so renaming this object
        // would stop purchase results from reaching the handlers.
        name = "IapManagerKong";
	}

	/// <summary>
	/// Called from JavaScript when Kongregate reports a successful purchase. The string argument is
	/// always sent as '' and is ignored. The product is identified by savePurchaseId, which must
	/// have been set by a buy method beforehand.
	/// </summary>
	public void OnKongregatePurchaseResultSuccess(string notUsed)
	{
		SoundManager.Instance.playReward();
		Debug.Log("purchase success");
		// The overlay uses four objects: the black background stays on, and exactly one of
		// purchasing, failed or successful is shown. initiatePurchase and the failure handler set
		// the same four objects to their own states.
		UIManager.Instance.iapBlackBg.SetActive(true);
		UIManager.Instance.iapPurchasing.SetActive(false);
		UIManager.Instance.iapFailed.SetActive(false);
		UIManager.Instance.iapSuccessful.SetActive(true);

		// An if/else chain on the saved id. If no branch matches, for example when the id is
		// empty, no reward is given, but the panel refresh, the save, the item consumption and the
		// reset below still run.
		if(savePurchaseId == IapManagerKong.iap2xGameSpeed)
		{
			GameManager.Instance.iap2xGameSpeed = true;
			// The speed setting is set to 2 together with the flag; setting the flag alone would
			// not change the stored speed value.
			GameManager.Instance.settings2xSpeed = 2f;

			// Every rewarding branch adds the same amount to both statMoneySpent and
			// leadMoneyDaily. Only the amount differs between branches, so a new product needs
			// both lines.
			GameManager.Instance.statMoneySpent += 10;
			GameManager.Instance.leadMoneyDaily += 10;
		}
		else if (savePurchaseId == IapManagerKong.iap2xGoldDrop)
		{
			GameManager.Instance.iap2xGoldDrop = true;

			GameManager.Instance.statMoneySpent += 10;
			GameManager.Instance.leadMoneyDaily += 10;

			GameManager.Instance.resGems += 100;
		}
		else if (savePurchaseId == IapManagerKong.iap2xHeroDamage)
		{
			GameManager.Instance.iap2xHeroDamage = true;

			GameManager.Instance.statMoneySpent += 10;
			GameManager.Instance.leadMoneyDaily += 10;

			GameManager.Instance.resGems += 100;
		}
		else if (savePurchaseId == IapManagerKong.iap2xRarerHeroes)
		{
			GameManager.Instance.iap2xRarerHeroes = true;

			GameManager.Instance.statMoneySpent += 15;
			GameManager.Instance.leadMoneyDaily += 15;

			GameManager.Instance.resGems += 200;
		}
		else if (savePurchaseId == IapManagerKong.iapRes2)
		{
			// The resBps total is raised by the gems value resGems1, not by a separate field, so
			// both resBps and resGems grow by the same number.
			GameManager.Instance.resGold += iapPanel.resGold1;
			GameManager.Instance.resBps += iapPanel.resGems1;
			GameManager.Instance.resGems += iapPanel.resGems1;
			GameManager.Instance.resOrbs += iapPanel.resOrbs1;

			GameManager.Instance.statMoneySpent += 5;
			GameManager.Instance.leadMoneyDaily += 5;
		}
		else if (savePurchaseId == IapManagerKong.iapRes3)
		{
			// This reward can come from either panel. If iapPanel's GameObject is active its index
			// 2 values are used; otherwise adIapPanel's index 2 values are granted.
			if(iapPanel.gameObject.activeSelf)
            {
				GameManager.Instance.resGold += iapPanel.resGold2;
				GameManager.Instance.resBps += iapPanel.resGems2;
				GameManager.Instance.resGems += iapPanel.resGems2;
				GameManager.Instance.resOrbs += iapPanel.resOrbs2;
			}
            else
            {
				GameManager.Instance.resGold += adIapPanel.resGold2;
				GameManager.Instance.resBps += adIapPanel.resGems2;
				GameManager.Instance.resGems += adIapPanel.resGems2;
				GameManager.Instance.resOrbs += adIapPanel.resOrbs2;
			}

			GameManager.Instance.statMoneySpent += 10;
			GameManager.Instance.leadMoneyDaily += 10;
		}
		else if (savePurchaseId == IapManagerKong.iapRes4)
		{
			GameManager.Instance.resGold += iapPanel.resGold3;
			GameManager.Instance.resBps += iapPanel.resGems3;
			GameManager.Instance.resGems += iapPanel.resGems3;
			GameManager.Instance.resOrbs += iapPanel.resOrbs3;

			GameManager.Instance.statMoneySpent += 20;
			GameManager.Instance.leadMoneyDaily += 20;
		}
		else if (savePurchaseId == IapManagerKong.iapRes5)
		{
			GameManager.Instance.resGold += iapPanel.resGold4;
			GameManager.Instance.resBps += iapPanel.resGems4;
			GameManager.Instance.resGems += iapPanel.resGems4;
			GameManager.Instance.resOrbs += iapPanel.resOrbs4;

			GameManager.Instance.statMoneySpent += 50;
			GameManager.Instance.leadMoneyDaily += 50;
		}
		else if (savePurchaseId == IapManagerKong.iapRes6)
		{
			GameManager.Instance.resGold += iapPanel.resGold5;
			GameManager.Instance.resBps += iapPanel.resGems5;
			GameManager.Instance.resGems += iapPanel.resGems5;
			GameManager.Instance.resOrbs += iapPanel.resOrbs5;

			GameManager.Instance.statMoneySpent += 100;
			GameManager.Instance.leadMoneyDaily += 100;
		}
		else if (savePurchaseId == IapManagerKong.iapTournBoost)
		{
			GameManager.Instance.iapTournBoost = true;

			GameManager.Instance.statMoneySpent += 5;
			GameManager.Instance.leadMoneyDaily += 5;

			// The boost panel is hidden before updateButtons, so the tournament buttons are
			// rebuilt after iapTournBoost is already true.
			UIManager.Instance.tournBoostPanel.SetActive(false);
			tournPanel.updateButtons();
		}
		else if (savePurchaseId == IapManagerKong.iapStarterPack)
		{
			// Sets the pack flag, adds fixed gold, resBps and gems, hides the pack panel and this
			// pack's button, and then advances two hero towers.
			GameManager.Instance.iapStarterPack = true;

			GameManager.Instance.resGold += 5000;
			GameManager.Instance.resBps += 150;
			GameManager.Instance.resGems += 150;

			GameManager.Instance.statMoneySpent += 8;
			GameManager.Instance.leadMoneyDaily += 8;

			UIManager.Instance.packPanelMain.SetActive(false);
			UIManager.Instance.packStarterButton.SetActive(false);

			// An unlocked tower gains 5 tier points and can rise at most one tier per purchase.
			// For example, with currTierAmt 8, nextTierAmt 10 and tierLevel 2, the amount becomes
			// 13, which is at least 10. So tierLevel becomes 3, lastTierAmt becomes 10 and
			// nextTierAmt becomes 10 + 5*3 = 25.
			Tower ranger = TowerManager.Instance.ranger;
			bool newTowerLevel = false;
			bool newTower = false;
			if (ranger.isUnlocked)
			{
				ranger.currTierAmt += 5;
				if (ranger.currTierAmt >= ranger.nextTierAmt)
				{
					newTowerLevel = true;
					ranger.tierLevel++;
					ranger.lastTierAmt = ranger.nextTierAmt;
					ranger.nextTierAmt += (5 * ranger.tierLevel);
				}
			}
			else
			{
				// A locked tower is unlocked at tier 1 and counted in statHeroesUnlocked. Its
				// currTierAmt is left unchanged on this path.
				newTower = true;
				ranger.isUnlocked = true;
				ranger.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			Tower assassin = TowerManager.Instance.assassin;
			bool newTowerLevel2 = false;
			bool newTower2 = false;
			if (assassin.isUnlocked)
			{
				assassin.currTierAmt += 5;
				if (assassin.currTierAmt >= assassin.nextTierAmt)
				{
					newTowerLevel2 = true;
					assassin.tierLevel++;
					assassin.lastTierAmt = assassin.nextTierAmt;
					assassin.nextTierAmt += (5 * assassin.tierLevel);
				}
			}
			else
			{
				newTower2 = true;
				assassin.isUnlocked = true;
				assassin.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			// Runs only when the ranger was unlocked or rose a tier here. It finds the lowest
			// tierLevel in ultrarareTowers, starting from 999. If that lowest tier equals the
			// ranger's new tier, heroColl4 goes up by one. For example, tiers [3, 2, 4] with the
			// ranger now at 2 give a minimum of 2, so the counter is incremented.
			if (newTower || newTowerLevel)
			{
				int newMinTier = 999;
				// If the list is empty the minimum stays 999, and the counter changes only if the
				// tower's tier is also 999.
				for (int i = 0; i < TowerManager.Instance.ultrarareTowers.Count; i++)
				{
					if (TowerManager.Instance.ultrarareTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.ultrarareTowers[i].tierLevel;
					}
				}

				if (newMinTier == ranger.tierLevel)
				{
					GameManager.Instance.heroColl4 += 1;
				}
			}

			// Same check for the assassin, using legendaryTowers and heroColl5. The two checks are
			// independent, so one purchase can raise both counters.
			if (newTower2 || newTowerLevel2)
			{
				int newMinTier = 999;
				for (int i = 0; i < TowerManager.Instance.legendaryTowers.Count; i++)
				{
					if (TowerManager.Instance.legendaryTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.legendaryTowers[i].tierLevel;
					}
				}

				if (newMinTier == assassin.tierLevel)
				{
					GameManager.Instance.heroColl5 += 1;
				}
			}
		}
		else if (savePurchaseId == IapManagerKong.iapProPack)
		{
			// Follows the starter pack pattern with larger fixed amounts. The necromancer is
			// checked against mythicTowers for heroColl6, and the warden against celestialTowers
			// for heroColl7.
			GameManager.Instance.iapProPack = true;

			GameManager.Instance.resGold += 30000;
			GameManager.Instance.resBps += 500;
			GameManager.Instance.resGems += 500;

			GameManager.Instance.statMoneySpent += 20;
			GameManager.Instance.leadMoneyDaily += 20;

			UIManager.Instance.packPanelMain.SetActive(false);
			UIManager.Instance.packProButton.SetActive(false);

			Tower necromancer = TowerManager.Instance.necromancer;
			bool newTowerLevel = false;
			bool newTower = false;
			if (necromancer.isUnlocked)
			{
				necromancer.currTierAmt += 5;
				if (necromancer.currTierAmt >= necromancer.nextTierAmt)
				{
					newTowerLevel = true;
					necromancer.tierLevel++;
					necromancer.lastTierAmt = necromancer.nextTierAmt;
					necromancer.nextTierAmt += (5 * necromancer.tierLevel);
				}
			}
			else
			{
				newTower = true;
				necromancer.isUnlocked = true;
				necromancer.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			Tower warden = TowerManager.Instance.warden;
			bool newTowerLevel2 = false;
			bool newTower2 = false;
			if (warden.isUnlocked)
			{
				warden.currTierAmt += 5;
				if (warden.currTierAmt >= warden.nextTierAmt)
				{
					newTowerLevel2 = true;
					warden.tierLevel++;
					warden.lastTierAmt = warden.nextTierAmt;
					warden.nextTierAmt += (5 * warden.tierLevel);
				}
			}
			else
			{
				newTower2 = true;
				warden.isUnlocked = true;
				warden.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			if (newTower || newTowerLevel)
			{
				int newMinTier = 999;
				for (int i = 0; i < TowerManager.Instance.mythicTowers.Count; i++)
				{
					if (TowerManager.Instance.mythicTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.mythicTowers[i].tierLevel;
					}
				}

				if (newMinTier == necromancer.tierLevel)
				{
					GameManager.Instance.heroColl6 += 1;
				}
			}

			if (newTower2 || newTowerLevel2)
			{
				int newMinTier = 999;
				for (int i = 0; i < TowerManager.Instance.celestialTowers.Count; i++)
				{
					if (TowerManager.Instance.celestialTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.celestialTowers[i].tierLevel;
					}
				}

				if (newMinTier == warden.tierLevel)
				{
					GameManager.Instance.heroColl7 += 1;
				}
			}
		}
		else if (savePurchaseId == IapManagerKong.iapEpicPack)
		{
			// Follows the same pattern, but both towers are checked against the same godTowers
			// list. Each check that passes adds one to heroColl8 and to statHeroCollections, so
			// one purchase can add up to two to each.
			GameManager.Instance.iapEpicPack = true;

			GameManager.Instance.resGold += 100000;
			GameManager.Instance.resBps += 1000;
			GameManager.Instance.resGems += 1000;

			GameManager.Instance.statMoneySpent += 35;
			GameManager.Instance.leadMoneyDaily += 35;

			UIManager.Instance.packPanelMain.SetActive(false);
			UIManager.Instance.packEpicButton.SetActive(false);

			Tower gop = TowerManager.Instance.godOfPrecision;
			bool newTowerLevel = false;
			bool newTower = false;
			if (gop.isUnlocked)
			{
				gop.currTierAmt += 5;
				if (gop.currTierAmt >= gop.nextTierAmt)
				{
					newTowerLevel = true;
					gop.tierLevel++;
					gop.lastTierAmt = gop.nextTierAmt;
					gop.nextTierAmt += (5 * gop.tierLevel);
				}
			}
			else
			{
				newTower = true;
				gop.isUnlocked = true;
				gop.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			Tower gow = TowerManager.Instance.godOfWar;
			bool newTowerLevel2 = false;
			bool newTower2 = false;
			if (gow.isUnlocked)
			{
				gow.currTierAmt += 5;
				if (gow.currTierAmt >= gow.nextTierAmt)
				{
					newTowerLevel2 = true;
					gow.tierLevel++;
					gow.lastTierAmt = gow.nextTierAmt;
					gow.nextTierAmt += (5 * gow.tierLevel);
				}
			}
			else
			{
				newTower2 = true;
				gow.isUnlocked = true;
				gow.tierLevel = 1;
				GameManager.Instance.statHeroesUnlocked += 1;
			}

			if (newTower || newTowerLevel)
			{
				int newMinTier = 999;
				for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
				{
					if (TowerManager.Instance.godTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.godTowers[i].tierLevel;
					}
				}

				if (newMinTier == gop.tierLevel)
				{
					GameManager.Instance.heroColl8 += 1;
					GameManager.Instance.statHeroCollections += 1;
				}
			}

			if (newTower2 || newTowerLevel2)
			{
				int newMinTier = 999;
				for (int i = 0; i < TowerManager.Instance.godTowers.Count; i++)
				{
					if (TowerManager.Instance.godTowers[i].tierLevel < newMinTier)
					{
						newMinTier = TowerManager.Instance.godTowers[i].tierLevel;
					}
				}

				if (newMinTier == gow.tierLevel)
				{
					GameManager.Instance.heroColl8 += 1;
					GameManager.Instance.statHeroCollections += 1;
				}
			}
		}
		else if (savePurchaseId == IapManagerKong.iapOfflinePerk)
		{
			// Turns on the offline gold flag and hides both offline gold prompts. It then pays out
			// at once, using the offline time amount that UIManager stored earlier in
			// saveOfflineTimeAmt.
			GameManager.Instance.iapOfflineGold = true;
			GameManager.Instance.statMoneySpent += 5;
			GameManager.Instance.leadMoneyDaily += 5;
			UIManager.Instance.offGoldNoIap.SetActive(false);
			UIManager.Instance.offGoldYesIap.SetActive(false);
			UIManager.Instance.doOfflineGold(UIManager.Instance.saveOfflineTimeAmt);
		}
		else if (savePurchaseId == IapManagerKong.iapSlayerBundle)
		{
			// Sets its own flag and also sets the 2x hero damage and 2x gold drop flags directly,
			// plus 250 gems. The gems are added even if those flags were already true.
			GameManager.Instance.iapSlayerBundle = true;
			GameManager.Instance.statMoneySpent += 18;
			GameManager.Instance.leadMoneyDaily += 18;

			GameManager.Instance.iap2xHeroDamage = true;
			GameManager.Instance.iap2xGoldDrop = true;
			GameManager.Instance.resGems += 250;
		}
		else if (savePurchaseId == IapManagerKong.iapProgressBundle)
		{
			// Sets its own flag plus the 2x speed flag with settings2xSpeed at 2, the rarer heroes
			// flag and 250 gems.
			GameManager.Instance.iapProgressBundle = true;
			GameManager.Instance.statMoneySpent += 22;
			GameManager.Instance.leadMoneyDaily += 22;

			GameManager.Instance.iap2xGameSpeed = true;
			GameManager.Instance.settings2xSpeed = 2f;
			GameManager.Instance.iap2xRarerHeroes = true;
			GameManager.Instance.resGems += 250;
		}
		else if (savePurchaseId == IapManagerKong.iapBountyKeys1)
		{
			// The three bounty key products differ only in the resSps amount and the money
			// counted. Each one refreshes the skill tree panel so the new resSps total is shown.
			GameManager.Instance.resSps += 10;
			GameManager.Instance.statMoneySpent += 5;
			GameManager.Instance.leadMoneyDaily += 5;
			skillTreePanel.updatePanel();
		}
		else if (savePurchaseId == IapManagerKong.iapBountyKeys2)
		{
			GameManager.Instance.resSps += 50;
			GameManager.Instance.statMoneySpent += 20;
			GameManager.Instance.leadMoneyDaily += 20;
			skillTreePanel.updatePanel();
		}
		else if (savePurchaseId == IapManagerKong.iapBountyKeys3)
		{
			GameManager.Instance.resSps += 150;
			GameManager.Instance.statMoneySpent += 50;
			GameManager.Instance.leadMoneyDaily += 50;
			skillTreePanel.updatePanel();
		}

		// These refreshes and the save run after the reward branch, so the saved data already
		// includes the grant. The save asks for a backup on every success.
		iapPanel.updatePanel();
		adIapPanel.updatePanel();
		UIManager.Instance.updateResourcePanel();
		DataManager.Instance.saveData(make_backup: true);

		//consume kongregate items
		Application.ExternalEval(@"
            kongregate.mtx.requestUserItemList(null, function(result){
                console.log('requestUserItemList result:');
                console.log(result);
                if(result.success){
                    for(var i = 0; i < result.data.length; i++ ){
                        var item = result.data[i];
                        console.log('consuming '+item.identifier+' id: '+item.id);
                        kongregate.mtx.useItemInstance(item.id, function(result){
                            console.log('consume item '+result.id+' result: '+result.success);
                        });
                     }
                }else{
                    console.log('request user items failed');
                }
            });");

		// Cleared at the end so a later success call with no new buy grants nothing.
		savePurchaseId = string.Empty;
	}

	/// <summary>
	/// Shows the "purchasing" state of the overlay. Each buy method calls it before sending the
	/// request, so the overlay is up while Kongregate's dialog is open.
	/// </summary>
	public void initiatePurchase()
    {
		Debug.Log("purchase initiated");
		UIManager.Instance.iapBlackBg.SetActive(true);
		UIManager.Instance.iapPurchasing.SetActive(true);
		UIManager.Instance.iapFailed.SetActive(false);
		UIManager.Instance.iapSuccessful.SetActive(false);
	}

	/// <summary>
	/// Called from JavaScript when the purchase result is not successful. It shows the failed state
	/// and clears the saved id, so nothing is granted and a later success call can't reuse the id.
	/// </summary>
	public void OnKongregatePurchaseResultFailed(string notUsed)
	{
		Debug.Log("purchase failed");
		UIManager.Instance.iapBlackBg.SetActive(true);
		UIManager.Instance.iapPurchasing.SetActive(false);
		UIManager.Instance.iapFailed.SetActive(true);
		UIManager.Instance.iapSuccessful.SetActive(false);

		savePurchaseId = string.Empty;
	}


    

    /// <summary>
    /// Opens Kongregate's kred purchase dialog with the "offers" argument. If the player isn't
    /// logged in, it shows the registration box instead and returns without opening the dialog.
    /// </summary>
    public void getKongKreds()
    {
		if(!LoginManager.Instance.PlayerLoggedIntoKongregate)
        {
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		Debug.Log("open kong offers");
		// ExternalCall passes the function name and its argument separately, while the other
		// methods build whole scripts with ExternalEval.
		Application.ExternalCall("kongregate.mtx.showKredPurchaseDialog", "offers");
    }

	/// <summary>
	/// Every buy method follows this pattern. A logged-out player gets the registration box and
	/// nothing else changes. Otherwise the overlay is shown, the product id is saved and the
	/// Kongregate purchase is requested.
	/// </summary>
	public void buy2xGameSpeed()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		// The id must be saved before the script runs, because the success handler reads
		// savePurchaseId when the JavaScript result comes back.
		initiatePurchase();
		savePurchaseId = IapManagerKong.iap2xGameSpeed;
        
		// The item id inside the array must equal the static field for this product. The callback
		// sends an empty string to the success or failure handler on the GameObject named
		// 'IapManagerKong', depending on result.success.
		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.2xgamespeed'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the 2x gold drop product. Its success branch sets the flag and adds 100 gems.
	/// </summary>
	public void buy2xGoldDrop()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iap2xGoldDrop;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.2xgolddrop'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the 2x hero damage product. Its success branch sets the flag and adds 100
	/// gems.
	/// </summary>
	public void buy2xHeroDamage()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iap2xHeroDamage;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.2xherodamage'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the rarer heroes product. Its success branch sets the flag and adds 200 gems.
	/// </summary>
	public void buy2xRarerHeroes()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iap2xRarerHeroes;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.2xrarerheroes'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow, saving and requesting the res1 product id.
	/// </summary>
	public void buyRes1()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes1;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res1'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for res2, whose reward reads the index 1 values from iapPanel.
	/// </summary>
	public void buyRes2()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes2;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res2'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for res3, whose reward comes from iapPanel or adIapPanel depending on which one is
	/// active when the result arrives.
	/// </summary>
	public void buyRes3()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes3;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res3'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for res4, which grants iapPanel's index 3 values.
	/// </summary>
	public void buyRes4()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes4;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res4'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for res5, which grants iapPanel's index 4 values.
	/// </summary>
	public void buyRes5()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes5;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res5'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for res6, which grants iapPanel's index 5 values.
	/// </summary>
	public void buyRes6()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapRes6;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.res6'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the tournament boost. Its success branch hides the boost panel and refreshes
	/// the tournament buttons.
	/// </summary>
	public void buyTournBoost()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapTournBoost;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.tournboost'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }



	/// <summary>
	/// Same flow for the starter pack, whose success branch also advances the ranger and assassin
	/// towers.
	/// </summary>
	public void buyStarterPack()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapStarterPack;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.starterpack'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the pro pack, whose success branch advances the necromancer and warden towers.
	/// </summary>
	public void buyProPack()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapProPack;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.propack'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the epic pack, whose success branch advances the two towers checked against
	/// godTowers.
	/// </summary>
	public void buyEpicPack()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapEpicPack;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.epicpack'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the offline perk. Its success branch pays out the stored offline time right
	/// away.
	/// </summary>
	public void buyOfflinePerk()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapOfflinePerk;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.offlineperk'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the slayer bundle, which grants two flags plus gems on success.
	/// </summary>
	public void buySlayerBundle()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapSlayerBundle;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.slayerbundle'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the progress bundle, which grants the speed and rarer heroes flags plus gems
	/// on success.
	/// </summary>
	public void buyProgressBundle()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapProgressBundle;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.progressbundle'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the smallest bounty key product, adding 10 resSps on success.
	/// </summary>
	public void buyBountyKeys1()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapBountyKeys1;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.bountykeys1'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the middle bounty key product, adding 50 resSps on success.
	/// </summary>
	public void buyBountyKeys2()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapBountyKeys2;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.bountykeys2'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

	/// <summary>
	/// Same flow for the largest bounty key product, adding 150 resSps on success.
	/// </summary>
	public void buyBountyKeys3()
    {
		if (!LoginManager.Instance.PlayerLoggedIntoKongregate)
		{
			Application.ExternalEval(@"
                kongregate.services.showRegistrationBox();
            ");
			return;
		}

		initiatePurchase();
		savePurchaseId = IapManagerKong.iapBountyKeys3;

		Application.ExternalEval(
			@"
	            kongregate.mtx.purchaseItems(['ihtd.bountykeys3'], function(result){
	                var unityObject = kongregateUnitySupport.getUnityObject();
	                if(result.success){
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultSuccess', '');
	                }else{
	                    unityObject.SendMessage('IapManagerKong', 'OnKongregatePurchaseResultFailed', '');
	                }
	            });");
    }

}
