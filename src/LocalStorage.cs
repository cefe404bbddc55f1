using UnityEngine;

/// <summary>
/// Keeps the player data string in the device's preferences, so a restart finds it.
/// </summary>
public static class LocalStorage
{
    private const string PLAYER_DATA_KEY = "playerData";

    public static void SavePlayerData(string data)
    {
        PlayerPrefs.SetString(PLAYER_DATA_KEY, data);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gives "" when nothing was saved.
    /// </summary>
    public static string LoadPlayerData()
    {
        return PlayerPrefs.GetString(PLAYER_DATA_KEY, "");
    }
}
