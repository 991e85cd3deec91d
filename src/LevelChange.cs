/*
 * Drives a level-selection popup. Once the shared initialiser has finished, it spawns one
 * LevelItem per entry in the level list, tags each with its list index and selects the level saved
 * in prefs. Item clicks call ChangeLevel, which highlights that item, resets the others, writes
 * either the unlock requirement or the kill goal into the description, and dims the play label for
 * locked levels. StartGame reads the index and lock flag left by the last ChangeLevel, so a
 * selection must happen before it can load a level.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelChange : PopupBase
{
    public Text playLabel;
    public Text playLabelInLevelChange;
    public Text backLabel;
    public Text discriptionLabel;

    public GameObject levelItemsRoot;

    private int activeLevel;
    private string activeLevelName;
    private bool canPlay;
    private bool isOpenLevelChange;
    public GameObject playBTNImage;
    public GameObject playBTNImageInLevelChange;
    private bool currentLevelLock;

    /// <summary>
    /// If the initialiser has not finished, Init is deferred by subscribing to its event; otherwise
    /// it runs at once. OnDisable unsubscribes, so a disabled popup is not initialised later.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        if (!StartInitialiser.isInitiate)
            StartInitialiser.AllInitEvent += Init;
        else
            Init();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        StartInitialiser.AllInitEvent -= Init;
    }

    public override void Init()
    {
        backLabel.font = FontSelector.GetFont();
        discriptionLabel.font = FontSelector.GetFont();

        backLabel.text = Words.GetWords("back").ToUpper();

        base.Init();

        // Each level list entry gets one item, and its index i becomes the item's id, which
        // ChangeLevel compares against and which indexes levelList.
        for (int i = 0; i < StartInitialiser.Instance._levelData.levelList.Count; i++)
        {
            GameObject GO = Instantiate(StartInitialiser.Instance._levelData.levelList[i].levelItem);
            GO.GetComponent<LevelItem>()._id = i;
            GO.transform.SetParent(levelItemsRoot.transform);
            // Resets x and y scale to 1 after reparenting under the layout root.
            GO.transform.localScale = Vector2.one;
        }

        // Reselects the last saved active level with its current locked state, so the popup opens
        // with that item highlighted.
        ChangeLevel(Prefs.GetIntPrefs(Prefs.activeLevel), StartInitialiser.Instance._levelData.IsLockLevel(Prefs.GetIntPrefs(Prefs.activeLevel)));
    }

    private void StartActiveLevel()
    {
    }

    public void OpenChangeLevel()
    {
        MainMenu.Instance.lightings.SetActive(false);
        // This flag is read only by StartAfterInterstitial, which loads a level only while the
        // popup is open.
        isOpenLevelChange = true;
        StartActiveLevel();
        OpenPopup();
        UIController.Instance.m_NoAdsWindow.OpenNoAdsWindow();
    }

    public void CloseChangeLevel()
    {
        MainMenu.Instance.lightings.SetActive(true);
        isOpenLevelChange = false;
        ClosePopup();
    }

    public void ComingSoon() {
        discriptionLabel.text = Words.GetWords("comingSoon").ToUpper();
    }

    /// <summary>
    /// Records the chosen index for StartGame, then restyles every child item: for example,
    /// choosing id 2 animates item 2 and resets all the others.
    /// </summary>
    public void ChangeLevel(int _id, bool isLock)
    {
        activeLevel = _id;

        for (int i = 0; i < levelItemsRoot.transform.childCount; i++)
        {
            // Unselected items get the inactive sprite, lose the selection marker and return to
            // scale 1, undoing an earlier AnimateLevelBtn.
            if (levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>()._id != _id)
            {
                levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>().bgImage.sprite = levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>().noActiveSprite;
                levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>().changeSprite.SetActive(false);
                levelItemsRoot.transform.GetChild(i).transform.localScale = Vector2.one;
            }
            else
            {
                levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>().AnimateLevelBtn();
                levelItemsRoot.transform.GetChild(i).transform.GetComponent<LevelItem>().changeSprite.SetActive(true);
            }
        }

        if (isLock)
        {
            currentLevelLock = true;
            // The requirement text uses the previous level's killEnemiesToOpenLevel (index _id -
            // 1), so selecting id 2 shows levelList[1]'s count; a locked selection therefore needs
            // _id of at least 1.
            discriptionLabel.text = Words.GetWords("forOpenLevel").ToUpper() + " " + StartInitialiser.Instance._levelData.levelList[_id - 1].killEnemiesToOpenLevel.ToString() + " " + Words.GetWords("forOpenLevel2").ToUpper();
            canPlay = false;
            // Only the alpha changes, to half, so the play label looks disabled.
            playLabelInLevelChange.color = new Color(playLabelInLevelChange.color.r, playLabelInLevelChange.color.g, playLabelInLevelChange.color.b, 0.5f);
        }
        else
        {
            currentLevelLock = false;
            // The bonus key is suffixed with the id, such as bonusDisable + "2". A stored 1
            // replaces the kill-goal text with the already-claimed text.
            if (Prefs.GetIntPrefs(Prefs.bonusDisable + _id.ToString()) == 1)
                discriptionLabel.text = Words.GetWords("bonusAlrady").ToUpper();
            else
                discriptionLabel.text = Words.GetWords("destroy").ToUpper() + " " + StartInitialiser.Instance._levelData.levelList[_id].mustKillingEnemies.ToString() + " " + Words.GetWords("destroyDiscription").ToUpper();          

            // Only unlocked selections are written to newActiveLevel; the activeLevel pref is
            // written only when a level is actually started.
            Prefs.SetIntPrefs(Prefs.newActiveLevel, _id);
            canPlay = true;
            playLabelInLevelChange.color = new Color(playLabelInLevelChange.color.r, playLabelInLevelChange.color.g, playLabelInLevelChange.color.b, 1f);
        }
    }

    public void StartGame()
    {
        // Nothing happens if the last ChangeLevel picked a locked level. Otherwise the scene name
        // is passed through LoadingScene's static field before the loading scene itself is loaded.
        if (!currentLevelLock)
        {
            LoadingScene.sceneName = StartInitialiser.Instance._levelData.levelList[activeLevel].sceneName;
            Prefs.SetIntPrefs(Prefs.activeLevel, activeLevel);
            SceneManager.LoadScene("LoadingScene");
        }
          
    }

    private void StartAfterInterstitial()
    {
        // Same hand-off as StartGame, but gated on the popup being open rather than on the lock
        // flag, and taking the scene name from activeLevelName.
        if(isOpenLevelChange)
        {
            LoadingScene.sceneName = activeLevelName;
            Prefs.SetIntPrefs(Prefs.activeLevel, activeLevel);

            SceneManager.LoadScene("LoadingScene");
            
        }
    }
}
