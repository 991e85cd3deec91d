using UnityEngine;

/// <summary>
/// Reads the leaderboard rivals from Resources/Leaderboard.json.
/// </summary>
public class DataManager : MonoBehaviour
{
    public PlayerInformation informationFromJson;

    /// <summary>
    /// Reads the file afresh on every call, so the player entry that LeaderboardMain adds to the
    /// list is gone the next time.
    /// </summary>
    public void ReadJSON()
    {
        informationFromJson = JsonUtility.FromJson<PlayerInformation>(Resources.Load<TextAsset>("Leaderboard").text);
    }
}
