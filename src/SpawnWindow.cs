/*
 * A popup that pauses play to show kill and death totals. Opening it hides the player car and
 * stops the race timer. Closing it brings the car back, restarts its engine and resumes the timer.
 * Init, run after StartInitialiser finishes, applies the selected font and uppercased localized
 * texts.
 */
using UnityEngine;
 using UnityEngine.UI;

public class SpawnWindow : PopupBase {
    public static SpawnWindow Instance;
    public Text spawnLabel;
    public Text killInfoLabel;
    public Text deathInfoLabel;
     public Text killCountLabel;
    public Text deathcountLabel;
     public Text infoLabel;


    public override void OnEnable () {
        base.OnEnable ();
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init ();
        }
    }
    public override void OnDisable () {
        base.OnDisable ();
        
        StartInitialiser.AllInitEvent -= Init;
    }

    public override void Init () {
        base.Init ();
        // Only the first window to initialise becomes Instance.
        if (Instance == null) {
            Instance = this;
        }
        spawnLabel.font = FontSelector.GetFont ();
        killInfoLabel.font = FontSelector.GetFont ();
        deathInfoLabel.font = FontSelector.GetFont ();
        killCountLabel.font = FontSelector.GetFont ();
        deathcountLabel.font = FontSelector.GetFont ();
        infoLabel.font = FontSelector.GetFont ();
        spawnLabel.text = Words.GetWords ("spawn").ToUpper();
        killInfoLabel.text = Words.GetWords ("killInfo").ToUpper ();
        deathInfoLabel.text = Words.GetWords ("deathInfo").ToUpper ();
         infoLabel.text = Words.GetWords ("info").ToUpper ();
    }
    public void OpenWindow () {
         // Does nothing while the player car's Health is destroyed, so the window only opens over
         // a live car.
         if (!(Main3D.Instance.playerCar.GetComponent<Health>().isDestroy)) {
            killCountLabel.text = Dashboard.Instance.countEnemiesKill.ToString();
            deathcountLabel.text = Dashboard.Instance.deathPlayerCount.ToString();
            OpenPopup ();
            Main3D.Instance.playerCar.gameObject.SetActive (false);
            Timer.Instance.StopTimer();
          }
        
        
    }
    public void CloseWindow () {
        // The car is reactivated before StartEngine is called on its controller.
        Main3D.Instance.playerCar.gameObject.SetActive (true);
        Main3D.Instance.playerCar.GetComponent<RCC_CarControllerV3>().StartEngine();
        Timer.Instance.StartTimer();
        ClosePopup ();
    }
}
