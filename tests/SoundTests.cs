/*
 * Checks music and interface sounds by tapping AudioController calls and reading the state of its
 * audio sources and of MusicObject. Music volume is read from the mixer's exposed "musicVolume"
 * parameter, where -25 is normal and -80 silent. A fade down and back up can end before an assert
 * runs, so Quietest steps the engine frame by frame and keeps the lowest value seen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static AudioController Audio { get { return StartInitialiser.Instance._AudioController; } }
    static MusicObject Music { get { return StartInitialiser.Instance._MusicObject; } }

    static float MusicVolume()
    {
        Audio._musicMixer.audioMixer.GetFloat("musicVolume", out float value);
        return value;
    }

    /// <summary>The quietest the music gets over the given seconds.</summary>
    static float Quietest(float seconds)
    {
        float quietest = MusicVolume();
        // Steps at 30 frames per second, so 0.8 seconds is about 24 frames.
        for (float t = 0; t < seconds; t += 1f / 30)
        {
            Engine.Frame(1f / 30);
            quietest = Math.Min(quietest, MusicVolume());
        }
        return quietest;
    }

    [Fact]
    public void TheMenuTrackLoopsThroughTheMusicMixerAndARaceFadesToAGameTrackAndBack()
    {
        Play.Start();
        AudioSource source = Music.currentSource;
        Assert.True(source.isPlaying && source.loop);
        Assert.Same(Music.musicInMenu, source.clip);
        Assert.Same(Audio._musicMixer, source.outputAudioMixerGroup);
        Assert.Equal(-25f, MusicVolume());

        // The switch does not cut at once: after 0.4 seconds the menu clip is still set, and
        // within the next 0.8 seconds the volume hits -80 and a game track replaces it.
        Play.Tap("call AudioController.StopMenuMusic toGame");
        Play.Wait(0.4f);
        Assert.Same(Music.musicInMenu, source.clip);
        Assert.Equal(-80f, Quietest(0.8f));
        Assert.Contains(source.clip, Music.musicsInGame);
        Assert.Equal(-25f, MusicVolume());
        Assert.True(source.isPlaying);

        AudioClip track = source.clip;
        // Asking for game music while it already plays neither fades nor changes the track.
        Play.Tap("call AudioController.StopMenuMusic toGame");
        Assert.Equal(-25f, Quietest(1.2f));
        Assert.Same(track, source.clip);

        Play.Tap("call AudioController.StopMenuMusic toMenu");
        Assert.Equal(-80f, Quietest(1.2f));
        Assert.Same(Music.musicInMenu, source.clip);
        Assert.Equal(-25f, MusicVolume());
    }

    [Fact]
    public void InterfaceSoundsPlayTheirClipsAndTheWeaponSoundAlternates()
    {
        Play.Start();
        Play.Tap("call AudioController.Tap");
        Assert.True(Audio.tap.isPlaying && Audio.taps.Contains(Audio.tap.clip));
        Play.Tap("call AudioController.StartSound");
        Assert.True(Audio.startSource.isPlaying && Audio.startClips.Contains(Audio.startSource.clip));
        // ChangeWeapon alternates clips starting from index 1, so three calls play 1, 0, 1.
        var other = new[] { ("DailySuccess", Audio.dailySuccess), ("UpdateSound true", Audio.updateStateClips[0]), ("UpdateSound false", Audio.updateStateClips[1]),
            ("ChangeWeapon", Audio.changeWeapons[1]), ("ChangeWeapon", Audio.changeWeapons[0]), ("ChangeWeapon", Audio.changeWeapons[1]) };
        foreach ((string call, AudioClip clip) in other)
        {
            Play.Tap("call AudioController." + call);
            Assert.True(Audio.otherSoundSource.isPlaying);
            Assert.Same(clip, Audio.otherSoundSource.clip);
        }
    }

    [Theory]
    [InlineData("ChangeWeaponInGame", "changeWeaponInGameSource")]
    [InlineData("ChangeWeaponInMenu", "changeWeaponInMenuSource")]
    public void AWeaponChangeSoundStillPlayingIsNotRestarted(string call, string source)
    {
        Play.Start();
        Play.Tap("call AudioController." + call);
        Play.Wait(0.5f);
        // Tapped while the first sound is still playing, so it is not restarted and ends on the
        // first call's schedule; the third tap, after it stopped, plays it again.
        Play.Tap("call AudioController." + call);
        Assert.True(Play.Show<bool>("AudioController." + source + ".isPlaying"));
        Play.Wait(0.6f);
        Assert.False(Play.Show<bool>("AudioController." + source + ".isPlaying"));
        Play.Tap("call AudioController." + call);
        Assert.True(Play.Show<bool>("AudioController." + source + ".isPlaying"));
    }
}
