/// <summary>
/// The player's own leaderboard row, filled by LeaderboardMain.
/// </summary>
public class PlayerInfo
{
    public static PlayerInformation.playerLists myInfo = new PlayerInformation.playerLists();
}
