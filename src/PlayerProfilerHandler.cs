/*
 * Keeps the player's profile in memory, loads it from and saves it to one JSON string under the
 * PlayerPrefs key "PlayerProfile", and exposes its fields as properties for the rest of the game.
 * Start publishes the component through the static Instance. LoadPlayerData then either parses the
 * stored JSON or, on first launch, has CreateJsonfile write a default profile and load it back.
 * Gameplay code feeds results in through UpdateTotalEarnings, IncreaseLevelProgression and the
 * unlock methods, some of which fire achievements through AchievementHandler. The profile is
 * written back on pause and quit, and a pause during gameplay stores a timestamp that decides on
 * resume whether the first scene is reloaded.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class PlayerProfilerHandler : MonoBehaviour
{

    #region PRIVATE_VARIABLES
    /// <summary>
    /// Assigned in Start, so it stays null for any caller that runs before this component's Start.
    /// </summary>
    public static PlayerProfilerHandler Instance;
    [SerializeField]
    private int BackgroundWaitingTimeInSeconds;
    [SerializeField]
    private int WaitForRestart;
    /// <summary>
    /// Kept on this component only; it is not part of the profile and is never saved.
    /// </summary>
    private int mMessagesCount;
    private int previousLevelTarget;
    /// <summary>
    /// Gates the pause handling: only while this is true does a pause record its time and a resume
    /// check it.
    /// </summary>
    private bool mIsGameinGameplay = default;
    private bool mIsPlayerTurn = default;
    /// <summary>
    /// Set by LoadPlayerData when no stored profile exists, so the reload that follows
    /// CreateJsonfile takes the first-launch branch.
    /// </summary>
    private bool isFirstTime = default;
    private bool isPauseFirstTime = default;
    #endregion
    #region PUBLIC_VARIABLES
    /// <summary>
    /// In-memory profile that the properties below read and write; changes reach storage only when
    /// SavePlayerInfo runs.
    /// </summary>
    public Profile _playerProfile;
    public Sprite[] _PlayerAvatars;
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Maps to the profile's EasyMode flag, which a new profile starts with set to true.
    /// </summary>
    public bool ControlMode
    {
        get
        {
            return this._playerProfile.EasyMode;
        }
        set
        {
            this._playerProfile.EasyMode = value;
        }
    }

    public string PlayerName
    {
        get
        {
            return _playerProfile.Name;
        }
        set
        {
            _playerProfile.Name = value;
        }
    }

    /// <summary>
    /// Indexes _PlayerAvatars with the stored AvatarID, so the ID must stay within the array's
    /// bounds.
    /// </summary>
    public Sprite PlayerImage
    {
        get
        {
            return _PlayerAvatars[PlayerAvatarID];
        }
    }

    public int PlayerAvatarID
    {
        get
        {
            return _playerProfile.AvatarID;
        }
        set
        {
            _playerProfile.AvatarID = value;
        }
    }

    public long PlayerTotalCoins
    {
        get
        {
            return _playerProfile.coins;
        }
        set
        {
            _playerProfile.coins = value;
            // Besides the profile, the value is mirrored into PlayerPrefs under "PlayerTotalCoins"
            // as a float; PlayerPrefs.Save is not called here, so that key is flushed by whatever
            // next saves PlayerPrefs.
            PlayerPrefs.SetFloat("PlayerTotalCoins", _playerProfile.coins);
            Debug.Log("Player Coins Are Changed" + PlayerPrefs.GetFloat("PlayerTotalCoins"));
        }
    }

    /// <summary>
    /// Shortens the coin count for display: from one million it shows millions and from one
    /// thousand it shows thousands, each with three decimals. For example, 1234567 gives "1.235 M",
    /// 2500 gives "2.500 K" and 999 gives "999".
    /// </summary>
    public string PlayerTotalCoinsInText
    {
        get
        {
            String TotalCoinsInText = string.Empty;
            long CurrentCoins = _playerProfile.coins;
            if (CurrentCoins >= 1000000)
            {
                float CoinsInM = (CurrentCoins / 1000000f);
                TotalCoinsInText = CoinsInM.ToString("F3") + " M";

            }
            else if (CurrentCoins >= 1000)
            {
                float CoinsInK = (CurrentCoins / 1000f);
                TotalCoinsInText = CoinsInK.ToString("F3") + " K";

            }
            else
            {
                TotalCoinsInText = string.Empty + CurrentCoins;
            }
            return TotalCoinsInText;
        }
    }

    /// <summary>
    /// Same formatting and thresholds as PlayerTotalCoinsInText, applied to TotalEarnings instead
    /// of coins.
    /// </summary>
    public string PlayerTotalEarningInText
    {
        get
        {
            String TotalCoinsInText = string.Empty;
            long CurrentCoins = _playerProfile.TotalEarnings;
            if (CurrentCoins >= 1000000)
            {
                float CoinsInM = (CurrentCoins / 1000000f);
                TotalCoinsInText = CoinsInM.ToString("F3") + " M";

            }
            else if (CurrentCoins >= 1000)
            {
                float CoinsInK = (CurrentCoins / 1000f);
                TotalCoinsInText = CoinsInK.ToString("F3") + " K";

            }
            else
            {
                TotalCoinsInText = string.Empty + CurrentCoins;
            }
            return TotalCoinsInText;
        }
    }

    public int ChallengesCleared
    {
        get
        {
            return this._playerProfile.ChallengesCleared;
        }
        set
        {
            this._playerProfile.ChallengesCleared = value;
        }
    }

    public int PlayerLevelNo
    {
        get
        {
            return _playerProfile.LevelNo;
        }
        set
        {
            _playerProfile.LevelNo = value;
        }
    }

    public int TotalGamesPlayed
    {
        get
        {
            return this._playerProfile.TotalGamesPlayed;
        }
        set
        {
            this._playerProfile.TotalGamesPlayed = value;
        }
    }

    /// <summary>
    /// Backed by the profile field TotalGamesOwn, which is also the JSON key used by load and save.
    /// </summary>
    public int TotalGamesWon
    {
        get
        {
            return this._playerProfile.TotalGamesOwn;
        }
        set
        {
            this._playerProfile.TotalGamesOwn = value;
        }
    }

    public int OneOnOneWinCount
    {
        get
        {
            return this._playerProfile.OneOnOneWinCount;
        }
        set
        {
            _playerProfile.OneOnOneWinCount = value;
        }
    }

    /// <summary>
    /// Written by CheckWaitingStatus with the whole seconds spent in the background.
    /// </summary>
    public long timeDiffrenceInSeconds
    {
        get
        {
            return _playerProfile.timeDiffrenceInSeconds;
        }
        set
        {
            _playerProfile.timeDiffrenceInSeconds = value;
        }

    }

    public float WinPercentage
    {
        // Returns 0 when no game has been played instead of dividing by zero; 3 wins out of 4
        // games gives 75.
        get { return TotalGamesPlayed == 0 ? 0f : TotalGamesWon / (float)TotalGamesPlayed * 100f; }
    }

    public long TotalEarnings
    {
        get
        {
            return _playerProfile.TotalEarnings;
        }
        set
        {
            _playerProfile.TotalEarnings = value;
        }
    }

    public float LevelProgression
    {
        get
        {
            return this._playerProfile.LevelProgressionValue;
        }
        set
        {
            this._playerProfile.LevelProgressionValue = value;
        }
    }

    public int OverallAccuracy
    {
        get
        {
            if (this._playerProfile.TotalNoOfThrows.Equals(0))
            {
                return 0;
            }
            // Zero throws returns 0 above; otherwise the percentage is truncated to an int, so 2
            // hits from 3 throws gives 66, not 67.
            float acc = ((this._playerProfile.TotalSuccessShots / (float)this._playerProfile.TotalNoOfThrows) * 100);
            return (int)acc;
        }
    }

    public int PlayerWinStreak
    {
        get
        {
            return _playerProfile.WinStreak;
        }
        set
        {
            _playerProfile.WinStreak = value;
            // Any positive streak value also counts one more win, so each call with a positive
            // value adds a win; setting 0 resets the streak without touching the win count.
            if (value > 0)
                TotalGamesWon++;
        }
    }

    /// <summary>
    /// Fraction of the current level's progress bar, moved by IncreaseLevelProgression and reduced
    /// by 1 on each level-up.
    /// </summary>
    public float GetCurrentProgression
    {
        get
        {
            return _playerProfile.CurrentProgressionValue;
        }
    }

    /// <summary>
    /// String of '0' and '1' flags, one character per table, changed through
    /// UpdateTablesUnlockedStatus.
    /// </summary>
    public string GetTblesUnlockedStatus
    {
        get
        {
            return _playerProfile.TablesUnlockedStatus;
        }
    }

    public int UsingTableID
    {
        get
        {
            return _playerProfile.UsingTableID;
        }
        set
        {
            this._playerProfile.UsingTableID = value;
        }
    }

    public int PlayerShuffleCount
    {
        get
        {
            return _playerProfile.ShuffleCount;
        }
        set
        {
            _playerProfile.ShuffleCount = value;
        }
    }

    public int PlayerRebuttalCount
    {
        get
        {
            return _playerProfile.RebuttalCount;
        }
        set
        {
            _playerProfile.RebuttalCount = value;
        }
    }
    public int MessagesCount
    {
        get
        {
            return mMessagesCount;
        }
        set
        {
            mMessagesCount = value;
        }
    }

    public int PlayerArcadeBestScore
    {
        get
        {
            return _playerProfile.ArcadeBestScore;
        }
        set
        {
            _playerProfile.ArcadeBestScore = value;
        }
    }
    public int NoOfThrowInSession
    {
        get
        {
            return _playerProfile.noOfThrowInSession;
        }
        set
        {
            _playerProfile.noOfThrowInSession = value;
        }
    }

    public int NoOfSuccessThrowInSession
    {
        get
        {
            return _playerProfile.noOfSucessThrowInSession;
        }
        set
        {
            _playerProfile.noOfSucessThrowInSession = value;
        }
    }

    public int ContinousStreakSession
    {
        get
        {
            return _playerProfile.ContinousStreakInSession;
        }
        set
        {
            _playerProfile.ContinousStreakInSession = value;
        }

    }

    public int SessionAccuracy
    {
        get
        {
            if (this._playerProfile.noOfThrowInSession.Equals(0))
            {
                return 0;
            }
            float acc = ((_playerProfile.noOfSucessThrowInSession / (float)_playerProfile.noOfThrowInSession) * 100);
            return (int)acc;
        }
    }

    public int TotalThrows
    {
        get
        {
            return _playerProfile.TotalNoOfThrows;
        }
        set
        {
            _playerProfile.TotalNoOfThrows = value;
        }
    }

    public int TotalSuccessThrows
    {
        get
        {
            return _playerProfile.TotalSuccessShots;
        }
        set
        {
            this._playerProfile.TotalSuccessShots = value;
        }
    }

    public int PlayerMaxUnlockedAI
    {
        get
        {
            return this._playerProfile.MaxUnlockedAI;
        }
        set
        {
            this._playerProfile.MaxUnlockedAI = value;
        }
    }

    /// <summary>
    /// Not stored in the profile; gameplay code has to set it for the pause timing in
    /// OnApplicationPause to apply.
    /// </summary>
    public bool IsGameInGameplayState
    {
        get
        {
            return mIsGameinGameplay;
        }
        set
        {
            mIsGameinGameplay = value;
        }
    }

    public bool IsPlayerTurn
    {
        get
        {
            return mIsPlayerTurn;
        }
        set
        {
            mIsPlayerTurn = value;
        }
    }

    public bool PlayerTutorialStatus
    {
        get
        {
            return _playerProfile.TutorialStatus;
        }
        set
        {
            _playerProfile.TutorialStatus = value;
        }
    }

    public bool PlayerOnlineModeTutorialStatus
    {
        get
        {
            return _playerProfile.OnlineTutorialStatus;
        }
        set
        {
            _playerProfile.OnlineTutorialStatus = value;
        }
    }

    public bool PlayerChallengesTutorialStatus
    {
        get
        {
            return _playerProfile.ChallengesTutorialStatus;
        }
        set
        {
            _playerProfile.ChallengesTutorialStatus = value;
        }
    }

    public bool PlayerShuffelPressStatus
    {
        get
        {
            return _playerProfile.ShuffelPressStatus;
        }
        set
        {
            _playerProfile.ShuffelPressStatus = value;
        }
    }

    /// <summary>
    /// Flags string of '0' and '1' characters, changed through UpdateAchievementUnlockedStatus.
    /// </summary>
    public string GetAchievementUnlockedStatus
    {
        get
        {
            return _playerProfile.AchievementUnlockedStatus;
        }
    }

    #endregion
    #region MONOBEHAVIOUR_METHODS

    /// <summary>
    /// Instance is published before loading, so the singleton is already set if loading throws.
    /// </summary>
    void Start()
    {
        Instance = this;
        LoadPlayerData();
        // A stored level of 0 or below is raised to 1, which keeps the PlayerLevelNo * 100 term in
        // GetLevelTarget positive.
        if (_playerProfile.LevelNo <= 0)
        {
            _playerProfile.LevelNo = 1;
        }
    }
    #endregion
    #region PRIVATE_METHODS
    /// <summary>
    /// Builds the default profile: a name "PLYR_" plus a random number from 100 to 1999, level 1,
    /// 2500 coins, 5 shuffles, 2 rebuttals, the tutorial flags and EasyMode set, only the first
    /// table flag set and no achievement flags set. It stores this JSON, saves PlayerPrefs and
    /// calls LoadPlayerData again, which now finds the string and takes the parsing branch.
    /// </summary>
    void CreateJsonfile()
    {
        CJSON.JSONObject CreatePlayerProfileJson = new CJSON.JSONObject(CJSON.JSONObject.Type.OBJECT);
        CreatePlayerProfileJson.AddField("Name", "PLYR_" + UnityEngine.Random.Range(100, 2000));
        CreatePlayerProfileJson.AddField("LevelNo", 1);
        CreatePlayerProfileJson.AddField("TotalGamesPlayed", 0);
        CreatePlayerProfileJson.AddField("OneOnOneWinCount", 0);
        CreatePlayerProfileJson.AddField("TotalGamesOwn", 0);
        CreatePlayerProfileJson.AddField("TotalEarnings", 0);
        CreatePlayerProfileJson.AddField("PreviousLevelTarget", 0);
        CreatePlayerProfileJson.AddField("WinStreak", 0);
        CreatePlayerProfileJson.AddField("coins", 2500);
        CreatePlayerProfileJson.AddField("ArcadeBestScore", 0);
        CreatePlayerProfileJson.AddField("TotalNoOfThrows", 0);
        CreatePlayerProfileJson.AddField("TotalSuccessShots", 0);
        CreatePlayerProfileJson.AddField("MaxUnlockedAI", 0);
        CreatePlayerProfileJson.AddField("ChallengesCleared", 0);
        CreatePlayerProfileJson.AddField("UsingTableID", 0);
        CreatePlayerProfileJson.AddField("ShuffleCount", 5);
        CreatePlayerProfileJson.AddField("RebuttalCount", 2);
        CreatePlayerProfileJson.AddField("AvatarID", 0);
        CreatePlayerProfileJson.AddField("WinPercentage", 0);
        CreatePlayerProfileJson.AddField("LevelProgressionValue", 0);
        CreatePlayerProfileJson.AddField("Accuracy", 0);
        CreatePlayerProfileJson.AddField("LevelTarget", 0);
        CreatePlayerProfileJson.AddField("CurrentXPVal", 0);
        CreatePlayerProfileJson.AddField("CurrentProgressionValue", 0);
        CreatePlayerProfileJson.AddField("IncreamentFactor", 0);
        CreatePlayerProfileJson.AddField("TablesUnlockedStatus", "1000000000");
        CreatePlayerProfileJson.AddField("AchievementUnlockedStatus", "000000000000000");
        CreatePlayerProfileJson.AddField("TutorialStatus", true);
        CreatePlayerProfileJson.AddField("OnlineTutorialStatus", true);
        CreatePlayerProfileJson.AddField("ChallengesTutorialStatus", true);
        CreatePlayerProfileJson.AddField("ShuffelPressStatus", true);
        CreatePlayerProfileJson.AddField("EasyMode", true);
        PlayerPrefs.SetString("PlayerProfile", CreatePlayerProfileJson.print());
        PlayerPrefs.Save();
        LoadPlayerData();
    }

    /// <summary>
    /// Reads the whole profile from the "PlayerProfile" key. An empty or missing string means first
    /// launch and sends control to CreateJsonfile, which calls back here once the default is
    /// stored.
    /// </summary>
    private void LoadPlayerData()
    {
        string loadedDataFile = PlayerPrefs.GetString("PlayerProfile");
        if (String.IsNullOrEmpty(loadedDataFile))
        {
            isFirstTime = true;
            CreateJsonfile();
        }
        else
        {
            CJSON.JSONObject playerData = new CJSON.JSONObject(PlayerPrefs.GetString("PlayerProfile"));
            this._playerProfile.Name = playerData.GetField("Name") + string.Empty;
            this._playerProfile.LevelNo = (int)playerData.GetField("LevelNo").n;
            this._playerProfile.TotalGamesPlayed = (int)playerData.GetField("TotalGamesPlayed").n;
            this._playerProfile.TotalGamesOwn = (int)playerData.GetField("TotalGamesOwn").n;
            this._playerProfile.OneOnOneWinCount = (int)playerData.GetField("OneOnOneWinCount").n;
            long totalEarnings = (long)playerData.GetField("TotalEarnings").n;
            // Negative stored earnings are flipped to their absolute value rather than rejected.
            if (totalEarnings < 0)
                totalEarnings = -totalEarnings;
            _playerProfile.TotalEarnings = totalEarnings;
            this._playerProfile.PreviousLevelTarget = (int)playerData.GetField("PreviousLevelTarget").n;
            this._playerProfile.WinStreak = (int)playerData.GetField("WinStreak").n;
            this._playerProfile.ChallengesCleared = (int)playerData.GetField("ChallengesCleared").n;
            this._playerProfile.UsingTableID = (int)playerData.GetField("UsingTableID").n;
            this._playerProfile.ShuffleCount = (int)playerData.GetField("ShuffleCount").n;
            this._playerProfile.RebuttalCount = (int)playerData.GetField("RebuttalCount").n;
            this._playerProfile.WinPercentage = playerData.GetField("WinPercentage").n;
            this._playerProfile.LevelProgressionValue = playerData.GetField("LevelProgressionValue").n;
            this._playerProfile.Accuracy = playerData.GetField("Accuracy").n;
            this._playerProfile.LevelTarget = playerData.GetField("LevelTarget").n;
            this._playerProfile.CurrentXPVal = playerData.GetField("CurrentXPVal").n;
            this._playerProfile.CurrentProgressionValue = playerData.GetField("CurrentProgressionValue").n;
            this._playerProfile.IncreamentFactor = playerData.GetField("IncreamentFactor").n;
            this._playerProfile.ArcadeBestScore = (int)playerData.GetField("ArcadeBestScore").n;
            this._playerProfile.TotalNoOfThrows = (int)playerData.GetField("TotalNoOfThrows").n;
            this._playerProfile.TotalSuccessShots = (int)playerData.GetField("TotalSuccessShots").n;
            this._playerProfile.MaxUnlockedAI = (int)playerData.GetField("MaxUnlockedAI").n;
            this._playerProfile.AvatarID = (int)playerData.GetField("AvatarID").n;
            this._playerProfile.TutorialStatus = playerData.GetField("TutorialStatus").b;
            this._playerProfile.OnlineTutorialStatus = playerData.GetField("OnlineTutorialStatus").b;
            this._playerProfile.ChallengesTutorialStatus = playerData.GetField("ChallengesTutorialStatus").b;
            this._playerProfile.ShuffelPressStatus = playerData.GetField("ShuffelPressStatus").b;
            this._playerProfile.EasyMode = playerData.GetField("EasyMode").b;

            // On the first-launch pass the stored coins are ignored: Custom sets the starting
            // amount by build type, and the table and achievement flags are set to their defaults.
            if (isFirstTime)
            {
                Custom();
                this._playerProfile.TablesUnlockedStatus = "1000000000";
                this._playerProfile.AchievementUnlockedStatus = "000000000000000";
            }
            else
            {
                // Coins are read as a JSON number and cast to long, and a negative value is
                // flipped positive as with TotalEarnings.
                long coins = (long)playerData.GetField("coins").n;
                if (coins < 0)
                    coins = -coins;
                this._playerProfile.coins = coins;
                this._playerProfile.TablesUnlockedStatus = playerData.GetField("TablesUnlockedStatus") + string.Empty;
                this._playerProfile.AchievementUnlockedStatus = playerData.GetField("AchievementUnlockedStatus") + string.Empty;
            }
        }
    }

    /// <summary>
    /// Sets the starting coins from the build type: 2500 for Free and Premium, and 10000 for Custom
    /// and CustomWithQuit. Any other value leaves coins unchanged. This needs
    /// ExternalInterfaceHandler.Instance to be set before the first load.
    /// </summary>
    void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                _playerProfile.coins = 2500;
                break;
            case eEXTERNAL_Build_Type.Premium:
                _playerProfile.coins = 2500;
                break;
            case eEXTERNAL_Build_Type.Custom:
                _playerProfile.coins = 10000;
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _playerProfile.coins = 10000;
                break;
        }
    }






    /// <summary>
    /// Adds only positive amounts, then fires an achievement when this call carried the total
    /// across 500000 or 2000000. Subtracting pCoins recovers the earlier total: 450000 plus 60000
    /// gives 510000, whose earlier value of 450000 was below the mark. A zero or negative pCoins
    /// leaves the total unchanged and cannot meet both conditions.
    /// </summary>
    public void UpdateTotalEarnings(long pCoins)
    {
        if (pCoins > 0)
        {
            TotalEarnings += pCoins;
        }

        if (TotalEarnings >= 500000 && TotalEarnings - pCoins < 500000)
        {
            AchievementHandler.Instance.Achievements[9].SendAchievementData();
        }

        if (TotalEarnings >= 2000000 && TotalEarnings - pCoins < 2000000)
        {
            AchievementHandler.Instance.Achievements[10].SendAchievementData();
        }
    }



    /// <summary>
    /// Writes every profile field back under the same keys that LoadPlayerData reads, so a field
    /// added to one method must be added to the other. Coins and TotalEarnings are cast to float
    /// before they are stored.
    /// </summary>
    public void SavePlayerInfo()
    {
        CJSON.JSONObject savePlayerProfileJson = new CJSON.JSONObject(CJSON.JSONObject.Type.OBJECT);
        savePlayerProfileJson.AddField("Name", _playerProfile.Name);
        savePlayerProfileJson.AddField("LevelNo", _playerProfile.LevelNo);
        savePlayerProfileJson.AddField("TotalGamesPlayed", _playerProfile.TotalGamesPlayed);
        savePlayerProfileJson.AddField("TotalGamesOwn", _playerProfile.TotalGamesOwn);
        savePlayerProfileJson.AddField("OneOnOneWinCount", _playerProfile.OneOnOneWinCount);
        savePlayerProfileJson.AddField("TotalEarnings", (float)_playerProfile.TotalEarnings);
        savePlayerProfileJson.AddField("PreviousLevelTarget", _playerProfile.PreviousLevelTarget);
        savePlayerProfileJson.AddField("WinStreak", _playerProfile.WinStreak);
        savePlayerProfileJson.AddField("coins", (float)_playerProfile.coins);
        savePlayerProfileJson.AddField("ArcadeBestScore", _playerProfile.ArcadeBestScore);
        savePlayerProfileJson.AddField("TotalNoOfThrows", _playerProfile.TotalNoOfThrows);
        savePlayerProfileJson.AddField("TotalSuccessShots", _playerProfile.TotalSuccessShots);
        savePlayerProfileJson.AddField("MaxUnlockedAI", _playerProfile.MaxUnlockedAI);
        savePlayerProfileJson.AddField("ChallengesCleared", _playerProfile.ChallengesCleared);
        savePlayerProfileJson.AddField("UsingTableID", _playerProfile.UsingTableID);
        savePlayerProfileJson.AddField("ShuffleCount", _playerProfile.ShuffleCount);
        savePlayerProfileJson.AddField("RebuttalCount", _playerProfile.RebuttalCount);
        savePlayerProfileJson.AddField("AvatarID", _playerProfile.AvatarID);
        savePlayerProfileJson.AddField("WinPercentage", _playerProfile.WinPercentage);
        savePlayerProfileJson.AddField("LevelProgressionValue", _playerProfile.LevelProgressionValue);
        savePlayerProfileJson.AddField("Accuracy", _playerProfile.Accuracy);
        savePlayerProfileJson.AddField("LevelTarget", _playerProfile.LevelTarget);
        savePlayerProfileJson.AddField("CurrentXPVal", _playerProfile.CurrentXPVal);
        savePlayerProfileJson.AddField("CurrentProgressionValue", _playerProfile.CurrentProgressionValue);
        savePlayerProfileJson.AddField("IncreamentFactor", _playerProfile.IncreamentFactor);
        savePlayerProfileJson.AddField("TablesUnlockedStatus", _playerProfile.TablesUnlockedStatus);
        savePlayerProfileJson.AddField("AchievementUnlockedStatus", _playerProfile.AchievementUnlockedStatus);
        savePlayerProfileJson.AddField("TutorialStatus", _playerProfile.TutorialStatus);
        savePlayerProfileJson.AddField("OnlineTutorialStatus", _playerProfile.OnlineTutorialStatus);
        savePlayerProfileJson.AddField("ChallengesTutorialStatus", _playerProfile.ChallengesTutorialStatus);
        savePlayerProfileJson.AddField("ShuffelPressStatus", _playerProfile.ShuffelPressStatus);
        savePlayerProfileJson.AddField("EasyMode", _playerProfile.EasyMode);

        PlayerPrefs.SetString("PlayerProfile", savePlayerProfileJson.print());
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Writes pData as ASCII bytes into Assets/Resources/FolderName under the project folder,
    /// creating that folder first if it does not exist.
    /// </summary>
    private void WriteDataInFile(string pData, string filename, string FolderName)
    {

        var dataPath = Application.dataPath;
        dataPath = dataPath + "/";
        // Cuts Application.dataPath back to its parent folder: "/Game/Assets" loses five
        // characters to become "/Game/A", and then everything from the last '/' is dropped,
        // leaving "/Game".
        string Path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        Path = Path.Substring(0, Path.LastIndexOf('/'));
        dataPath = Path + "/Assets/Resources/" + FolderName;
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        dataPath = Path + "/Assets/Resources/" + FolderName + "/";
        File.WriteAllBytes(dataPath + filename, Encoding.ASCII.GetBytes(pData));
    }

    /// <summary>
    /// Adds XP for a finished game and levels up when XP reaches the level target. Only PlayWinCash
    /// and Play1On1 games earn XP: 75 for a win and 25 for a loss. CurrentProgressionValue moves by
    /// the same amount divided by LevelTarget, so it runs from 0 toward 1 across a level.
    /// </summary>
    public void IncreaseLevelProgression(bool pIsGameWon)
    {
        GameManager gameManager = GameManager._instance;

        float levelTarget = GetLevelTarget();

        // LevelTarget is only ever raised here, never lowered.
        if (this._playerProfile.LevelTarget < levelTarget)
        {
            this._playerProfile.LevelTarget = levelTarget;
        }
        this._playerProfile.IncreamentFactor = 1f / this._playerProfile.LevelTarget;
        if (gameManager._GameMode == eGameMode.PlayWinCash || gameManager._GameMode == eGameMode.Play1On1)
        {
            if (pIsGameWon)
            {
                this._playerProfile.CurrentXPVal += 75;
                this._playerProfile.CurrentProgressionValue += (75 * this._playerProfile.IncreamentFactor);
            }
            else
            {
                this._playerProfile.CurrentXPVal += 25;
                this._playerProfile.CurrentProgressionValue += (25 * this._playerProfile.IncreamentFactor);
            }
        }


        // Worked example from a new profile: level 1 with PreviousLevelTarget 0 gives a target of
        // 100. A win makes XP 75 and progression 0.75. A later loss makes XP 100, so
        // PreviousLevelTarget becomes 100, progression becomes 0, the level becomes 2 and XP
        // becomes 0, and the next target is 100 + 2 * 100 = 300. At most one level is gained per
        // call, and any surplus XP carries over.
        if (this._playerProfile.CurrentXPVal >= this._playerProfile.LevelTarget)
        {
            // Uses the level number before the increment below, so PreviousLevelTarget becomes the
            // target computed by GetLevelTarget at the start of this call.
            this._playerProfile.PreviousLevelTarget += PlayerLevelNo * 100;
            this._playerProfile.CurrentProgressionValue -= 1;
            this.PlayerLevelNo = this.PlayerLevelNo + 1;
            this._playerProfile.CurrentXPVal -= this._playerProfile.LevelTarget;
            // These achievements fire only on reaching exactly level 10 or 25; the checks still
            // catch them because levels rise one at a time.
            if (this.PlayerLevelNo == 10)
            {
                AchievementHandler.Instance.Achievements[3].SendAchievementData();
            }

            if (this.PlayerLevelNo == 25)
            {
                AchievementHandler.Instance.Achievements[4].SendAchievementData();
            }
        }
    }

    /// <summary>
    /// Accumulates 100 times each level reached, so level 3 on a fresh profile needs 100 + 200 +
    /// 300 = 600.
    /// </summary>
    private float GetLevelTarget()
    {
        return this._playerProfile.PreviousLevelTarget + PlayerLevelNo * 100;
    }

    /// <summary>
    /// Unlocks only the next AI in order: with MaxUnlockedAI at 3, ID 4 raises it to 4, while ID 6
    /// is ignored. The value is capped at 15.
    /// </summary>
    public void UpdateAILockStatus(int AIIDToUnlock)
    {
        if ((this._playerProfile.MaxUnlockedAI + 1) == AIIDToUnlock)
        {
            this._playerProfile.MaxUnlockedAI = this._playerProfile.MaxUnlockedAI + 1;
            if (this._playerProfile.MaxUnlockedAI >= 15)
            {
                this._playerProfile.MaxUnlockedAI = 15;
            }
        }
    }

    /// <summary>
    /// Sets the character at pTableId to '1'. An index at or past the string's length is ignored.
    /// The string is then rebuilt from the changed character array.
    /// </summary>
    public void UpdateTablesUnlockedStatus(int pTableId)
    {
        if (pTableId >= _playerProfile.TablesUnlockedStatus.Length)
        {
            return;
        }

        char[] CArray = this._playerProfile.TablesUnlockedStatus.ToCharArray();

        CArray[pTableId] = '1';

        this._playerProfile.TablesUnlockedStatus = string.Empty;

        foreach (char c in CArray)
        {
            this._playerProfile.TablesUnlockedStatus += c;
        }
    }

    /// <summary>
    /// Sets the flag the same way as UpdateTablesUnlockedStatus, then marks every achievement whose
    /// flag is '1' as achieved in AchievementHandler. This relies on Achievements having at least
    /// as many entries as the string has characters.
    /// </summary>
    public void UpdateAchievementUnlockedStatus(int pAchievementId)
    {
        if (pAchievementId >= _playerProfile.AchievementUnlockedStatus.Length)
        {
            return;
        }

        char[] CArray = this._playerProfile.AchievementUnlockedStatus.ToCharArray();

        CArray[pAchievementId] = '1';

        this._playerProfile.AchievementUnlockedStatus = string.Empty;

        foreach (char c in CArray)
        {
            this._playerProfile.AchievementUnlockedStatus += c;
        }
        for (int i = 0; i < _playerProfile.AchievementUnlockedStatus.Length; i++)
        {
            if (CArray[i] == '1')
            {
                AchievementHandler.Instance.Achievements[i].IsaAchieved = true;
            }
        }
    }
    #endregion
    #region WAITING_TIME_HANDLER
    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns. Pausing
    /// always saves the profile; during gameplay it also stores the current DateTime ticks under
    /// "GamePausedTime" for the resume path to compare against.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {

            if (IsGameInGameplayState)
            {
                CheckWaitingStatus();
            }
        }

        else if (isPause)
        {
            SavePlayerInfo();

            if (IsGameInGameplayState)
            {
                long _currentTicks = DateTime.Now.Ticks;
                PlayerPrefs.SetString("GamePausedTime", "" + _currentTicks);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Converts the stored ticks to whole seconds (10,000,000 ticks per second). It reloads the
    /// first scene if the gap is over BackgroundWaitingTimeInSeconds or, failing that, over 30
    /// seconds, so the smaller of the two limits applies: with a 60-second setting, a 45-second
    /// pause still reloads.
    /// </summary>
    void CheckWaitingStatus()
    {
        if (PlayerPrefs.HasKey("GamePausedTime"))
        {
            string _pausedTime = PlayerPrefs.GetString("GamePausedTime");
            long pausedTicks = long.Parse(_pausedTime);
            long currentTicks = DateTime.Now.Ticks;
            long differenceTicks = currentTicks - pausedTicks;
            timeDiffrenceInSeconds = (int)(differenceTicks / 10000000);
            if (timeDiffrenceInSeconds > BackgroundWaitingTimeInSeconds)
            {
                Application.LoadLevel(0);
            }
            else
            {
				if (timeDiffrenceInSeconds > 30)
				{
					Application.LoadLevel(0);
				}
            }
        }
    }

    /// <summary>
    /// Works out whose turn it is after timeInSeconds when turns switch every 5 seconds. An even
    /// count of whole 5-second blocks keeps the given side and an odd count flips it, so true with
    /// 12 seconds gives true, and true with 7 seconds gives false.
    /// </summary>
    bool GetCurrentPlayerTurn(bool isPlayerTurn, int timeInSeconds)
    {
        bool IsPlayerTurn = false;
        if (isPlayerTurn)
        {
            int resuleInMultiple = timeInSeconds / 5;
            if (resuleInMultiple % 2 == 0)
            {
                IsPlayerTurn = true;
            }
            else
            {
                IsPlayerTurn = false;
            }
        }
        else
        {
            int resuleInMultiple = timeInSeconds / 5;
            if (resuleInMultiple % 2 == 0)
            {
                IsPlayerTurn = false;
            }
            else
            {
                IsPlayerTurn = true;
            }
        }
        return IsPlayerTurn;
    }

    void OnApplicationQuit()
    {
        SavePlayerInfo();
    }

    void OnApplicationPause()
    {
        SavePlayerInfo();
    }
    #endregion
}
