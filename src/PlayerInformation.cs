using System.Collections.Generic;

/// <summary>
/// Shape of Resources/Leaderboard.json: the rows of the leaderboard.
/// </summary>
[System.Serializable]
public class PlayerInformation
{
    public List<playerLists> playerList;

    [System.Serializable]
    public class playerLists
    {
        public int id;
        public string namePlayer;
        public int value;
        public bool player;
    }
}
