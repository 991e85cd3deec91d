/*
 * Shows a leaderboard popup in which the local player's saved kill count is ranked among entries
 * read from JSON. Labels and fonts are set in Init, which waits for StartInitialiser's event when
 * startup hasn't finished. Opening builds one row per sorted entry and remembers the player's row.
 * A delayed coroutine then scrolls to that row, and closing destroys the rows so the next opening
 * rebuilds them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class LeaderboardMain : PopupBase
{
    public Text rankLabel, nameLabel, killLabel,
        mainLabel, ratingLabel;
    public ScrollRect scrollRect;
    public GameObject leaderboardList;
    public LeaderboardItem leaderboardItemPrefab;
    private int tmpKill;
    private Transform playerItem;
    private List<PlayerInformation.playerLists> _tmpList =
            new List<PlayerInformation.playerLists>();
    /// <summary>
    /// When startup isn't finished, Init is deferred to AllInitEvent; OnDisable removes that
    /// subscription so a hidden popup isn't initialised later.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (!StartInitialiser.isInitiate)
        {
            StartInitialiser.AllInitEvent += this.Init;
            return;
        }

        this.Init();
    }
    public override void OnDisable()
    {
        base.OnDisable();
        StartInitialiser.AllInitEvent -= this.Init;
    }
    public override void Init()
    {
        tmpKill = Prefs.GetIntPrefs(Prefs.allKillEnemiesCount);
        ratingLabel.font = FontSelector.GetFont();
        rankLabel.font = FontSelector.GetFont();
        nameLabel.font = FontSelector.GetFont();
        killLabel.font = FontSelector.GetFont();
        mainLabel.font = FontSelector.GetFont();
        ratingLabel.text = Words.GetWords("rating").ToUpper();
        rankLabel.text = Words.GetWords("rank").ToUpper();
        nameLabel.text = Words.GetWords("nameLeaderboard").ToUpper();
        killLabel.text = Words.GetWords("kill").ToUpper();
        mainLabel.text = Words.GetWords("leaderboard").ToUpper();
        GetPlayerInfo();
        base.Init();
    }
    /// <summary>
    /// Fills the shared PlayerInfo.myInfo entry from saved prefs, using the kill count that Init
    /// read into tmpKill.
    /// </summary>
    public void GetPlayerInfo()
    {
        PlayerInfo.myInfo.id = 0;
        PlayerInfo.myInfo.namePlayer = Prefs.GetStringPrefs(Prefs.nickName);
        PlayerInfo.myInfo.value = tmpKill;
        PlayerInfo.myInfo.player = true;
    }
    public void OpenLeaderboard()
    {
        CreateLeaderBoard();
        OpenPopup();
        StartCoroutine(ChangeScrollPosition());
    }
    /// <summary>
    /// Needs playerItem, which CreateLeaderBoard sets. The wait lets the new rows be laid out
    /// before scrolling. For rank index 19 of 40 rows, 20 / 40 = 0.5, so the position is 1 - 0.5 =
    /// 0.5; indices below 8 keep the list at the top.
    /// </summary>
    IEnumerator ChangeScrollPosition()
    {
        yield return new WaitForSeconds(0.2f);
        float normalizePosition =
            (float)(playerItem.GetComponent<LeaderboardItem>().id + 1) /
                    (float)_tmpList.Count;
        if (playerItem.GetComponent<LeaderboardItem>().id < 8)
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 1f - normalizePosition;
        }
    }
    public void CloseLeaderboard()
    {
        DestroyList();
        UIController.Instance.m_NoAdsWindow.OpenNoAdsWindow();
        ClosePopup();
    }
    /// <summary>
    /// Every entry not marked as the player gets a random value from 0 to 299, since the upper
    /// bound of the int Random.Range is excluded. The list is then sorted by value from highest to
    /// lowest, and the loop index becomes each row's rank.
    /// </summary>
    void CreateLeaderBoard()
    {
        StartInitialiser.Instance._DataManager.ReadJSON();
        GetPlayerInfo();
        _tmpList = StartInitialiser.Instance._DataManager
                                            .informationFromJson.playerList;
        _tmpList.Add(PlayerInfo.myInfo);
        for (int i = 0; i < _tmpList.Count; i++)
        {
            if (_tmpList[i].player == false)
            {
                int value = UnityEngine.Random.Range(0, 300);
                _tmpList[i].value = value;
            }
        }
        var order = _tmpList.OrderByDescending(item => item.value);
        int id = 0;
        foreach (var item in order)
        {
            LeaderboardItem leaderboardItem = Instantiate(
                leaderboardItemPrefab, leaderboardList.transform.localPosition,
                Quaternion.identity,
                leaderboardList.transform);
            leaderboardItem.transform.SetParent(leaderboardList.transform);

            leaderboardItem.id = id;
            leaderboardItem.idlabel.text = (id + 1).ToString();
            leaderboardItem.nameLabel.text = item.namePlayer;
            leaderboardItem.killLabel.text = item.value.ToString();
            if (item.player == true)
            {
                leaderboardItem.player = true;
                leaderboardItem.playerBack.SetActive(true);
                playerItem = leaderboardItem.transform;
            }
            // Hiding the background on even indices gives alternating row shading.
            if (id % 2 == 0)
                leaderboardItem.back.GetComponent<Image>().enabled = false;
            id++;
        }
        Prefs.SetIntPrefs(Prefs.firstOpenLeaderboard, 1);
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop and
    /// every row is removed.
    /// </summary>
    void DestroyList()
    {
        for (int i = 0; i < leaderboardList.transform.childCount; i++)
        {
            Destroy(leaderboardList.transform.GetChild(i).gameObject);
        }
    }
}
