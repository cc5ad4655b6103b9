/*
 * Front end that other scripts call for all sound. In Awake it finds the music and effects players
 * by GameObject name, then forwards play, volume, pause, resume, stop, slow-down and game-pause
 * calls to them. Most calls skip a player that wasn't found, and the volume getters return 0 in
 * that case. An optional callback fires when this object is destroyed.
 */
using UnityEngine;

/**
 * Desription: SoundManagerImplemntation handles all the Call-Back to F_SoundManager
 * */
public class SoundManagerImplementation : MonoBehaviour
{
    #region Declarations
    /// <summary>
    /// Found in Awake on the object named "SoundFXBox"; stays null if there is no such object.
    /// </summary>
    [HideInInspector]
    public SFXPlayer mSoundFXPlayer;
    /// <summary>
    /// Found in Awake on the object named "MusicBox"; stays null if there is no such object.
    /// </summary>
    [HideInInspector]
    public MusicPlayer mBGMusicPlayer;

    public delegate void DestroyCallBack();

    /// <summary>
    /// Invoked from OnDestroy when set, letting the owner react when this manager goes away.
    /// </summary>
    public DestroyCallBack _DestroyCallBack;
    #endregion

    #region UnityImplementations
    void Awake()
    {
        // GameObject.Find sees only active objects, so both boxes must be active when this Awake
        // runs.
        GameObject MusicBoxObj = GameObject.Find("MusicBox");
        if (MusicBoxObj != null)
            mBGMusicPlayer = MusicBoxObj.GetComponent<MusicPlayer>();
        MusicBoxObj = GameObject.Find("SoundFXBox");
        if (MusicBoxObj != null)
            mSoundFXPlayer = MusicBoxObj.GetComponent<SFXPlayer>();
    }
    #endregion

    #region Initializations
    #region SoundLogic
    public void PlaySFX(string pString = "", float pVolume = 1.0f)
    {
        // Needs the effects player found in Awake, since this call does not check for it.
        mSoundFXPlayer.PlaySound(pString, pVolume);
    }
    public void SetSfxVolume(float pSfxVolume)
    {
        if (mSoundFXPlayer != null)
            mSoundFXPlayer.Volume = pSfxVolume;
    }
    public float GetSfxVolume()
    {
        if (mSoundFXPlayer != null)
            return mSoundFXPlayer.Volume;
        return 0.0f;
    }

    #endregion

    #region MusicLogic
    public void PlayBGMusic(string pString = "", float pVolume = 1.0f)
    {
        if (mBGMusicPlayer != null)
            StartCoroutine(mBGMusicPlayer.PlaySound(pString));
    }
    public void SetBGVolume(float pBGVolume)
    {
        if (mBGMusicPlayer != null)
            mBGMusicPlayer.Volume = pBGVolume;
    }
    public float GetBGVolume()
    {
        if (mBGMusicPlayer != null)
            return mBGMusicPlayer.Volume;
        return 0.0f;
    }
    #endregion

    public void OnPause()
    {
        if (mSoundFXPlayer != null)
            mSoundFXPlayer.Pause();
        if (mBGMusicPlayer != null)
            mBGMusicPlayer.Pause();
    }
    public void OnResume()
    {
        if (mSoundFXPlayer != null)
            mSoundFXPlayer.Resume();
        if (mBGMusicPlayer != null)
            mBGMusicPlayer.Resume();
    }
    public void OnSlowDown(bool pState)
    {
        // Both players must exist here and in GamePaused and GameResumed, since these calls don't
        // check for null.
        mBGMusicPlayer.OnSlowDown(pState);
        mSoundFXPlayer.OnSlowDown(pState);
    }
    public void OnStop()
    {
        if (mSoundFXPlayer != null)
            mSoundFXPlayer.Stop();
        if (mBGMusicPlayer != null)
            mBGMusicPlayer.Stop();
    }

    /// <summary>
    /// On Game Paused
    /// </summary>
    public void GamePaused()
    {
        mBGMusicPlayer.GamePaused();
        mSoundFXPlayer.GamePaused();
    }

    /// <summary>
    /// On Game resumed
    /// </summary>
    public void GameResumed()
    {
        mBGMusicPlayer.GameResumed();
        mSoundFXPlayer.GameResumed();
    }
    #endregion

    #region Destroy
    void OnDestroy()
    {
        // Only fires when a callback was assigned.
        if (_DestroyCallBack != null)
            _DestroyCallBack();
    }
    #endregion
}
