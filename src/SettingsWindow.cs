/*
 * Runs the in-game pause popup. Init registers the singleton, localises the labels, and makes the
 * game run at normal speed. OpenSettings and CloseSettings both call the ChangePauseInGame toggle,
 * so they must alternate for the pause state to match the popup. Menu return and restart both go
 * through the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsWindow : PopupBase {

    public static SettingsWindow Instance;
    public Text resumeLabel;
    public Text pauseLabel;
    public Text changeControlLabel;
    private bool isPause = false;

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
        if (Instance == null) {
            Instance = this;
        }
        resumeLabel.font = FontSelector.GetFont();
        pauseLabel.font = FontSelector.GetFont();
        changeControlLabel.font = FontSelector.GetFont();
        resumeLabel.text = Words.GetWords("resume").ToUpper();
        pauseLabel.text = Words.GetWords("pause").ToUpper();
        changeControlLabel.text = Words.GetWords("changeControl").ToUpper();
        // Restart does not reset Time.timeScale, so this Init, running again in the reloaded
        // scene, unfreezes the game and clears isPause.
        Time.timeScale = 1;
        isPause = false;
    }

    public void OpenSettings() {
        ChangePauseInGame();
        OpenPopup();
    }

    public void CloseSettings() {
        ChangePauseInGame();
        ClosePopup();
    }

    public void ToMenu() {
        Time.timeScale = 1;
        if(StartInitialiser.Instance != null) {
            StartInitialiser.Instance._AudioController.StopMenuMusic("toMenu");
        }
        LoadingScene.sceneName = "MainMenu";
        SceneManager.LoadScene("LoadingScene");
    }

    public void Restart() {
        // Reloading works by passing the current scene's name to the loading scene.
        LoadingScene.sceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("LoadingScene");
    }

    private void ChangePauseInGame() {
        // Each call flips the state: pausing stops the level Timer and sets timeScale to 0, and
        // resuming restarts the timer and sets timeScale to 1.
        if (isPause) {
            isPause = false;
            Timer.Instance.StartTimer();
            Time.timeScale = 1;
        } else {
            Timer.Instance.StopTimer();
            isPause = true;
            Time.timeScale = 0;
        }
    }
}
