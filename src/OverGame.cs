/*
 * Runs the end-of-level results popup. Init hides the button row and registers the singleton.
 * OpenOverGameWindow decides the one-time kill bonus, fills labels with localised text and stats,
 * credits the earned money, unlocks the next level when enough enemies were killed, and starts a
 * staged fade-in. The money total comes from CalculateFinalMoney, which reads moneyBonus, so the
 * bonus must be decided before it is called. DelayShowWindow drives each CanvasGroup's alpha
 * through its own LeanTween value callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverGame : PopupBase {

    public static bool isOverGame;
    public static OverGame Instance;

    public Text killsLabel;
    public Text timeLabel;
    public Text moneyLabel;
    public Text titleLabel;
    public Text killInfoLabel;
    public Text bonusLabel;
    public Text bonusInfoLabel;
    public Text totalInfoLabel;
    public Text upgradeCarText;
    public Text deathInfoLabel;

    public CanvasGroup window;
    public CanvasGroup kills;
    public CanvasGroup time;
    public CanvasGroup money;
    public CanvasGroup bonus;
    public CanvasGroup btnsWidget;

    private int moneyBonus = 0;

    public override void OnEnable() {
        base.OnEnable();
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init();
        }
    }

    public override void OnDisable() {
        base.OnDisable();
        StartInitialiser.AllInitEvent -= Init;
    }

    public override void Init() {
        base.Init();
        btnsWidget.alpha = 0;
        isOverGame = false;
        if (Instance == null) {
            Instance = this;
        }
    }

    public void OpenOverGameWindow() {

        // The fade group starts catching input so the UI behind the popup no longer receives
        // clicks.
        fadeManager.interactable = true;
        fadeManager.blocksRaycasts = true;


        if (StartInitialiser.Instance._GoogleMobileAdsDemoScript != null) {
            // An interstitial is shown only when the ads script exists and countShowSpecialOffer
            // is above 2.
            if (NoAdsWindow.countShowSpecialOffer > 2) {
                StartInitialiser.Instance._GoogleMobileAdsDemoScript.ShowInterstitial();
            }
        }


        // The bonus needs at least mustKillingEnemies kills in this level, and it is paid once per
        // level. For example, on level 3 the key is bonusDisable plus "3": the first qualifying
        // finish sets it to 1 and pays goldForMustKillingEnemies, and every later finish pays 0.
        if (Dashboard.Instance.countEnemiesKillInCurrentLevel >= StartInitialiser.Instance._levelData.levelList[Prefs.GetIntPrefs(Prefs.activeLevel)].mustKillingEnemies) {
            if (Prefs.GetIntPrefs(Prefs.bonusDisable + Prefs.GetIntPrefs(Prefs.activeLevel).ToString()) != 1) {
                Prefs.SetIntPrefs(Prefs.bonusDisable + Prefs.GetIntPrefs(Prefs.activeLevel).ToString(), 1);
                moneyBonus = StartInitialiser.Instance._levelData.levelList[Prefs.GetIntPrefs(Prefs.activeLevel)].goldForMustKillingEnemies;
            } else {
                moneyBonus = 0;
            }
        } else {
            moneyBonus = 0;
        }

        // The coroutine waits 0.3 seconds before fading anything in, so the labels filled below
        // are set before the window becomes visible.
        StartCoroutine(DelayShowWindow());

        killsLabel.font = FontSelector.GetFont();
        timeLabel.font = FontSelector.GetFont();
        moneyLabel.font = FontSelector.GetFont();
        titleLabel.font = FontSelector.GetFont();
        killInfoLabel.font = FontSelector.GetFont();
        deathInfoLabel.font = FontSelector.GetFont();
        bonusLabel.font = FontSelector.GetFont();
        bonusInfoLabel.font = FontSelector.GetFont();
        totalInfoLabel.font = FontSelector.GetFont();
        upgradeCarText.font = FontSelector.GetFont();

        upgradeCarText.text = Words.GetWords("updateCar").ToUpper();
        killInfoLabel.text = Words.GetWords("killInfo").ToUpper();
        deathInfoLabel.text = Words.GetWords("deathInfo").ToUpper();
        bonusInfoLabel.text = Words.GetWords("bonus").ToUpper();
        totalInfoLabel.text = Words.GetWords("all").ToUpper();

        bonusLabel.text = moneyBonus.ToString();
        // The kills label shows countEnemiesKill against killEnemiesToOpenLevel, while the unlock
        // check below uses countEnemiesKillInCurrentLevel.
        killsLabel.text = Dashboard.Instance.countEnemiesKill.ToString() + "/" + StartInitialiser.Instance._levelData.levelList[Prefs.GetIntPrefs(Prefs.activeLevel)].killEnemiesToOpenLevel.ToString();
        timeLabel.text = Dashboard.Instance.deathPlayerCount.ToString();
        // The shown and the credited amounts both come from CalculateFinalMoney, after moneyBonus
        // has been set above.
        moneyLabel.text = CalculateFinalMoney().ToString();
        Characteristics.AddMoney(CalculateFinalMoney());
        
        // On success with active level 2, newActiveLevel is stored as 3, level 3 is unlocked and
        // level 2 is marked passed. The title turns green for a win and red otherwise.
        if (Dashboard.Instance.countEnemiesKillInCurrentLevel >= StartInitialiser.Instance._levelData.levelList[Prefs.GetIntPrefs(Prefs.activeLevel)].killEnemiesToOpenLevel) {
            Prefs.SetIntPrefs(Prefs.newActiveLevel, Prefs.GetIntPrefs(Prefs.activeLevel) + 1);
            StartInitialiser.Instance._levelData.UnlockLevel(Prefs.GetIntPrefs(Prefs.activeLevel) + 1);
            StartInitialiser.Instance._levelData.PassedLevel(Prefs.GetIntPrefs(Prefs.activeLevel));
            titleLabel.text = Words.GetWords("levelComplete").ToUpper();
            titleLabel.color = new Color(0.1f, 0.75f, 0.1f, 1.0f);
        } else {
            titleLabel.text = Words.GetWords("gameover").ToUpper();
            titleLabel.color = new Color(0.8f, 0.2f, 0.1f, 1.0f);
        }
    }
    
    public void ResartLevel() {
        // Restarting goes through SettingsWindow, which reloads the active scene via the loading
        // scene.
        SettingsWindow.Instance.Restart();
    }

    public void ToMenu() {
        Time.timeScale = 1;
        if(StartInitialiser.Instance != null) {
            StartInitialiser.Instance._AudioController.StopMenuMusic("toMenu");
        }
        LoadingScene.sceneName = "MainMenu";
        SceneManager.LoadScene("LoadingScene");
    }

    private int CalculateFinalMoney() {
        int currentValueMoney = 0;
        // For example, 5 kills at a moneyForKills of 10, plus a moneyForEndRace of 50 and a bonus
        // of 100, gives 5*10+50+100 = 200.
        currentValueMoney = Dashboard.Instance.countEnemiesKill * Characteristics.moneyForKills + Characteristics.moneyForEndRace + moneyBonus;
        return currentValueMoney;
    }

    private IEnumerator DelayShowWindow() {
        yield return new WaitForSeconds(0.3f);
        // After the 0.3 second wait, the backdrop fades in over 0.3 seconds and the window follows
        // 0.3 seconds later. Kills, time, bonus and money follow at 0.8, 1.1, 1.4 and 1.6 seconds,
        // and the buttons start at 2.0 seconds and finish at 2.4.
        LeanTween.value(this.gameObject, AlphaCallback, 0f, 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.value(this.gameObject, AlphaWindowCallback, 0f, 1f, 0.3f).setEase(LeanTweenType.easeInOutSine).setDelay(0.3f);
        LeanTween.value(this.gameObject, KillsAlphaCallback, 0f, 1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setDelay(0.8f);
        LeanTween.value(this.gameObject, TimeAlphaCallback, 0f, 1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setDelay(1.1f);
        LeanTween.value(this.gameObject, BonusAlphaCallback, 0f, 1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setDelay(1.4f);
        LeanTween.value(this.gameObject, MoneyAlphaCallback, 0f, 1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setDelay(1.6f);
        LeanTween.value(this.gameObject, BtnsAlphaCallback, 0f, 1f, 0.4f).setEase(LeanTweenType.easeInOutSine).setDelay(2f);
    }

    private void AlphaCallback(float _val) {
        fadeManager.alpha = _val;
    }

    private void AlphaWindowCallback(float _val) {
        window.alpha = _val;
    }

    private void KillsAlphaCallback(float _val) {
        kills.alpha = _val;
    }

    private void TimeAlphaCallback(float _val) {
        time.alpha = _val;
    }

    private void MoneyAlphaCallback(float _val) {
        money.alpha = _val;
    }

    private void BonusAlphaCallback(float _val) {
        bonus.alpha = _val;
    }

    private void BtnsAlphaCallback(float _val) {
        btnsWidget.alpha = _val;
    }
}
