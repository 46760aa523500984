/*
 * Drives one AudioSource for game sound and gates all audio through a music on/off setting stored
 * under the Music pref. The setting is read in Awake, kept in sync through
 * PlayerPrefsExt.onPrefChanged, and applied by enabling or disabling every AudioListener in the
 * scene, again after each level load. Playback methods pick random clips from serialized arrays;
 * clips started through PlaySound raise PlayEnd after their length has elapsed.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// SwitchMusicState flips it and saves it; that save raises onPrefChanged, whose handler sets
    /// it again to the same value.
    /// </summary>
    bool isMusicOn;
        
    /// <summary>
    /// Raised through OnPlayEnd, which PlayClipCoroutine calls, so only clips started by PlaySound
    /// report an end.
    /// </summary>
    public event ClipPlayEndEventHandler PlayEnd;

    public delegate void ClipPlayEndEventHandler();

    public AudioClip closeDoor;
    public AudioClip[] startGame;
    public AudioClip[] duringGame;
    public AudioClip[] failMission;
    public AudioClip[] completeMission;

    private void Awake()
    {
        // Defaults to on; if the cache lacks the key, GetBool also stores true.
        isMusicOn = PlayerPrefsExt.GetBool( PlayerPrefsExt.PrefKeys.Music, true );
        Debug.Log("SoundManager > music is " + isMusicOn);
        // Subscribes to the static event until the object is destroyed.
        PlayerPrefsExt.onPrefChanged += HandleonPrefChanged;
        // Applies the state now, since the handler only runs on later changes.
        UpdateMusicState();
    }

    private void OnDestroy()
    {
        PlayerPrefsExt.onPrefChanged -= HandleonPrefChanged;
    }

    private void HandleonPrefChanged(PlayerPrefsExt.PrefKeys key, string newValue)
    {
        if (key == PlayerPrefsExt.PrefKeys.Music)
        {
            isMusicOn = bool.Parse(newValue);
            UpdateMusicState();
        }
    }

    void UpdateMusicState()
	{
        Debug.Log("SoundManager > update music state: " + isMusicOn);
		// Turns every AudioListener found on or off together, so sound effects are gated along
		// with music.
		AudioListener[] listeners = FindObjectsOfType<AudioListener>();
		foreach (AudioListener listener in listeners)
        {
            Debug.Log("SoundManager > disable listener: " + listener);
            listener.enabled = isMusicOn;
        }
	}

    /// <summary>
    /// Re-applies the state after a scene load, since listeners in the new scene keep their own
    /// enabled state until then.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        UpdateMusicState();
    }
    
    public void PlayAmbient()
    {
        // Returns without switching clips while anything is playing, so an ambient request never
        // cuts off the current sound.
        if (GetComponent<AudioSource>().isPlaying)
            return;

        RandomPlay(duringGame);
    }

    public void PlayStartGameRandom()
    {
        if (GetComponent<AudioSource>().isPlaying)
            return;

        GetComponent<AudioSource>().clip = closeDoor;
        GetComponent<AudioSource>().Play();

        // The door clip plays first; half a second later the coroutine starts a random start-game
        // clip, replacing the door clip even if it is still playing.
        StartCoroutine(PlayAfterTimeOut());
    }

    public void SwitchMusicState()
    {
        isMusicOn = !isMusicOn;
        PlayerPrefsExt.SetBool(PlayerPrefsExt.PrefKeys.Music, isMusicOn);
    }

    IEnumerator PlayAfterTimeOut()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("PlayAfterTimeOut");
        PlaySound(GetRandomClipFrom(startGame));
    }
    
    public void PlaySound(AudioClip clip)
    {
        StartCoroutine(PlayClipCoroutine(clip));
    }
    
    IEnumerator PlayClipCoroutine(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
        Debug.Log("PlayClip > " + clip);
        // Waits the clip's length in scaled time; a later Play call does not cancel the wait, so
        // PlayEnd still fires on this timer.
        yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
        OnPlayEnd();
    }

    protected virtual void OnPlayEnd()
    {
        var handler = PlayEnd;
        if (handler != null) handler();
    }

    public void PlayDuringGameRandom()
    {
        if (GetComponent<AudioSource>().isPlaying)
            return;

        RandomPlay(duringGame);
    }

    public bool isMusicEnabled
    {
        get
        {
            return this.isMusicOn;
        }
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }
    
    public void PlayWin()
    {
        // GetRandomClipFrom assigns the chosen clip to the source, which the next line plays.
        GetRandomClipFrom( completeMission );
        GetComponent<AudioSource>().Play(1);
    }

    public void PlayFail()
    {
        GetRandomClipFrom( failMission );
        GetComponent<AudioSource>().Play(1);
    }
    
    private void RandomPlay(AudioClip[] playlist)
    {
        // Integer Random.Range excludes its upper bound, so every index is valid; an empty array
        // gives index 0 and throws.
        int randomIndex = UnityEngine.Random.Range(0, playlist.Length);
        AudioClip nextPlay = playlist[randomIndex];
        GetComponent<AudioSource>().clip = nextPlay;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Unlike RandomPlay, sets the clip on the source without playing it and returns it.
    /// </summary>
    private AudioClip GetRandomClipFrom(AudioClip[] playlist)
    {
        int randomIndex = UnityEngine.Random.Range(0, playlist.Length);
        AudioClip nextPlay = playlist[randomIndex];
        GetComponent<AudioSource>().clip = nextPlay;
        return nextPlay;
    }

    /// <summary>
    /// Returns the first clip whose name matches exactly, or null.
    /// </summary>
    private AudioClip GetClipByName(string name, AudioClip[] collection)
    {
        foreach (AudioClip clip in collection)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}
