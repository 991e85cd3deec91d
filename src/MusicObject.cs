/*
 * Owns the looping music source. Init starts the menu track and, when StartInitialiser exists,
 * routes the source to the music mixer group. StartMusic switches between the menu clip and a
 * random in-game clip, and AudioController calls it at the silent point of its fades.
 */
using UnityEngine;

public class MusicObject : MonoBehaviour
{
    public AudioClip musicInMenu;
    public AudioClip[] musicsInGame;
    public AudioSource currentSource;
    bool isLoop = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Init()
    {
        StartMusic(false);
        if(StartInitialiser.Instance!=null)
        {
            currentSource.outputAudioMixerGroup = StartInitialiser.Instance._AudioController._musicMixer; 
        }
    }
    public void StartMusic(bool _isChangeTrack)
    {
        currentSource.loop = true;
         currentSource.Stop();
        if (!_isChangeTrack)
        {
            currentSource.clip = musicInMenu;
            currentSource.Play();
        }
        else
        {
            // Picks any in-game clip at random, so the same track can come up twice in a row.
            currentSource.clip = musicsInGame[Random.Range(0, musicsInGame.Length)];
            currentSource.Play();
        }
    }
}
