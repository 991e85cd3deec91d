using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row; LeaderboardMain fills it.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
    public int id;
    public Text idlabel;
    public Text nameLabel;
    public Text killLabel;
    public bool player;
    public GameObject playerBack;
    public GameObject back;
}
