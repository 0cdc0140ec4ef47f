/*
 * Shows six PlayFab statistic leaderboards in one tabbed panel. Each is fetched with a chain of
 * two asynchronous requests, and the selected one is drawn into a fixed pool of row cells.
 * Enabling the panel and clicking a tab both go through updatePanel. Depending on UIManager's
 * shared timer and six loaded flags, it starts a full refresh, keeps the loading panel up, or
 * draws the selected tab from cached lists. updateLeaderboards clears the caches and sends one
 * top-of-board request per statistic. Each reply sends a second request and, when that ends, sets
 * its statistic's flag, and Update polls the flags to draw once all six are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Every public reference below is used without a null check, so each must be assigned before the
/// panel is enabled.
/// </summary>
public class LeaderboardsPanel : MonoBehaviour {
	/// <summary>
	/// Three alternative views: the filled table, a not-connected message and a loading indicator.
	/// </summary>
	public GameObject leaderboardsPanel;
	public GameObject notConnectedPanel;
	public GameObject loadingPanel;

	/// <summary>
	/// Only the Highest Wave reply writes these two texts. If that request fails, they keep
	/// whatever they showed before.
	/// </summary>
	public Text seasonText;
	public Text endSeasonText;

	/// <summary>
	/// Selected tab index: 0 Highest Wave, 1 Total Waves, 2 Enemies Killed, 3 Challenge Map Kills,
	/// 4 Epic Boss Kills, 5 Orc Horde Kills. clickedButton and updatePanel use this same order. It
	/// starts at 0, so the first draw shows Highest Wave.
	/// </summary>
	private int onLeaderboard = 0;
	public Text buttonHighestWaveText;
	public Text buttonTotalWavesText;
	public Text buttonEnemiesKilledText;
	public Text buttonChallengeMapText;
	public Text buttonEpicBossText;
	public Text buttonOrcHordeText;
	/// <summary>
	/// Moved by clickedButton onto the selected button, raised 2 units.
	/// </summary>
	public GameObject selectedBg;
	public GameObject buttonHighestWave;
	public GameObject buttonTotalWaves;
	public GameObject buttonEnemiesKilled;
	public GameObject buttonChallengeMap;
	public GameObject buttonEpicBoss;
	public GameObject buttonOrcHorde;
	/// <summary>
	/// Reused row views, where cell i shows row i of the selected statistic's lists. The pool needs
	/// at least as many cells as the longest list, which is up to 34: 25 top rows plus 9 from the
	/// second request.
	/// </summary>
	public List<LeaderboardsCell> listCells;

	/// <summary>
	/// Four parallel lists per statistic: one-based rank, display name (or the ID when there is
	/// none), PlayFab ID and stat value. Every callback adds to all four together, so index i in
	/// each describes the same row. The top rows come first in rank order, then the second
	/// request's rows.
	/// </summary>
	private List<int> listHighestWavePos = new List<int>();
	private List<string> listHighestWaveName = new List<string>();
	private List<string> listHighestWaveId = new List<string>();
	private List<int> listHighestWaveVal = new List<int>();

	/// <summary>
	/// Same four-list layout for Total Waves. The following groups repeat it for Enemies Killed,
	/// Challenge Map, Epic Boss and Orc Horde.
	/// </summary>
	private List<int> listTotalWavesPos = new List<int>();
	private List<string> listTotalWavesName = new List<string>();
	private List<string> listTotalWavesId = new List<string>();
	private List<int> listTotalWavesVal = new List<int>();

	private List<int> listEnemiesKilledPos = new List<int>();
	private List<string> listEnemiesKilledName = new List<string>();
	private List<string> listEnemiesKilledId = new List<string>();
	private List<int> listEnemiesKilledVal = new List<int>();

	private List<int> listChallengeMapPos = new List<int>();
	private List<string> listChallengeMapName = new List<string>();
	private List<string> listChallengeMapId = new List<string>();
	private List<int> listChallengeMapVal = new List<int>();

	private List<int> listEpicBossPos = new List<int>();
	private List<string> listEpicBossName = new List<string>();
	private List<string> listEpicBossId = new List<string>();
	private List<int> listEpicBossVal = new List<int>();

	private List<int> listOrcHordePos = new List<int>();
	private List<string> listOrcHordeName = new List<string>();
	private List<string> listOrcHordeId = new List<string>();
	private List<int> listOrcHordeVal = new List<int>();

	/// <summary>
	/// Overlays placed on the player's own row: the Top25 one when its rank is 25 or better, the
	/// NearYou one otherwise.
	/// </summary>
	public GameObject highlightCellTop25;
	public GameObject highlightCellNearYou;

	/// <summary>
	/// False from the start of a refresh until that statistic's request chain ends, whether it
	/// succeeds or fails. All six must be true before updatePanel draws.
	/// </summary>
	private bool loadedHighestWave = false;
	private bool loadedTotalWaves = false;
	private bool loadedEnemiesKilled = false;
	private bool loadedChallengeMap = false;
	private bool loadedEpicBoss = false;
	private bool loadedOrcHorde = false;
	/// <summary>
	/// Chooses each statistic's second request. A flag becomes true when the player's ID is among
	/// the up-to-29 rows of the first reply, not only the 25 that are stored.
	/// </summary>
	private bool inTop25HighestWave = false;
	private bool inTop25TotalWaves = false;
	private bool inTop25EnemiesKilled = false;
	private bool inTop25ChallengeMap = false;
	private bool inTop25EpicBoss = false;
	private bool inTop25OrcHorde = false;

	/// <summary>
	/// Runs each time the panel's GameObject becomes active. Hiding all three views first keeps the
	/// previous opening's view from showing while the connection is checked. When not connected, no
	/// request is made and the cached lists stay as they were.
	/// </summary>
	void OnEnable() {
		leaderboardsPanel.SetActive(false);
		notConnectedPanel.SetActive(false);
		loadingPanel.SetActive(false);
		// When connected, updatePanel decides between refreshing, waiting and drawing from the
		// cache.
		if(LoginManager.Instance.isConnectedPlayfab) {
			updatePanel();
		} else {
			notConnectedPanel.SetActive(true);
			return;
		}
	}

	/// <summary>
	/// _tab must be 0 to 5. Other values leave every label white and selectedBg where it was.
	/// </summary>
	public void clickedButton(int _tab) {
		// Any int is stored as given. With a value outside 0 to 5, updatePanel draws no rows but
		// still shows the empty table.
		onLeaderboard = _tab;
		if(onLeaderboard == 0) {
			// Example: a button at local (120, -40) puts selectedBg at (120, -38). Assigning the
			// Vector2 sets the z of localPosition to 0.
			selectedBg.transform.localPosition = new Vector2(buttonHighestWave.transform.localPosition.x, buttonHighestWave.transform.localPosition.y + 2f);
			buttonHighestWaveText.color = UIManager.colorGreen;
		} else {
			buttonHighestWaveText.color = UIManager.colorWhite;
		}
		if(onLeaderboard == 1) {
			selectedBg.transform.localPosition = new Vector2(buttonTotalWaves.transform.localPosition.x, buttonTotalWaves.transform.localPosition.y + 2f);
			buttonTotalWavesText.color = UIManager.colorGreen;
		} else {
			buttonTotalWavesText.color = UIManager.colorWhite;
		}
		if(onLeaderboard == 2) {
			selectedBg.transform.localPosition = new Vector2(buttonEnemiesKilled.transform.localPosition.x, buttonEnemiesKilled.transform.localPosition.y + 2f);
			buttonEnemiesKilledText.color = UIManager.colorGreen;
		} else {
			buttonEnemiesKilledText.color = UIManager.colorWhite;
		}
		if(onLeaderboard == 3) {
			selectedBg.transform.localPosition = new Vector2(buttonChallengeMap.transform.localPosition.x, buttonChallengeMap.transform.localPosition.y + 2f);
			buttonChallengeMapText.color = UIManager.colorGreen;
		} else {
			buttonChallengeMapText.color = UIManager.colorWhite;
		}
		if(onLeaderboard == 4) {
			selectedBg.transform.localPosition = new Vector2(buttonEpicBoss.transform.localPosition.x, buttonEpicBoss.transform.localPosition.y + 2f);
			buttonEpicBossText.color = UIManager.colorGreen;
		} else {
			buttonEpicBossText.color = UIManager.colorWhite;
		}
		if(onLeaderboard == 5) {
			selectedBg.transform.localPosition = new Vector2(buttonOrcHorde.transform.localPosition.x, buttonOrcHorde.transform.localPosition.y + 2f);
			buttonOrcHordeText.color = UIManager.colorGreen;
		} else {
			buttonOrcHordeText.color = UIManager.colorWhite;
		}
		// If the shared timer has reached 60, a tab click starts a refresh of all six statistics
		// rather than just redrawing.
		updatePanel();
	}

	/// <summary>
	/// Decides, in order: refresh if the timer is due, wait if any statistic is still loading,
	/// otherwise draw the selected tab from the cached lists.
	/// </summary>
	private void updatePanel() {
		// updateLeaderboards sets this timer back to 0, so another refresh from here needs it to
		// reach 60 again.
		if(UIManager.Instance.updateLeaderboardTimer >= 60f) {
			// Starts the refresh and shows the loading panel. The draw itself happens later, from
			// Update.
			updateLeaderboards();
		} else if(!loadedHighestWave || !loadedTotalWaves || !loadedEnemiesKilled || !loadedChallengeMap || !loadedEpicBoss || !loadedOrcHorde) {
			// A refresh is still in flight: the loading panel stays up until Update draws its lists.
			loadingPanel.SetActive(true);
		} else {
			// Cells and highlights are hidden first, so none keeps a row of another leaderboard.
			for(int i = 0; i < listCells.Count; i++) {
				listCells[i].gameObject.SetActive(false);
			}
			highlightCellTop25.SetActive(false);
			highlightCellNearYou.SetActive(false);
			// Each branch copies row i of the selected lists into listCells[i], so cell order
			// follows list order: ranks 1 to 25, then the second request's rows.
			if(onLeaderboard == 0) {
				for(int i = 0; i < listHighestWavePos.Count; i++) {
					updateTableCell(listCells[i], listHighestWavePos[i], listHighestWaveName[i], listHighestWaveId[i], listHighestWaveVal[i]);
				}
			} else if(onLeaderboard == 1) {
				for(int i = 0; i < listTotalWavesPos.Count; i++) {
					updateTableCell(listCells[i], listTotalWavesPos[i], listTotalWavesName[i], listTotalWavesId[i], listTotalWavesVal[i]);
				}
			} else if(onLeaderboard == 2) {
				for(int i = 0; i < listEnemiesKilledPos.Count; i++) {
					updateTableCell(listCells[i], listEnemiesKilledPos[i], listEnemiesKilledName[i], listEnemiesKilledId[i], listEnemiesKilledVal[i]);
				}
			} else if(onLeaderboard == 3) {
				for(int i = 0; i < listChallengeMapPos.Count; i++) {
					updateTableCell(listCells[i], listChallengeMapPos[i], listChallengeMapName[i], listChallengeMapId[i], listChallengeMapVal[i]);
				}
			} else if(onLeaderboard == 4) {
				for(int i = 0; i < listEpicBossPos.Count; i++) {
					updateTableCell(listCells[i], listEpicBossPos[i], listEpicBossName[i], listEpicBossId[i], listEpicBossVal[i]);
				}
			} else if(onLeaderboard == 5) {
				for(int i = 0; i < listOrcHordePos.Count; i++) {
					updateTableCell(listCells[i], listOrcHordePos[i], listOrcHordeName[i], listOrcHordeId[i], listOrcHordeVal[i]);
				}
			}
			// The tab is shown even if its lists are still empty, for example after a failed
			// request. Cells beyond the list length stay hidden.
			leaderboardsPanel.SetActive(true);
			notConnectedPanel.SetActive(false);
			loadingPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Returns right after sending the six first requests. Replies fill the lists later and in any
	/// order, since each statistic's chain runs on its own.
	/// </summary>
	private void updateLeaderboards() {
		leaderboardsPanel.SetActive(false);
		notConnectedPanel.SetActive(false);
		loadingPanel.SetActive(true);
		// Resetting the timer first makes any updatePanel call during the refresh fall into the
		// waiting branch instead of starting another refresh.
		UIManager.Instance.updateLeaderboardTimer = 0f;
		// Each flag is set when that statistic's second request answers, or when either of its
		// requests fails. Update waits until all six are set.
		loadedHighestWave = false;
		loadedTotalWaves = false;
		loadedEnemiesKilled = false;
		loadedChallengeMap = false;
		loadedEpicBoss = false;
		loadedOrcHorde = false;
		inTop25HighestWave = false;
		inTop25TotalWaves = false;
		inTop25EnemiesKilled = false;
		inTop25ChallengeMap = false;
		inTop25EpicBoss = false;
		inTop25OrcHorde = false;
		listHighestWavePos.Clear();
		listHighestWaveName.Clear();
		listHighestWaveId.Clear();
		listHighestWaveVal.Clear();
		listTotalWavesPos.Clear();
		listTotalWavesName.Clear();
		listTotalWavesId.Clear();
		listTotalWavesVal.Clear();
		listEnemiesKilledPos.Clear();
		listEnemiesKilledName.Clear();
		listEnemiesKilledId.Clear();
		listEnemiesKilledVal.Clear();
		listChallengeMapPos.Clear();
		listChallengeMapName.Clear();
		listChallengeMapId.Clear();
		listChallengeMapVal.Clear();
		listEpicBossPos.Clear();
		listEpicBossName.Clear();
		listEpicBossId.Clear();
		listEpicBossVal.Clear();
		listOrcHordePos.Clear();
		listOrcHordeName.Clear();
		listOrcHordeId.Clear();
		listOrcHordeVal.Clear();
		highlightCellTop25.SetActive(false);
		highlightCellNearYou.SetActive(false);
		// The first request asks for 29 rows from position 0. Rows 0 to 24 are stored, and all 29
		// are searched for the player.
		var requestLeaderboardHighestWave = new GetLeaderboardRequest {StatisticName = "Highest Wave", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardHighestWave, result => {
			// result.Version is shown as the season number.
			seasonText.text = "Season " + result.Version;
			// Days left count from the current day to the month's length. Example: in a 30-day
			// month on day 12 this shows "Ends in 18 days", and on day 30 it shows 0.
			int daysInMonth = DateTime.DaysInMonth(GameManager.Instance.currTime.Year, GameManager.Instance.currTime.Month);
			endSeasonText.text = "Ends in " + (daysInMonth - GameManager.Instance.currTime.Day) + " days";
			foreach(var item in result.Leaderboard) {
				// PlayFab positions start at 0, so 1 is added: position 0 becomes rank 1 and
				// position 24 becomes rank 25. Positions 25 to 28 are skipped here and come from
				// the second request when needed.
				if(item.Position < 25) {
					listHighestWavePos.Add(item.Position + 1);
					// Falls back to the ID only on null; an empty but non-null name is stored as
					// it is.
					if(item.DisplayName != null) {
						listHighestWaveName.Add(item.DisplayName);
					} else {
						listHighestWaveName.Add(item.PlayFabId);
					}
					listHighestWaveId.Add(item.PlayFabId);
					listHighestWaveVal.Add(item.StatValue);
				}
				// This check sits outside the Position < 25 test, so finding the player at rank 26
				// to 29 also sets the flag.
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25HighestWave = true;
				}
			}
			// The player was not among the first 29 rows, so up to 9 rows around the player are
			// appended after the top 25. These keep their real ranks, so if the service returns
			// ranks 96 to 104, the table goes from 25 straight to 96.
			if(!inTop25HighestWave) {
				var requestLeaderboardAroundPlayerHighestWave = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Highest Wave", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerHighestWave, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listHighestWavePos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listHighestWaveName.Add(item2.DisplayName);
						} else {
							listHighestWaveName.Add(item2.PlayFabId);
						}
						listHighestWaveId.Add(item2.PlayFabId);
						listHighestWaveVal.Add(item2.StatValue);
					}
					// The flag is set only after the rows are appended, so Update never draws this
					// statistic half filled.
					loadedHighestWave = true;
					return;
				}, error2 => {
					// On failure the flag is set anyway, and the list keeps only the top 25 rows.
					loadedHighestWave = true;
					return;
				});
			} else {
				// The player is in the first 29 rows, so the next 9 rows are fetched from position
				// 25. They become ranks 26 to 34, which covers the player's row if it was one of
				// ranks 26 to 29.
				var requestLeaderboardHighestWave2 = new GetLeaderboardRequest {StatisticName = "Highest Wave", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardHighestWave2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listHighestWavePos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listHighestWaveName.Add(item2.DisplayName);
						} else {
							listHighestWaveName.Add(item2.PlayFabId);
						}
						listHighestWaveId.Add(item2.PlayFabId);
						listHighestWaveVal.Add(item2.StatValue);
					}
					loadedHighestWave = true;
					return;
				}, error2 => {
					loadedHighestWave = true;
					return;
				});
			}
			return;
		}, error => {
			// If the first request fails, no second request is sent. The lists stay empty and this
			// tab draws with no rows.
			loadedHighestWave = true;
			return;
		});
		// Total Waves, tab 1: the same two-step chain as Highest Wave, except that the season
		// texts are not touched.
		var requestLeaderboardTotalWaves = new GetLeaderboardRequest {StatisticName = "Total Waves", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardTotalWaves, result => {
			foreach(var item in result.Leaderboard) {
				if(item.Position < 25) {
					listTotalWavesPos.Add(item.Position + 1);
					if(item.DisplayName != null) {
						listTotalWavesName.Add(item.DisplayName);
					} else {
						listTotalWavesName.Add(item.PlayFabId);
					}
					listTotalWavesId.Add(item.PlayFabId);
					listTotalWavesVal.Add(item.StatValue);
				}
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25TotalWaves = true;
				}
			}
			if(!inTop25TotalWaves) {
				var requestLeaderboardAroundPlayerTotalWaves = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Total Waves", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerTotalWaves, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listTotalWavesPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listTotalWavesName.Add(item2.DisplayName);
						} else {
							listTotalWavesName.Add(item2.PlayFabId);
						}
						listTotalWavesId.Add(item2.PlayFabId);
						listTotalWavesVal.Add(item2.StatValue);
					}
					loadedTotalWaves = true;
					return;
				}, error2 => {
					loadedTotalWaves = true;
					return;
				});
			} else {
				var requestLeaderboardTotalWaves2 = new GetLeaderboardRequest {StatisticName = "Total Waves", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardTotalWaves2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listTotalWavesPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listTotalWavesName.Add(item2.DisplayName);
						} else {
							listTotalWavesName.Add(item2.PlayFabId);
						}
						listTotalWavesId.Add(item2.PlayFabId);
						listTotalWavesVal.Add(item2.StatValue);
					}
					loadedTotalWaves = true;
					return;
				}, error2 => {
					loadedTotalWaves = true;
					return;
				});
			}
			return;
		}, error => {
			loadedTotalWaves = true;
			return;
		});
		// Enemies Killed, tab 2: the same two-step chain.
		var requestLeaderboardEnemiesKilled = new GetLeaderboardRequest {StatisticName = "Enemies Killed", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardEnemiesKilled, result => {
			foreach(var item in result.Leaderboard) {
				if(item.Position < 25) {
					listEnemiesKilledPos.Add(item.Position + 1);
					if(item.DisplayName != null) {
						listEnemiesKilledName.Add(item.DisplayName);
					} else {
						listEnemiesKilledName.Add(item.PlayFabId);
					}
					listEnemiesKilledId.Add(item.PlayFabId);
					listEnemiesKilledVal.Add(item.StatValue);
				}
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25EnemiesKilled = true;
				}
			}
			if(!inTop25EnemiesKilled) {
				var requestLeaderboardAroundPlayerEnemiesKilled = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Enemies Killed", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerEnemiesKilled, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listEnemiesKilledPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listEnemiesKilledName.Add(item2.DisplayName);
						} else {
							listEnemiesKilledName.Add(item2.PlayFabId);
						}
						listEnemiesKilledId.Add(item2.PlayFabId);
						listEnemiesKilledVal.Add(item2.StatValue);
					}
					loadedEnemiesKilled = true;
					return;
				}, error2 => {
					loadedEnemiesKilled = true;
					return;
				});
			} else {
				var requestLeaderboardEnemiesKilled2 = new GetLeaderboardRequest {StatisticName = "Enemies Killed", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardEnemiesKilled2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listEnemiesKilledPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listEnemiesKilledName.Add(item2.DisplayName);
						} else {
							listEnemiesKilledName.Add(item2.PlayFabId);
						}
						listEnemiesKilledId.Add(item2.PlayFabId);
						listEnemiesKilledVal.Add(item2.StatValue);
					}
					loadedEnemiesKilled = true;
					return;
				}, error2 => {
					loadedEnemiesKilled = true;
					return;
				});
			}
			return;
		}, error => {
			loadedEnemiesKilled = true;
			return;
		});
		// Challenge Map Kills, tab 3: the same two-step chain.
		var requestLeaderboardChallengeMap = new GetLeaderboardRequest {StatisticName = "Challenge Map Kills", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardChallengeMap, result => {
			foreach(var item in result.Leaderboard) {
				if(item.Position < 25) {
					listChallengeMapPos.Add(item.Position + 1);
					if(item.DisplayName != null) {
						listChallengeMapName.Add(item.DisplayName);
					} else {
						listChallengeMapName.Add(item.PlayFabId);
					}
					listChallengeMapId.Add(item.PlayFabId);
					listChallengeMapVal.Add(item.StatValue);
				}
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25ChallengeMap = true;
				}
			}
			if(!inTop25ChallengeMap) {
				var requestLeaderboardAroundPlayerChallengeMap = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Challenge Map Kills", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerChallengeMap, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listChallengeMapPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listChallengeMapName.Add(item2.DisplayName);
						} else {
							listChallengeMapName.Add(item2.PlayFabId);
						}
						listChallengeMapId.Add(item2.PlayFabId);
						listChallengeMapVal.Add(item2.StatValue);
					}
					loadedChallengeMap = true;
					return;
				}, error2 => {
					loadedChallengeMap = true;
					return;
				});
			} else {
				var requestLeaderboardChallengeMap2 = new GetLeaderboardRequest {StatisticName = "Challenge Map Kills", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardChallengeMap2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listChallengeMapPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listChallengeMapName.Add(item2.DisplayName);
						} else {
							listChallengeMapName.Add(item2.PlayFabId);
						}
						listChallengeMapId.Add(item2.PlayFabId);
						listChallengeMapVal.Add(item2.StatValue);
					}
					loadedChallengeMap = true;
					return;
				}, error2 => {
					loadedChallengeMap = true;
					return;
				});
			}
			return;
		}, error => {
			loadedChallengeMap = true;
			return;
		});
		// Epic Boss Kills, tab 4: the same two-step chain.
		var requestLeaderboardEpicBoss = new GetLeaderboardRequest {StatisticName = "Epic Boss Kills", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardEpicBoss, result => {
			foreach(var item in result.Leaderboard) {
				if(item.Position < 25) {
					listEpicBossPos.Add(item.Position + 1);
					if(item.DisplayName != null) {
						listEpicBossName.Add(item.DisplayName);
					} else {
						listEpicBossName.Add(item.PlayFabId);
					}
					listEpicBossId.Add(item.PlayFabId);
					listEpicBossVal.Add(item.StatValue);
				}
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25EpicBoss = true;
				}
			}
			if(!inTop25EpicBoss) {
				var requestLeaderboardAroundPlayerEpicBoss = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Epic Boss Kills", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerEpicBoss, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listEpicBossPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listEpicBossName.Add(item2.DisplayName);
						} else {
							listEpicBossName.Add(item2.PlayFabId);
						}
						listEpicBossId.Add(item2.PlayFabId);
						listEpicBossVal.Add(item2.StatValue);
					}
					loadedEpicBoss = true;
					return;
				}, error2 => {
					loadedEpicBoss = true;
					return;
				});
			} else {
				var requestLeaderboardEpicBoss2 = new GetLeaderboardRequest {StatisticName = "Epic Boss Kills", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardEpicBoss2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listEpicBossPos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listEpicBossName.Add(item2.DisplayName);
						} else {
							listEpicBossName.Add(item2.PlayFabId);
						}
						listEpicBossId.Add(item2.PlayFabId);
						listEpicBossVal.Add(item2.StatValue);
					}
					loadedEpicBoss = true;
					return;
				}, error2 => {
					loadedEpicBoss = true;
					return;
				});
			}
			return;
		}, error => {
			loadedEpicBoss = true;
			return;
		});
		// Orc Horde Kills, tab 5: the same two-step chain.
		var requestLeaderboardOrcHorde = new GetLeaderboardRequest {StatisticName = "Orc Horde Kills", StartPosition = 0, MaxResultsCount = 29};
		PlayFabClientAPI.GetLeaderboard(requestLeaderboardOrcHorde, result => {
			foreach(var item in result.Leaderboard) {
				if(item.Position < 25) {
					listOrcHordePos.Add(item.Position + 1);
					if(item.DisplayName != null) {
						listOrcHordeName.Add(item.DisplayName);
					} else {
						listOrcHordeName.Add(item.PlayFabId);
					}
					listOrcHordeId.Add(item.PlayFabId);
					listOrcHordeVal.Add(item.StatValue);
				}
				if(item.PlayFabId == LoginManager.Instance.playFabID) {
					inTop25OrcHorde = true;
				}
			}
			if(!inTop25OrcHorde) {
				var requestLeaderboardAroundPlayerOrcHorde = new GetLeaderboardAroundPlayerRequest {PlayFabId = LoginManager.Instance.playFabID, StatisticName = "Orc Horde Kills", MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboardAroundPlayer(requestLeaderboardAroundPlayerOrcHorde, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listOrcHordePos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listOrcHordeName.Add(item2.DisplayName);
						} else {
							listOrcHordeName.Add(item2.PlayFabId);
						}
						listOrcHordeId.Add(item2.PlayFabId);
						listOrcHordeVal.Add(item2.StatValue);
					}
					loadedOrcHorde = true;
					return;
				}, error2 => {
					loadedOrcHorde = true;
					return;
				});
			} else {
				var requestLeaderboardOrcHorde2 = new GetLeaderboardRequest {StatisticName = "Orc Horde Kills", StartPosition = 25, MaxResultsCount = 9};
				PlayFabClientAPI.GetLeaderboard(requestLeaderboardOrcHorde2, result2 => {
					foreach(var item2 in result2.Leaderboard){
						listOrcHordePos.Add(item2.Position + 1);
						if(item2.DisplayName != null) {
							listOrcHordeName.Add(item2.DisplayName);
						} else {
							listOrcHordeName.Add(item2.PlayFabId);
						}
						listOrcHordeId.Add(item2.PlayFabId);
						listOrcHordeVal.Add(item2.StatValue);
					}
					loadedOrcHorde = true;
					return;
				}, error2 => {
					loadedOrcHorde = true;
					return;
				});
			}
			return;
		}, error => {
			loadedOrcHorde = true;
			return;
		});
	}

	/// <summary>
	/// Shows one cell and fills it. Its only callers are in updatePanel, after both highlights have
	/// been hidden, so a highlight ends up active only on the player's own row.
	/// </summary>
	private void updateTableCell(LeaderboardsCell _cell, int _place, string _name, string _id, int _score) {
		_cell.gameObject.SetActive(true);
		// The "0" format writes the rank as a plain integer with no separators, so 1234 becomes
		// "1234".
		_cell.placeText.text = _place.ToString("0");
		_cell.nameText.text = _name;
		// The "n0" format groups thousands by the current culture and shows no decimals, so
		// 1234567 becomes "1,234,567" under an English culture.
		_cell.scoreText.text = _score.ToString("n0");
		// Matching on the ID rather than the shown name still works when two players share a name,
		// or when the name column holds an ID fallback.
		if(_id == LoginManager.Instance.playFabID) {
			// Example: rank 25 gets the Top25 highlight. Rank 27, fetched by the second page
			// request, and any row from the around-player request get the NearYou highlight.
			if(_place <= 25) {
				highlightCellTop25.SetActive(true);
				highlightCellNearYou.SetActive(false);
				highlightCellTop25.transform.localPosition = _cell.transform.localPosition;
			} else {
				highlightCellTop25.SetActive(false);
				highlightCellNearYou.SetActive(true);
				highlightCellNearYou.transform.localPosition = _cell.transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Drawing through updatePanel here checks the timer first. If it has already reached 60 again,
	/// a new refresh starts instead of a draw.
	/// </summary>
	private void Update() {
		// The loading panel is only active while a refresh is pending, so this check makes the
		// final render run once, on the first frame after all six statistics have finished both of
		// their requests. A failed request sets its flag too, so the tab shows what was loaded.
		if(loadedHighestWave && loadedTotalWaves && loadedEnemiesKilled && loadedChallengeMap && loadedEpicBoss && loadedOrcHorde && loadingPanel.activeSelf) {
			updatePanel();
		}
	}
}
