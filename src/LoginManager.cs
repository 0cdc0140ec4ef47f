using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Signs the player in: asks the Kongregate page for its user, and logs in to PlayFab with a custom
/// id made once and kept in PlayerPrefs, so the same player comes back on every start.
/// </summary>
public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    public bool isConnectedPlayfab;
    public string playFabID;
    public bool PlayerLoggedIntoKongregate;
    public string KongregateUsername;

    private void Awake()
    {
        Instance = this;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // The page answers through OnKongregateAPILoaded; a guest gets no answer.
            Application.ExternalCall("kongregateUnitySupport.initAPI", gameObject.name, "OnKongregateAPILoaded");
        }
        loginToPlayFab();
    }

    /// <summary>
    /// The page's answer, "userId|username|token".
    /// </summary>
    public void OnKongregateAPILoaded(string userInfo)
    {
        string[] parts = userInfo.Split('|');
        KongregateUsername = parts[1];
        PlayerLoggedIntoKongregate = true;
    }

    public void loginToPlayFab()
    {
        string customId = PlayerPrefs.GetString("PlayFabCustomId", "");
        if (customId == string.Empty)
        {
            customId = Guid.NewGuid().ToString();
            PlayerPrefs.SetString("PlayFabCustomId", customId);
            PlayerPrefs.Save();
        }
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = customId, CreateAccount = true }, result =>
        {
            playFabID = result.PlayFabId;
            isConnectedPlayfab = true;
        }, error =>
        {
            Debug.Log("failed to log in to playfab: " + error.GenerateErrorReport());
            isConnectedPlayfab = false;
        });
    }
}
