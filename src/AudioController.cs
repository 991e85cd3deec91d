/*
 * Plays the game's UI and event sound effects and sets the music and sound volumes through exposed
 * audio mixer parameters. Saved volume settings in the 0–1 range are turned into decibels by
 * Volume, both in Init and on every step of a music fade. A menu/game switch runs a coroutine that
 * fades the music out, swaps the track on the shared MusicObject at the silent point, and fades it
 * back in. DailySuccess, ChangeWeapon and UpdateSound share otherSoundSource, so starting one cuts
 * off whichever of them was playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
public class AudioController : MonoBehaviour
{

    public AudioMixerGroup _soundMixer;
    public AudioMixerGroup _engineMixer;
    public AudioMixerGroup _musicMixer;
    public AudioMixerGroup _collisionMixer;
    /// <summary>
    /// Decibel bounds of the audible range: a setting of 1 maps to max, and a setting just above
    /// the silence cutoff maps to about min.
    /// </summary>
    float max=-10;
    float min=-40;
    public AudioSource tap;
    public AudioSource otherSoundSource;
    public AudioSource shopSuccessSource;
    public AudioSource startSource;
    public AudioSource changeWeaponInGameSource;
    public AudioSource changeWeaponInMenuSource;
    public List<AudioClip> taps;
    public List<AudioClip> changeWeapons;
    public List<AudioClip> updateStateClips;
    public List<AudioClip> startClips;
    public AudioClip dailySuccess;
    public AudioClip shopSuccessClip;
    /// <summary>
    /// Index into changeWeapons that ChangeWeapon flips between 0 and 1 on each call.
    /// </summary>
    int acticeChangeWeaponSound=0;
    /// <summary>
    /// Length in seconds of each fade half, and of the wait before the track swap.
    /// </summary>
    float musicDelay=0.5f;
    /// <summary>
    /// Applies the saved sound and music settings to the mixers; the mixers need exposed parameters
    /// named soundVolume and musicVolume.
    /// </summary>
    public void Init()
    {
        _soundMixer.audioMixer.SetFloat("soundVolume", Volume(Prefs.GetFloatPrefs(Prefs.soundVolume)));
        _musicMixer.audioMixer.SetFloat("musicVolume", Volume(Prefs.GetFloatPrefs(Prefs.musicVolume)));

    }
    /// <summary>
    /// Maps a linear 0–1 setting to decibels. For example, 0.5 gives 0.5*30-40 = -25 dB and 1 gives
    /// -10 dB. Anything below 0.005 is forced to -80 dB so it is effectively silent rather than
    /// sitting near -40 dB. Input outside 0–1 is not clamped.
    /// </summary>
    public float Volume(float _val)
    {
        float val = _val * (max - min) + min;
        if (_val < 0.005f)
        {
            val = -80;
        }
        return val;
    }
    public void StopMenuMusic(string _state)
    {
        StartCoroutine(ChangeMusicClip(_state));
    }


    IEnumerator ChangeMusicClip(string _state)
    {
        // Waits one frame before acting; a state string that matches no case falls through the
        // switch and does nothing.
        yield return null;
        if (StartInitialiser.Instance != null&& _state!=null)
        {
            switch (_state)
            {
                case "toMenu":
                  
                    // Fades out over musicDelay, while a second tween delayed by musicDelay fades
                    // back to the saved level. The yield below lands the track change at the
                    // silent midpoint.
                    LeanTween.value(this.gameObject, VolumeMusic, Prefs.GetFloatPrefs(Prefs.musicVolume), 0f, musicDelay).setEase(LeanTweenType.easeInOutSine);
                    LeanTween.value(this.gameObject, VolumeMusic, 0f, Prefs.GetFloatPrefs(Prefs.musicVolume), musicDelay).setEase(LeanTweenType.easeInOutSine).setDelay(musicDelay);
                    yield return new WaitForSeconds(musicDelay);
                    StartInitialiser.Instance._MusicObject.StartMusic(false);
                    break;
                case "toGame":
                    // Swaps to a game track only while the menu track is playing, so repeated
                    // toGame calls do not restart the in-game music.
                    if (StartInitialiser.Instance._MusicObject.currentSource.clip == StartInitialiser.Instance._MusicObject.musicInMenu)
                    {
                        LeanTween.value(this.gameObject, VolumeMusic, Prefs.GetFloatPrefs(Prefs.musicVolume), 0f, musicDelay).setEase(LeanTweenType.easeInOutSine);
                        LeanTween.value(this.gameObject, VolumeMusic, 0f, Prefs.GetFloatPrefs(Prefs.musicVolume), musicDelay).setEase(LeanTweenType.easeInOutSine).setDelay(musicDelay);
                        yield return new WaitForSeconds(musicDelay);
                        StartInitialiser.Instance._MusicObject.StartMusic(true);
                    }
            
                    break;
            }
        }
    }
    void VolumeMusic(float _val)
    {
        _musicMixer.audioMixer.SetFloat("musicVolume", StartInitialiser.Instance._AudioController.Volume(_val));
    }
    public void Tap()
    {
        // Random.Range with int arguments excludes the upper bound, so any entry of taps can be
        // picked; an empty list throws.
        tap.clip = taps[Random.Range(0, taps.Count)];
        tap.Play();
    }
    public void DailySuccess()
    {
        print("tap");
        otherSoundSource.clip = dailySuccess;
        otherSoundSource.Play();
    }
    public void ChangeWeapon()
    {
        print("tap");
        // The first call plays changeWeapons[1], the next [0], and so on, so the list needs at
        // least two clips.
        if(acticeChangeWeaponSound==0)
        {
            acticeChangeWeaponSound = 1;
        }
        else
        {
            acticeChangeWeaponSound = 0;
        }
        otherSoundSource.clip = changeWeapons[acticeChangeWeaponSound];
        otherSoundSource.Play();
    }

    public void ShopSuccess()
    {
        print("tap");
        shopSuccessSource.clip = shopSuccessClip;
        shopSuccessSource.Play();
    }

    public void UpdateSound(bool state)
    {
        print("tap");
        // true plays updateStateClips[0] and false plays [1].
        if (state)
        {
            otherSoundSource.clip = updateStateClips[0];
        }
        else
        {
            otherSoundSource.clip = updateStateClips[1];
        }
        otherSoundSource.Play();
    }
    public void StartSound()
    {
        print("tap");
        startSource.clip = startClips[Random.Range(0, startClips.Count)];
        startSource.Play();
    }

    public void ChangeWeaponInGame()
    {
        print("tap");
        // Skipping Play while the clip is still sounding keeps rapid weapon switches from
        // restarting it.
        if (!changeWeaponInGameSource.isPlaying)
        {
            changeWeaponInGameSource.Play();
        }
    }

    public void ChangeWeaponInMenu()
    {
        print("tap");
        if (!changeWeaponInMenuSource.isPlaying)
        {
            changeWeaponInMenuSource.Play();
        }
    }
}
