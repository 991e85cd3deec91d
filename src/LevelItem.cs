/*
 * Represents one selectable level button. On enable it localises its name from its id, decides
 * whether it is locked from the coming-soon flag or the level data, and swaps the background,
 * shine and dark overlay to match before filling the time label and kill-info panel. A click
 * forwards the id and lock state to the level window's ChangeLevel, with coming-soon items always
 * sent as locked. AnimateLevelBtn is the selection effect that ChangeLevel triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {

    public int _id;
    public bool isLock;
    public Sprite activeSprite;
    public Sprite noActiveSprite;
    public Sprite lockedSprite;

    public Image nameShineImage;
    public Sprite lockLevelShineSprite;
    public Sprite unlockLevelShineSprite;

    public GameObject changeSprite;
    public Text levelNameLabel;
    public Image bgImage;
    public Image darkImage;
    public Text timeInfoLabel;

    public bool comingSoon;

    public KillEnemiesInfo killEnemiesInfoPanel;

    public GameObject comingSoonGameobject;

    private void Awake()
    {
        // Runs in Awake so the info panel holds this object before OnEnable calls ShowInfo.
        killEnemiesInfoPanel.levelItem = this.gameObject;
    }

    private void OnEnable()
    {
        levelNameLabel.font = FontSelector.GetFont();        
        // Ids are zero-based while the word keys start at 1, so id 0 reads "level1".
        levelNameLabel.text = Words.GetWords("level" + (_id + 1).ToString());
        
        
         // The coming-soon flag overrides the level data: the item is forced locked and gets no
         // time text.
         if (comingSoon)
        {
            comingSoonGameobject.SetActive(true);
            isLock = true;
            darkImage.gameObject.SetActive(true);

            bgImage.sprite = lockedSprite;
            nameShineImage.sprite = lockLevelShineSprite;

            timeInfoLabel.text = string.Empty;
        }
        else
        {
            comingSoonGameobject.SetActive(false);
            if (StartInitialiser.Instance._levelData.IsLockLevel(_id))
                isLock = true;
            else
                isLock = false;

            if (isLock)
            {
                darkImage.gameObject.SetActive(true);

                bgImage.sprite = lockedSprite;
                nameShineImage.sprite = lockLevelShineSprite;
            }
            else
            {
                darkImage.gameObject.SetActive(false);
                bgImage.sprite = noActiveSprite;
                nameShineImage.sprite = unlockLevelShineSprite;
            }

            // Shows the level's timeRaceSeconds as a plain number.
            timeInfoLabel.text = StartInitialiser.Instance._levelData.levelList[_id].timeRaceSeconds.ToString();
        }

        killEnemiesInfoPanel.ShowInfo(_id);
    }

    private void OnDisable()
    {
        
    }

    private void UnlockLevel(int _levelId)
    {
        // Marks the level both unlocked and passed in the data, then applies the unlocked visuals
        // at once rather than waiting for the next OnEnable.
        StartInitialiser.Instance._levelData.UnlockLevel(_levelId);
        StartInitialiser.Instance._levelData.PassedLevel(_levelId);
        isLock = false;
        darkImage.gameObject.SetActive(false);
        bgImage.sprite = noActiveSprite;
        nameShineImage.sprite = unlockLevelShineSprite;
    }

    private void UnlockAll()
    {
        if(!comingSoon)
        {
            StartInitialiser.Instance._levelData.UnlockLevel(_id);           
            UnlockLevel(_id);
        }
    }

    public void ClickLevelItem()
    {
        if (!comingSoon)
        {
            // isLock is the value computed in the last OnEnable, or the one set by UnlockLevel.
            UIController.Instance.m_LevelWindow.ChangeLevel(_id, isLock);
        }
        else
        {
            UIController.Instance.m_LevelWindow.ChangeLevel(_id, true);
            UIController.Instance.m_LevelWindow.ComingSoon();
        }
    }

    public void AnimateLevelBtn()
    {
        // After 0.1 s it grows to 1.15 over 0.15 s; the second tween starts at 0.25 s, as the
        // first ends, and settles it to 1.1 over 0.1 s.
        LeanTween.scale(this.gameObject, new Vector2(1.15f, 1.15f), 0.15f).setEase(LeanTweenType.easeInOutSine).setDelay(0.1f);
        LeanTween.scale(this.gameObject, new Vector2(1.1f, 1.1f), 0.1f).setEase(LeanTweenType.easeInOutSine).setDelay(0.25f);
    }


}
