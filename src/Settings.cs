/*
 * Settings popup. It restores the slider positions from prefs, localises its labels once
 * StartInitialiser has finished, pushes the slider values into the audio mixers every frame and
 * saves them to prefs on close. It also highlights the chosen control-type button and stores that
 * choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Settings : PopupBase
{
    public static Settings Instance;

    public Text restoreLabel;
    public Text musicLabel;
    public Text soundLabel;


    public Slider musicSlider;
    public Slider soundSlider;

    public Text settingsMain;
    public Text settingsLabel;

    public Text controlsLabel;

    public GameObject restorePurchaseBtn;

    public List<GameObject> changeBtns;

    private void Awake()
    {
        // The sliders are restored in Awake, before OnEnable and Update, so the first mixer write
        // uses the saved values; unset keys read as 0.
        musicSlider.value = Prefs.GetFloatPrefs(Prefs.musicVolume);
        soundSlider.value = Prefs.GetFloatPrefs(Prefs.soundVolume);
        restorePurchaseBtn.SetActive(false);
    }


    public override void OnEnable()
    {
        base.OnEnable();
        // Init needs FontSelector and Words to be ready. If startup loading has not finished, Init
        // waits for AllInitEvent; otherwise it runs at once.
        if (!StartInitialiser.isInitiate)
        {
            StartInitialiser.AllInitEvent += Init;
        }
        else
        {
            Init();
        }
    }
    public override void OnDisable()
    {
        base.OnDisable();
        // Each enable subscribes again, so this removal keeps handlers from piling up and stops a
        // disabled popup from being initialised.
        StartInitialiser.AllInitEvent -= Init;
    }


    public override void Init()
    {
        base.Init();
        // The first popup to initialise becomes Instance; later ones still run Init but don't
        // replace it.
        if (!Instance)
        {
            Instance = this;
        }

        settingsLabel.font = FontSelector.GetFont();
        settingsMain.font = FontSelector.GetFont();

        restoreLabel.font = FontSelector.GetFont();
        musicLabel.font = FontSelector.GetFont();
        soundLabel.font = FontSelector.GetFont();
        controlsLabel.font = FontSelector.GetFont();
      

        settingsLabel.text = Words.GetWords("settings").ToUpper();
        settingsMain.text = Words.GetWords("settings").ToUpper();


        restoreLabel.text = Words.GetWords("restore").ToUpper();
        musicLabel.text = Words.GetWords("music").ToUpper();
        soundLabel.text = Words.GetWords("sound").ToUpper();
        controlsLabel.text = Words.GetWords("controls").ToUpper();

        // Applying the saved control type also writes it back to prefs.
        ChangeControlOnPauseId(Prefs.GetIntPrefs(Prefs.activeControl));
    }



    private void Update()
    {
        if (StartInitialiser.Instance != null)
        {
            // Each frame, the slider values go through AudioController.Volume and are set as
            // exposed mixer parameters, so slider moves are heard at once, while prefs are written
            // only in CloseSettings.
            StartInitialiser.Instance._AudioController._soundMixer.audioMixer.SetFloat("soundVolume", StartInitialiser.Instance._AudioController.Volume(soundSlider.value));
            StartInitialiser.Instance._AudioController._musicMixer.audioMixer.SetFloat("musicVolume", StartInitialiser.Instance._AudioController.Volume(musicSlider.value));
        }
    }

    public void OpenSettings()
    {     
        OpenPopup();
    }

    public void CloseSettings()
    {
        ClosePopup();
        Prefs.SetFloatPrefs(Prefs.soundVolume, soundSlider.value);
        Prefs.SetFloatPrefs(Prefs.musicVolume, musicSlider.value);

        // Closing settings also opens the no-ads window.
        UIController.Instance.m_NoAdsWindow.OpenNoAdsWindow();
    }

    public void AutomaticDrive()
    {
        // Flips the static auto-drive flag kept on Characteristics.
        if (Characteristics.isAutoDrive)
        {
            Characteristics.isAutoDrive = false;
        }
        else
        {
            Characteristics.isAutoDrive = true;
        }
        print("auto drive");
    }

    public void RateTheGAme()
    {
        print("rate game");
    }

    public void Restore()
    {
        print("restore ");
    }








    public void ChangeControlOnPauseId(int _typeControlObject)
    {
        for (int i = 0; i < changeBtns.Count; i++)
        {
            // Every button is reset to normal scale first, so only a match ends up enlarged.
            changeBtns[i].transform.localScale = Vector2.one;
        }
        for (int i = 0; i < changeBtns.Count; i++)
        {
            // Each button needs a ControlTypeBTN component, and one whose _id equals the argument
            // is scaled to 1.1.
            if (changeBtns[i].GetComponent<ControlTypeBTN>()._id == _typeControlObject)
            {
                changeBtns[i].transform.localScale = new Vector2(1.1f, 1.1f);
            }
        }
        // The value is stored even when no button matched it.
        Prefs.SetIntPrefs(Prefs.activeControl, _typeControlObject);
    }


}
