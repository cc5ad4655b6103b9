/*
 * Plays background music on this object's AudioSource, fading between clips that are picked by
 * name from an array filled in the inspector. Init runs in Awake. It restores the saved volume and
 * mute flag from PlayerPrefs, writing defaults on the first run, and builds the name list that
 * PlaySound searches. PlaySound stores the chosen clip as the pending clip and starts PlayClip.
 * PlayClip fades the current clip down, swaps in the pending one and fades up to the requested
 * volume times the saved volume. Slow-down and game-pause calls share a flag, so resuming restores
 * the right pitch.
 */
using UnityEngine;

/**
 * Desription: Background Music Player which handles all the events
 * */
public class MusicPlayer : MonoBehaviour 
{
	/// <summary>
	/// AudioSource on the same GameObject, fetched in Init; all playback, volume and pitch changes
	/// go through it, so the object needs that component.
	/// </summary>
	private AudioSource mAudioSource;
    /// <summary>
    /// Clips to choose from; index i here lines up with index i in _ClipNames.
    /// </summary>
    public AudioClip[] _BGMusicArray = new AudioClip[0];
    /// <summary>
    /// Rebuilt in Init from the clip array; an empty clip slot leaves a null name at its index, so
    /// no lookup matches it.
    /// </summary>
    [HideInInspector]
    public string[] _ClipNames = new string[0];
    /// <summary>
    /// Saved music volume; fades aim at the requested volume multiplied by this, e.g. 0.5 requested
    /// with 0.8 saved fades to 0.4.
    /// </summary>
    [HideInInspector]
    public float _Volume = 1.0f;
    private string _StorageName = "BGVolume";
    /// <summary>
    /// PlayerPrefs key for the mute flag, stored as 1 for muted and 0 otherwise.
    /// </summary>
    private string _MuteName = "BGVolumeMute";
    [SerializeField]
    private float fadeRate = 1.0f;
    /// <summary>
    /// Clip chosen by the latest PlaySound; PlayClip reads it only after any fade-out, so a newer
    /// request made during a fade changes which clip starts.
    /// </summary>
    private AudioClip mNextClip;
    /// <summary>
    /// While true, PlayClip loads the pending clip but starts nothing.
    /// </summary>
    private bool mbMute;
    public bool MuteStatus
    {
        get
        {
            return mbMute;
        }
    }
    /// <summary>
    /// Remembered by OnSlowDown so GameResumed can put back the half pitch after a pause.
    /// </summary>
    private bool mbSlowDown;
    void Awake()
    {
        // Loading in Awake means volume, mute and names are ready before any Start method asks for
        // music.
        Init();
    }
    /// <summary>
    /// Loads Property which will set in Inspector
    /// </summary>
    void Init()
    {
        mAudioSource = GetComponent<AudioSource>();
        if (_StorageName != string.Empty)
        {
            // A saved value wins over the inspector value; without one, the current value is saved
            // as the default.
            if (PlayerPrefs.HasKey(_StorageName))
                _Volume = PlayerPrefs.GetFloat(_StorageName);
            else
                PlayerPrefs.SetFloat(_StorageName, _Volume);
        }

        mbMute = false;
        if (_MuteName != string.Empty)
        {
            // Same pattern for mute: the stored 1 or 0 wins, otherwise false is saved.
            if (PlayerPrefs.HasKey(_MuteName))
                mbMute = (PlayerPrefs.GetInt(_MuteName) == 1) ? true : false;
            else
                PlayerPrefs.SetInt(_MuteName, mbMute ? 1 : 0);
        }

        mAudioSource.volume = _Volume;

        // Sized to the clip array so that the index of a found name can be used directly on
        // _BGMusicArray.
        _ClipNames = new string[_BGMusicArray.Length];

        for (int i = 0; i < _BGMusicArray.Length; ++i)
            if (_BGMusicArray[i])
                _ClipNames[i] = _BGMusicArray[i].name;
    }

    public float Volume
    {
        get
        {
            return _Volume;
        }
        set
        {
            // Applies to the source at once and persists to PlayerPrefs, so the value survives
            // restarts.
            _Volume = value;
            mAudioSource.volume = _Volume;
            PlayerPrefs.SetFloat(_StorageName, _Volume);
        }
    }
    /// <summary>
    /// Enable or Disable Music based on user toggle button input
    /// </summary>
    public void ToggleMusic()
    {
        // The new state is the opposite of the stored flag, not of mbMute, and is saved straight
        // back; muting pauses the current clip and unmuting resumes it.
        mbMute = (PlayerPrefs.GetInt(_MuteName) == 1) ? false : true;
        PlayerPrefs.SetInt(_MuteName, mbMute ? 1 : 0);

        if (mbMute)
            mAudioSource.Pause();
        else
            mAudioSource.Play();
    }
    /// <summary>
    /// Play the music with the clip name in the clip array
    /// Can also play at any volume without effecting the players volume 
    /// </summary>
    /// <param name="fileName"></param> Clip Name
    /// <param name="pVolume"></param> Audio.Volume
    /// <returns></returns>
    public System.Collections.IEnumerator PlaySound(string fileName = "", float pVolume = 1.0f)
    {
        if (_ClipNames.Length == 0)
        {
            Debug.Log("Add Music Clip in Array First");
            yield return null;
        }

        bool lClipExists = false;
        int lClipNumber = 0;
        // The scan does not stop at a match, so with duplicate names the last one wins, e.g. names
        // {"Menu","Game","Menu"} and "Menu" give index 2.
        for (int i = 0; i < _ClipNames.Length; i++) {
			if (_ClipNames[i] == fileName) {
				lClipExists = true;
				lClipNumber = i;
			}
		}

        if (lClipExists)
        {
            // Asking again for the clip that is already pending starts no new fade, so repeated
            // requests don't restart the track.
            if (mNextClip != null && mNextClip.Equals(_BGMusicArray[lClipNumber]))
                yield return null;
            else
            {
                mNextClip = _BGMusicArray[lClipNumber];
                // The fade coroutine is owned by this player rather than by the caller; a fade still
                // running for an earlier request is stopped first, so two fades never fight.
                StopAllCoroutines();
                StartCoroutine(PlayClip(pVolume));
            }
        }
        else
            Debug.Log("Music Player : " + fileName + " Clip is not Found");
    }
    /// <summary>
    /// internal logic of playing the music clip
    /// when no music is played only fades in
    /// else fades out the current music clip and then fade in to new clip
    /// </summary>
    /// <param name="pVol"></param>
    /// <returns></returns>
    System.Collections.IEnumerator PlayClip(float pVol)
    {
        if (!mbMute)
        {
            // With nothing loaded there is nothing to fade out, so the new clip starts at 0.2 and
            // fades straight up.
            if (mAudioSource.clip == null)
            {
                mAudioSource.volume = 0.2f;
                mAudioSource.clip = mNextClip;
                mAudioSource.Play();
                // Target is pVol times the saved volume, e.g. 1.0 × 0.6 fades up to 0.6.
                yield return FadeIn(pVol * _Volume);
            }
            else
            {
                //Old Clip Playing
                yield return FadeOut();
                // The clip is swapped only after the fade-out has reached silence.
                mAudioSource.clip = mNextClip;
                mAudioSource.Play();
                yield return FadeIn(pVol * _Volume);
            }
        }
        else
        {
            // Muted: the clip is loaded at its volume but not started, so unmuting plays it.
            mAudioSource.clip = mNextClip;
            mAudioSource.volume = pVol * _Volume;
        }
    }
    /// <summary>
    /// Fades out the audio clip
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator FadeOut()
    {
        // Each frame moves the volume the fraction fadeRate × deltaTime toward 0; at fadeRate 1
        // and 60 fps, 1.0 drops by about 1.7% per frame. The loop stops at 0.2 or below, then
        // snaps to 0.
        while (mAudioSource.volume > 0.2f)
        {
            mAudioSource.volume = Mathf.Lerp(mAudioSource.volume, 0.0f, fadeRate * Time.deltaTime);
            yield return null;
        }
        mAudioSource.volume = 0;
    }
    /// <summary>
    /// Fades in the audio clip
    /// </summary>
    /// <param name="pTargetVol"></param>
    /// <returns></returns>
    System.Collections.IEnumerator FadeIn(float pTargetVol)
    {
        // Same stepping toward the target, stopping within 0.2 of it and then snapping; for a
        // target of 0.2 or less the loop never runs and the volume is set directly.
        while (mAudioSource.volume < pTargetVol - 0.2f)
        {
            mAudioSource.volume = Mathf.Lerp(mAudioSource.volume, pTargetVol, fadeRate * Time.deltaTime);
            yield return null;
        }
        mAudioSource.volume = pTargetVol;
    }
    /// <summary>
    /// Pauses the BGMusic
    /// </summary>
    public void Pause()
    {
        mAudioSource.Pause();
    }
    /// <summary>
    /// Resumes the BG Music
    /// </summary>
    public void Resume()
    {
        mAudioSource.Play();
    }
    /// <summary>
    /// Stops the BG Music
    /// </summary>
    public void Stop()
    {
        mAudioSource.Stop();
    }
    /// <summary>
    /// Happens when user applies slow down abilties
    /// </summary>
    /// <param name="pState"></param>
    public void OnSlowDown(bool pState = true)
    {
        // Half pitch while slow-down is on, normal pitch otherwise.
        if (pState)
            mAudioSource.pitch = 0.5f;
        else
            mAudioSource.pitch = 1.0f;
        mbSlowDown = pState;
    }
    /// <summary>
    /// Implementation of Time-Slow Ability
    /// </summary>
    public void GamePaused()
    {
        
        // Pitch goes back to normal while paused, even during slow-down.
        mAudioSource.pitch = 1.0f;
    }
    /// <summary>
    /// Implementation of Time-Slow Ability
    /// </summary>
    public void GameResumed()
    {
        
        // Restores the pitch that OnSlowDown last chose.
        if (mbSlowDown)
            mAudioSource.pitch = 0.5f;
        else
            mAudioSource.pitch = 1.0f;
    }
}
