/*
 * Counts the race time down from the active level's timeRaceSeconds, ticking once per stopwatch
 * second and writing mm:ss into the active timer label. StopTimer and StartTimer pause and resume
 * the count. At zero it opens the game-over window once.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class Timer : MonoBehaviour {
    public static Timer Instance;
    public TimeSpan totalTime;
    public float timerValue;
    
    Stopwatch stopwatchP = new Stopwatch ();
    int oldTime;
    int currentTime;
    private void OnEnable () {
        if (Instance == null) {
            Instance = this;
        }
        
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init ();
        }

        
    }

    private void OnDisable () {
        StartInitialiser.AllInitEvent -= Init;
    }

    void Init () {
       timerValue = StartInitialiser.Instance._levelData.levelList [Prefs.GetIntPrefs (Prefs.activeLevel)].timeRaceSeconds;
        StartTimer ();
        
        isInit = true;
        
    }
    public void StartTimer () {
        stopwatchP.Start ();
    }
    public void StopTimer () {
        stopwatchP.Stop ();
    }
    public void ResetTimer () {
        stopwatchP.Reset ();
    }
    private bool isInit;
    void Update () {
        if (!isInit)
            return;
         if (timerValue > 0) {
            TimeSpan elapsedTime = stopwatchP.Elapsed;
            oldTime = elapsedTime.Seconds;

            // Compares the seconds component of the elapsed time, so a tick happens whenever it
            // changes, including from 59 to 0. A paused stopwatch never changes it.
            if (oldTime != currentTime) {
                timerValue--;
              
            }
            currentTime = oldTime;
            // For 125 seconds left this shows 02:05.
            Dashboard.Instance.activeTimerLabel.text = string.Format ("{0}:{1}", ((int) (timerValue / 60)).ToString ("00"), (timerValue % 60).ToString ("00"));
        } else {
            // OverGame.isOverGame keeps the window from opening again on later frames.
            if (!OverGame.isOverGame) {
                OverGame.isOverGame = true;
                OverGame.Instance.OpenOverGameWindow ();
            }
        }

    }
}
