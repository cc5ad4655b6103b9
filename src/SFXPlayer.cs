/*
 * Plays one-shot sound effects chosen by name from an array filled in the inspector. Volume and
 * mute are saved in PlayerPrefs under keys separate from the music player's. Init runs in Awake,
 * restores those settings and builds the name list that PlaySound scans. Effects play at the
 * requested volume times the saved volume and are skipped entirely while muted, and the pause and
 * pitch helpers act on the same AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Desription: Music Player which handles all the events
 * */
public class SFXPlayer : MonoBehaviour {
    /// <summary>
    /// AudioSource on this GameObject, fetched in Init and used for all playback.
    /// </summary>
    private AudioSource mAudioSource;
    public AudioClip[] _SFXArray = new AudioClip[0];
    [HideInInspector]
    public string[] _ClipNames = new string[0];
    [HideInInspector]
    public float _Volume = 1.0f;
    private string _StorageName = "SFXVolume";
    private string _MuteName = "SFXVolumeMute";
    /// <summary>
    /// While true, PlaySound plays nothing.
    /// </summary>
    private bool mbMute;
    public bool MuteStatus
    {
        get { return mbMute; }
    }
    /// <summary>
    /// Playback time of each audio source, captured in GamePaused and written back in GameResumed.
    /// </summary>
    private Dictionary<AudioSource, float> mTimes = new Dictionary<AudioSource, float>();
    void Awake()
    {
        Init();
    }
    void Init()
    {
        mAudioSource = GetComponent<AudioSource>();
        if (_StorageName != string.Empty)
        {
            // A saved value wins over the inspector value; without one, the current value is
            // stored as the default.
            if (PlayerPrefs.HasKey(_StorageName))
                _Volume = PlayerPrefs.GetFloat(_StorageName);
            else
                PlayerPrefs.SetFloat(_StorageName, _Volume);
        }

        mbMute = false;
        if (_MuteName != string.Empty)
        {
            // The stored mute flag (1 muted, 0 not) wins; otherwise false is saved.
            if (PlayerPrefs.HasKey(_MuteName))
                mbMute = (PlayerPrefs.GetInt(_MuteName) == 1) ? true : false;
            else
                PlayerPrefs.SetInt(_MuteName, mbMute ? 1 : 0);
        }

        mAudioSource.volume = _Volume;
        _ClipNames = new string[_SFXArray.Length];
        // Every slot must hold a clip, since each name is read without a null check.
        for (int i = 0; i < _SFXArray.Length; ++i)
            _ClipNames[i] = _SFXArray[i].name;
    }

    #region Control Functions
    public float Volume
    {
        get
        {
            return _Volume;
        }
        set
        {
            _Volume = value;
            mAudioSource.volume = _Volume;
            PlayerPrefs.SetFloat(_StorageName, _Volume);
        }
    }

    public void ToggleSFX()
    {
        // The new state is the opposite of the stored flag and is saved straight back; muting
        // pauses the source and unmuting resumes it.
        mbMute = (PlayerPrefs.GetInt(_MuteName) == 1) ? false : true;
        PlayerPrefs.SetInt(_MuteName, mbMute ? 1 : 0);

        if (mbMute)
            mAudioSource.Pause();
        else
            mAudioSource.Play();
    }
    #endregion
    /// <summary>
    /// Play SFX clip
    /// </summary>
    /// <param name="fileName"></param> Clip Name
    /// <param name="pVolume"></param> Audio play Volume
    public void PlaySound(string fileName = "", float pVolume = 1.0f)
    {
        // Returns early with a log when no clips are configured.
        if(_ClipNames.Length == 0)
        {
            Debug.Log("Add SFX Clip in Array First");
            return;
        }
        bool lClipExists = false;
        int lClipNumber = 0;
        // The scan does not stop at a match, so with duplicate names the last match wins.
        for(int i = 0; i < _ClipNames.Length; ++i)
        {
            if (_ClipNames[i].Equals(fileName))
            {
                lClipExists = true;
                lClipNumber = i;
            }
        }
        
        if(lClipExists)
        {
            if(!mbMute)
            {
                // A busy source hands the clip to PlayClipAtPoint, which plays it on a temporary
                // object at the world origin; an idle source plays it with PlayOneShot, whose scale
                // multiplies the source's volume, already _Volume. Both play at pVolume × _Volume,
                // e.g. 0.5 × 0.8 = 0.4.
                if (mAudioSource.isPlaying)
                    AudioSource.PlayClipAtPoint(_SFXArray[lClipNumber], Vector3.zero, pVolume * _Volume);
                else
                    mAudioSource.PlayOneShot(_SFXArray[lClipNumber], pVolume);
            }
        }
        else
            Debug.Log("SFXPlayer :" + fileName + " Clip is not Found");
    }

    #region Modifier Functions
    public void Pause() 
    {
        mAudioSource.Pause();
    }
    public void Resume() 
    {
        mAudioSource.Play();
    }
    public void Stop() 
    {
        mAudioSource.Stop();
    }
    public void OnSlowDown(bool pState = true) 
    {
        // Half pitch while slow-down is on, normal pitch otherwise.
        if (pState)
            mAudioSource.pitch = 0.5f;
        else
            mAudioSource.pitch = 1.0f;
    }
    #endregion
    #region Game Paused & Not Paused implementation
    public void GamePaused()
    {
        // FindObjectsOfType returns every active AudioSource in the scene, not just this player's.
        AudioSource[] music = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource musicS in music)
        {
            mTimes[musicS] = musicS.time;
            mAudioSource.Stop();
        }
    }
    public void GameResumed()
    {
        AudioSource[] music = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource musicS in music)
        {
            mAudioSource.Play();
            if (mTimes.ContainsKey(musicS))
                musicS.time = mTimes[musicS];
        }
    }
    #endregion
}
