/*
 * Persists the game to PlayerPrefs as strings: GameManager's serialized state, one string per
 * tower keyed by its list index, and the tutorial step. The TowerNData fields are reached by
 * reflection through towerDataField, so the loop bounds and the field names must stay in step.
 * saveData pulls fresh strings from GameManager and each tower, mirrors them into the fields,
 * optionally writes backup copies, then flushes everything with one PlayerPrefs.Save.
 */
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Keeps the save in PlayerPrefs: the GameManager's data, each tower's data by its index in
/// TowerManager.listTowers, and the tutorial step. Everything is loaded in Awake, before
/// SceneLoadManager.Start restores it.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    public string GameManagerData;
    /// <summary>
    /// These are set by name via reflection, so a field must exist for every index written;
    /// Tower0Data to Tower50Data cover indices 0 to 50.
    /// </summary>
    public string Tower0Data, Tower1Data, Tower2Data, Tower3Data, Tower4Data, Tower5Data,
        Tower6Data, Tower7Data, Tower8Data, Tower9Data, Tower10Data, Tower11Data, Tower12Data,
        Tower13Data, Tower14Data, Tower15Data, Tower16Data, Tower17Data, Tower18Data,
        Tower19Data, Tower20Data, Tower21Data, Tower22Data, Tower23Data, Tower24Data,
        Tower25Data, Tower26Data, Tower27Data, Tower28Data, Tower29Data, Tower30Data,
        Tower31Data, Tower32Data, Tower33Data, Tower34Data, Tower35Data, Tower36Data,
        Tower37Data, Tower38Data, Tower39Data, Tower40Data, Tower41Data, Tower42Data,
        Tower43Data, Tower44Data, Tower45Data, Tower46Data, Tower47Data, Tower48Data,
        Tower49Data, Tower50Data;
    public int onTutNum; //0 new player, 1-6 tutorial steps, 99 done

    private void Awake()
    {
        Instance = this;
        GameManagerData = PlayerPrefs.GetString("GameManagerData", "");
        // The inclusive bound loads 51 slots, and a key that was never saved yields the empty
        // string.
        for (int i = 0; i <= 50; i++)
        {
            towerDataField(i).SetValue(this, PlayerPrefs.GetString("Tower" + i + "Data", ""));
        }
        onTutNum = PlayerPrefs.GetInt("onTutNum", 0);
    }

    private FieldInfo towerDataField(int towerNum)
    {
        // GetField with only a name searches public members, which is why these fields must stay
        // public.
        return GetType().GetField("Tower" + towerNum + "Data");
    }

    /// <summary>
    /// Writes the whole game; with make_backup a second copy goes under the Backup keys.
    /// </summary>
    public void saveData(bool make_backup)
    {
        GameManagerData = GameManager.Instance.saveData();
        PlayerPrefs.SetString("GameManagerData", GameManagerData);
        if (make_backup)
        {
            PlayerPrefs.SetString("BackupGameManagerData", GameManagerData);
        }
        // The key follows the tower's position in listTowers, not the tower itself.
        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            string towerData = TowerManager.Instance.listTowers[i].saveData();
            towerDataField(i).SetValue(this, towerData);
            PlayerPrefs.SetString("Tower" + i + "Data", towerData);
            if (make_backup)
            {
                PlayerPrefs.SetString("BackupTower" + i + "Data", towerData);
            }
        }
        PlayerPrefs.SetInt("onTutNum", onTutNum);
        if (make_backup)
        {
            PlayerPrefs.SetInt("BackupOnTutNum", onTutNum);
        }
        // One Save flushes every key set above, the main and backup copies together.
        PlayerPrefs.Save();
    }

    public void updatePlayfabDisplayName(string _name)
    {
        // The callbacks run after this method has returned, and the result is only logged.
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = _name }, result =>
        {
            Debug.Log("display name updated: " + result.DisplayName);
        }, error =>
        {
            Debug.Log("failed to update display name");
        });
    }
}
