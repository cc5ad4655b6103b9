/*
 * Drives the computer opponent: it picks an opponent name and profile, then plays the opponent's
 * turns. For naming, a JSON name list is shuffled once under a fixed seed and split into seven
 * accuracy buckets. Names are then drawn without repetition from working copies, which are
 * refilled when a bucket runs dry. For turns, GetMatchedAI picks a recorded sample set and
 * GetAIProperties decides whether to rack before throwing. SelectThrowType replays recorded throws
 * one by one; when they run out it switches to a generated hit/miss schedule that OnStart builds
 * through SetAiThrowTypes and OfflineAIActions steps through.
 */
using UnityEngine;
using System.Collections;
using CJSON;
using System.Collections.Generic;
using System.Linq;

public class AIController : MonoBehaviour
{
    public List<Vector3> _FinalEndPos = new List<Vector3>();
    /// <summary>
    /// Last computed target point; GetHitPoint leaves it unchanged when the current player's
    /// pattern is null, so the previous target is reused.
    /// </summary>
    Vector3 mV3EndPoint;
    /// <summary>
    /// Accuracy as a percentage: OnStart divides cups times 100 by it to size the throw schedule.
    /// </summary>
    float miCurrentAccuracy;

    int miCurrentAIId;
    /// <summary>
    /// Length of the schedule computed by OnStart.
    /// </summary>
    int miTotalThrows;
    /// <summary>
    /// Hit/miss schedule where 1 means the next generated throw hits a cup and 0 means it misses;
    /// filled by SetAiThrowTypes and read cyclically by OfflineAIActions.
    /// </summary>
    public int[] iThrowOrder;
    public int fileindex;
    int miTotalHits;
    int miTotalNoOfSets;
    /// <summary>
    /// Cursor into iThrowOrder, reset whenever a new schedule is built.
    /// </summary>
    int miCurrentThrowCount;
    /// <summary>
    /// Number of hits ArrageStes places in each set; it is also the exclusive upper bound of that
    /// method's roll, so with 2 the roll is 0 or 1.
    /// </summary>
    int miHitRateForEachSet;
    int miCurrentAIRebuttals;
    bool mbIsHit;


    public AIData[] _AIPlayersData;
    public eThrowType _ThrowType;

    public InputControl _InputControllerRef;

    /// <summary>
    /// Cursor into the chosen sample's _samples list; reset by GetMatchedAI and advanced after each
    /// replayed throw.
    /// </summary>
    private int mSampleValuesIndex;
    /// <summary>
    /// Index of the sample set chosen from PlayerSamples for this match.
    /// </summary>
    private int mSampleIndex;

    [SerializeField]
    private List<string> DefaultNamesList = new List<string>();
    /// <summary>
    /// AiList1 to AiList7 are master buckets filled once from DefaultNamesList; DAiList1 to
    /// DAiList7 are the working copies that GetNameOnAccuracy removes names from.
    /// </summary>
    [SerializeField]
    private List<string> AiList1 = new List<string>();
    [SerializeField]
    private List<string> AiList2 = new List<string>();
    [SerializeField]
    private List<string> AiList3 = new List<string>();
    [SerializeField]
    private List<string> AiList4 = new List<string>();
    [SerializeField]
    private List<string> AiList5 = new List<string>();
    [SerializeField]
    private List<string> AiList6 = new List<string>();
    [SerializeField]
    private List<string> AiList7 = new List<string>();
    [SerializeField]
    private List<string> DAiList1 = new List<string>();
    [SerializeField]
    private List<string> DAiList2 = new List<string>();
    [SerializeField]
    private List<string> DAiList3 = new List<string>();
    [SerializeField]
    private List<string> DAiList4 = new List<string>();
    [SerializeField]
    private List<string> DAiList5 = new List<string>();
    [SerializeField]
    private List<string> DAiList6 = new List<string>();
    [SerializeField]
    private List<string> DAiList7 = new List<string>();

    [SerializeField]
    private string AIname = string.Empty;
    /// <summary>
    /// Guards the one-time JSON load and bucket split; the buckets are appended to, so a second
    /// load would duplicate names.
    /// </summary>
    public bool IsLoadedFirst = true;
    private JSONObject mCurrentAISamples;
    eAIType mAIType;
    /// <summary>
    /// Counts rackings the AI has done outside PlayWinCash; GetAIProperties caps it at 2, and only
    /// OnStart in edit mode resets it.
    /// </summary>
    private int NoOFAIRackingUsed;
    public bool _isAITurn;
    private string OpponentName;
    private string LastNameFChar;

    /// <summary>
    /// Shuffle bookkeeping: the last roll and the cup count at the last racking, so the AI never
    /// racks twice at the same count or on two qualifying turns in a row.
    /// </summary>
    int miShuffleRoll;
    int miPreviousShuffleRoll;
    int CupsSuffled;

    public bool isEditMode = false;
    public TextAsset OpponentNames;

    /// <summary>
    /// Besides storing the index, loads that profile's rebuttal count in PlayWinCash mode. The
    /// index must be valid for _AIPlayersData, because every profile getter below dereferences it.
    /// </summary>
    public int _CurrentAIId
    {
        set
        {
            miCurrentAIId = value;

            if (GameManager._instance._GameMode == eGameMode.PlayWinCash)
            {
                miCurrentAIRebuttals = _AIPlayersData[miCurrentAIId]._Rebuttals;
            }
        }
    }

    public int GetCurrentAIID
    {
        get
        {
            return miCurrentAIId;
        }
    }

    public string GetCurrentAIName
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._sName;
        }
    }

    public Sprite GetCurrentAIImage
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._Image;
        }
    }

    public float _CurrentAccuracy
    {
        get
        {
            return miCurrentAccuracy;
        }
        set
        {
            miCurrentAccuracy = value;
        }

    }

    public int _TotalNoHits
    {
        set
        {
            miTotalHits = value;
        }
    }

    public int GetWinningRating
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._WinningRating;
        }
    }

    public int GetLossRating
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._LossRating;
        }
    }

    public int GetWinningXp
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._WinningXP;
        }
    }

    public int GetTargetWins
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._TargetWins;
        }
    }

    public int GetAIRebuttals
    {
        get
        {
            return miCurrentAIRebuttals;
        }
        set
        {
            miCurrentAIRebuttals = value;
        }
    }

    public int GetAILevelNo
    {
        get
        {
            return _AIPlayersData[miCurrentAIId]._LevelNo;
        }
    }

    #region OnlineMode methods

    /// <summary>
    /// Sets OpponentName in upper case. One roll in six (value 2 of 0 to 5) gives a generic PLYR_
    /// name numbered 2001 to 9999; otherwise a name is drawn from the bucket for the player's
    /// accuracy index.
    /// </summary>
    public void SetOnlineOpponentName()
    {
        if (Random.Range(0,6).Equals(2))
        {
            AIname = "PLYR_" + Random.Range(2001, 10000);
        }
        else
        {
            if (IsLoadedFirst)
            {
                IsLoadedFirst = false;
                // First call only: builds the master buckets, then the working copies.
                FirstTimeLoad();
                CloneTheLists();
            }

            AIname = GetNameOnAccuracy();
            // "false" is the sentinel GetNameOnAccuracy returns for an empty bucket; the copies
            // are refilled and the draw retried once, so names repeat only after a bucket is
            // exhausted.
            if (AIname.Equals("false"))
            {
                CloneTheLists();
                AIname = GetNameOnAccuracy();
            }

            if (AIname.Length > 12)
            {
                AIname = NameMaker(AIname);
            }
        }
        OpponentName = AIname.ToUpper();
    }

    /// <summary>
    /// Replaces every working bucket with a fresh copy of its master list, restoring all names; the
    /// masters are not modified here.
    /// </summary>
    private void CloneTheLists()
    {
        DAiList1.Clear();
        DAiList2.Clear();
        DAiList3.Clear();
        DAiList4.Clear();
        DAiList5.Clear();
        DAiList6.Clear();
        DAiList7.Clear();

        DAiList1 = new List<string>(AiList1);
        DAiList2 = new List<string>(AiList2);
        DAiList3 = new List<string>(AiList3);
        DAiList4 = new List<string>(AiList4);
        DAiList5 = new List<string>(AiList5);
        DAiList6 = new List<string>(AiList6);
        DAiList7 = new List<string>(AiList7);
    }

    private void FirstTimeLoad()
    {
        JSONObject ljson = new JSONObject(OpponentNames.text);
        // Resets Unity's global random state to a fixed seed, so the shuffle below yields the same
        // order on every run for the same name file; later Random calls continue from this seeded
        // state.
        Random.seed = 1;
        GetPlayersNameList(ljson);
        // Requires DefaultNamesList to hold at least 1155 names, since PlayersSeprateList reads up
        // to index 1154.
        PlayersSeprateList();
    }

    /// <summary>
    /// Draws and removes a random name from the working bucket chosen by accuracyIndex, where 0 to
    /// 6 map to DAiList1 to DAiList7, and also stores it in AIname. An index outside 0 to 6 matches
    /// no case and returns AIname unchanged.
    /// </summary>
    private string GetNameOnAccuracy()
    {

        int AccIndex = PlayerSamples.Instance.accuracyIndex;
        int randomNumber = 0;

        switch (AccIndex)
        {
            case 0:
                if (DAiList1.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList1.Count);
                AIname = DAiList1[randomNumber];
                DAiList1.RemoveAt(randomNumber);
                break;

            case 1:
                if (DAiList2.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList2.Count);
                AIname = DAiList2[randomNumber];
                DAiList2.RemoveAt(randomNumber);
                break;

            case 2:
                if (DAiList3.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList3.Count);
                AIname = DAiList3[randomNumber];
                DAiList3.RemoveAt(randomNumber);
                break;
            case 3:
                if (DAiList4.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList4.Count);
                AIname = DAiList4[randomNumber];
                DAiList4.RemoveAt(randomNumber);
                break;

            case 4:
                if (DAiList5.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList5.Count);
                AIname = DAiList5[randomNumber];
                DAiList5.RemoveAt(randomNumber);
                break;
            case 5:
                if (DAiList6.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList6.Count);
                AIname = DAiList6[randomNumber];
                DAiList6.RemoveAt(randomNumber);
                break;
            case 6:
                if (DAiList7.Count == 0)
                {
                    return "false";
                }
                randomNumber = Random.Range(0, DAiList7.Count);
                AIname = DAiList7[randomNumber];
                DAiList7.RemoveAt(randomNumber);
                break;
        }
        return AIname;
    }

    /// <summary>
    /// With a hyphen, keeps the part before the first hyphen plus the initial after it, so
    /// "Abcdefghijkl-Mnop" becomes "Abcdefghijkl M.". Without a hyphen, cuts the name to its first
    /// 12 characters. The hyphen form is not length-limited, so its result can still exceed 12
    /// characters.
    /// </summary>
    private string NameMaker(string pName)
    {
        int tIndex = 0;
        if (pName.Contains("-"))
        {
            tIndex = pName.IndexOf("-") + 1;
            LastNameFChar = pName.Substring(tIndex, 1);
            pName = pName.Substring(0, pName.IndexOf("-"));
            pName = pName + " " + LastNameFChar + ".";
        }
        else
        {
            pName = pName.Substring(0, 12);
        }
        return pName;
    }

    /// <summary>
    /// Reorders pStrList into DefaultNamesList by a 1-based permutation, where entry i takes
    /// pStrList[pIndexes[i] - 1]. The copy on the first line sizes the target so the indexed writes
    /// stay in range.
    /// </summary>
    private void Suffle(List<string> pStrList, int[] pIndexes)
    {
        DefaultNamesList = new List<string>(pStrList);

        for (int i = 0; i < pIndexes.Length; i++)
        {
            DefaultNamesList[i] = pStrList[pIndexes[i] - 1];
        }
    }

    private void GetPlayersNameList(JSONObject pJsonOppNames)
    {
        List<string> tStrList = new List<string>();

        for (int i = 0; i < pJsonOppNames.GetField("Names").list.Count; i++)
            tStrList.Add(pJsonOppNames.GetField("Names").list[i] + string.Empty);
        Suffle(tStrList, GetRandomNumbers(tStrList.Count));
    }

    /// <summary>
    /// Returns a permutation of 1 to pArrayLength. It fills the values in order, then swaps each
    /// position i with position (r + 1) mod length for a random r; for length 3, r = 2 at i = 0
    /// swaps position 0 with itself. The values stay 1-based to match Suffle.
    /// </summary>
    public int[] GetRandomNumbers(int pArrayLength = 10)
    {

        int[] array = new int[pArrayLength];

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = i + 1;
        }


        for (int i = 0; i < array.Length; i++)
        {
            int tRandom = Random.Range(0, pArrayLength);

            int value1 = array[(tRandom + 1) % pArrayLength];
            array[(tRandom + 1) % pArrayLength] = array[i];
            array[i] = value1;
        }

        return array;
    }

    /// <summary>
    /// Splits the shuffled names into seven consecutive ranges of 300, 250, 200, 180, 130, 60 and
    /// 35 names, 1155 in total, one range per accuracy bucket. The switch inside the loop simply
    /// runs each range once, in order.
    /// </summary>
    private void PlayersSeprateList()
    {
        int index = 0;
        for (int i = 0; i < 7; i++)
        {
            switch (i)
            {
                case 0:
                    for (index = 0; index < 300; index++)
                    {
                        AiList1.Add(DefaultNamesList[index]);
                    }
                    break;

                case 1:
                    for (index = 300; index < 550; index++)
                    {
                        AiList2.Add(DefaultNamesList[index]);
                    }
                    break;

                case 2:
                    for (index = 550; index < 750; index++)
                    {
                        AiList3.Add(DefaultNamesList[index]);
                    }
                    break;

                case 3:
                    for (index = 750; index < 930; index++)
                    {
                        AiList4.Add(DefaultNamesList[index]);
                    }
                    break;

                case 4:
                    for (index = 930; index < 1060; index++)
                    {
                        AiList5.Add(DefaultNamesList[index]);
                    }
                    break;

                case 5:
                    for (index = 1060; index < 1120; index++)
                    {
                        AiList6.Add(DefaultNamesList[index]);
                    }
                    break;

                case 6:
                    for (index = 1120; index < 1155; index++)
                    {
                        AiList7.Add(DefaultNamesList[index]);
                    }
                    break;
            }
        }
    }

    public string GetOnlineOpponentName()
    {
        return OpponentName;
    }

    #endregion OnlineMode methods

    #region OfflineMode methods Core mechanical actions

    /// <summary>
    /// Defaults used until OnStart recomputes them.
    /// </summary>
    void Start()
    {
        miTotalNoOfSets = 5;
        miHitRateForEachSet = 2;
        NoOFAIRackingUsed = 0;
    }

    /// <summary>
    /// Contain all actions need to do AI ON start of the each level
    /// </summary>    
    public void OnStart()
    {
        // Normal play uses half the cups in play as the set count (at least 1) and cups * 100 /
        // accuracy as the throw count. With 10 cups and accuracy 50, that gives 5 sets and 20
        // throws. Each set carries 2 hits, so 10 of the 20 throws hit, matching 50 percent.
        _isAITurn = false;
        try
        {
            if (!isEditMode)
            {
                miTotalNoOfSets = Mathf.Max(1, GameManager._instance._PatternGenerator.GetTotalCups(1) / 2);
                miHitRateForEachSet = 2;
                miTotalThrows = (int)((GameManager._instance._PatternGenerator.GetTotalCups(1) * 100) / (_CurrentAccuracy));
            }
            else
            {
                // Edit mode uses the selected profile's accuracy and a fixed base: accuracy 40
                // gives 1000 / 40 = 25 throws in 5 sets of 5, of which 10 hit, again 40 percent.
                NoOFAIRackingUsed = 0;
                miTotalNoOfSets = 5;
                miHitRateForEachSet = 2;
                _CurrentAccuracy = _AIPlayersData[miCurrentAIId]._iAccuracy;
                miTotalThrows = (int)(1000 / (_CurrentAccuracy));
            }
            SetAiThrowTypes(miTotalThrows);
        }
        catch (System.Exception)
        {
            // On any exception the schedule becomes 25 zeros, so every generated throw misses.
            SetAiThrowTypes(0);
        }
    }

    /// <summary>
    /// Picks a new sample set for the restarted game; the throw schedule is not rebuilt here.
    /// </summary>
    public void OnGameRestart()
    {
        if (!isEditMode)
            GetMatchedAI();
    }

    /// <summary>
    /// Initializes all the requried properties need to do makethrow 
    /// </summary>
    void SetAiThrowTypes(int pTotalThrows)
    {
        // Skipped while the game is in the background, which leaves the previous schedule and
        // throw cursor in place.
        if (GameManager._instance.isGameinBackground) return;

        miCurrentThrowCount = 0;

        if (pTotalThrows.Equals(0))
        {
            iThrowOrder = new int[25];
        }
        else
        {
            iThrowOrder = new int[pTotalThrows];

            // The quotient and remainder split pTotalThrows across the sets; the array allocated
            // above is filled in place and returned.
            iThrowOrder =
                GetOrderedlist(iThrowOrder, miTotalNoOfSets, (pTotalThrows / miTotalNoOfSets),
                    (pTotalThrows % miTotalNoOfSets));
        }
    }

    /// <summary>
    /// Gets the ordered list with required sorted values
    /// </summary>    
    int[] GetOrderedlist(int[] pArrayToSet, int piNoOfSets, int piBlocksPerEachSet, int piRemainingBlocks)
    {
        // Gives the first (remainder) sets one extra throw each: 13 throws over 5 sets gives 13 /
        // 5 = 2 with remainder 3, so the set sizes are 3, 3, 3, 2, 2, summing to 13. Each set's
        // pattern is written consecutively. The set count comes from miTotalNoOfSets, so the sizes
        // add up to the array length only when piNoOfSets equals that field.
        int mainIndex = 0;
        int subIndex = 0;

        int[] tBlocksRequireForSets = new int[miTotalNoOfSets];

        for (int i = 0; i < tBlocksRequireForSets.Length; i++)
        {
            if (piRemainingBlocks != 0)
            {
                tBlocksRequireForSets[i] = piBlocksPerEachSet + 1;
                piRemainingBlocks--;
            }
            else
            {
                tBlocksRequireForSets[i] = piBlocksPerEachSet;
            }
        }

        for (mainIndex = 0; mainIndex < tBlocksRequireForSets.Length; mainIndex++)
        {
            int[] tArr = ArrageStes(tBlocksRequireForSets[mainIndex]);

            for (int i = 0; i < tArr.Length; i++)
            {
                pArrayToSet[subIndex] = tArr[i];
                subIndex++;
            }
        }

        return pArrayToSet;
    }

    /// <summary>
    /// Arranges the sets.
    /// </summary>    
    int[] ArrageStes(int pBlocksPerEachSet)
    {
        // Builds one set of 0s and 1s. A roll of 1 places a hit while hits are below the quota;
        // otherwise a miss is placed while misses are below length minus quota; once misses are
        // full, the rest become hits. For length 4 and quota 2, rolls 0, 0, 0, 1 give 0, 0, 1, 1.
        // A set shorter than the quota has no room for misses and is all hits.
        int mainIndex = 0;
        int subIndex = 0;

        int[] tArray = new int[pBlocksPerEachSet];

        for (int i = 0; i < pBlocksPerEachSet; i++)
        {
            int tCurrentValue = Random.Range(0, miHitRateForEachSet);
            if (tCurrentValue == 1 && mainIndex < miHitRateForEachSet)
            {
                tArray[i] = tCurrentValue;
                mainIndex++;
            }
            else if (subIndex < pBlocksPerEachSet - miHitRateForEachSet)
            {
                tArray[i] = 0;
                subIndex++;
            }
            else
            {
                tArray[i] = 1;
                mainIndex++;
            }
        }

        return tArray;
    }

    /// <summary>
    /// Sends a miss point with mbIsHit as it currently stands; GetMissPoint does not change that
    /// flag.
    /// </summary>
    void TimeForAI()
    {
        if (GameManager._instance.isGameinBackground) return;
        GameManager._instance.GetInputControlRef.ActivateAIControl(GetMissPoint(), mbIsHit);
    }

    /// <summary>
    /// Outside edit mode the sample set is picked first. A profile near the player's level is then
    /// chosen: half the time the same level, a quarter of the time one level up or down, and
    /// otherwise two up or down. A downward step happens only if the level stays at least 1;
    /// otherwise the level is unchanged. The first profile with that level wins, and if none
    /// matches, profile 0 is used.
    /// </summary>
    public void SetMatchedAIID()
    {
        if (GameManager._instance.isGameinBackground) return;
        if (!isEditMode)
            GetMatchedAI();

        int AIId = 0;
        int level = GameManager._instance._PlayerProfilerHandlerRef.PlayerLevelNo;
        float rand = Random.Range(0.0f, 1.0f);

        if (rand <= 0.5f)
        {
            for (int i = 0; i < _AIPlayersData.Length; i++)
            {
                if (_AIPlayersData[i]._LevelNo.Equals(level))
                {
                    AIId = i;
                    break;
                }
            }
        }
        else if (rand <= 0.75f)
        {
            if (Random.Range(0, 2) == 1)
                level += 1;
            else if (level > 1)
                level -= 1;

            for (int i = 0; i < _AIPlayersData.Length; i++)
            {
                if (_AIPlayersData[i]._LevelNo.Equals(level))
                {
                    AIId = i;
                    break;
                }
            }
        }
        else
        {
            if (Random.Range(0, 2) == 1)
                level += 2;
            else if (level > 2)
                level -= 2;
            for (int i = 0; i < _AIPlayersData.Length; i++)
            {
                if (_AIPlayersData[i]._LevelNo.Equals(level))
                {
                    AIId = i;
                    break;
                }
            }
        }

        _CurrentAIId = AIId;
    }

    /// <summary>
    /// Gets the matched Ai from the AI dataset in th player user database
    /// </summary>
    public void GetMatchedAI()
    {
        // Picks a random recorded sample set from PlayerSamples and publishes it back as
        // AISamples. It rolls 1 to 4 rebuttals when that set has _isRebuttalSelected, and none
        // otherwise. The list must be non-empty, because index 0 is still read when Random.Range
        // gets an empty range.
        if (GameManager._instance.isGameinBackground) return;

        PlayerSamples pls = PlayerSamples.Instance;

        mSampleIndex = Random.Range(0, pls.GetCurrentAISamplesList.list.Count);

        mCurrentAISamples = pls.GetCurrentAISamplesList;

        pls.AISamples = mCurrentAISamples.list[mSampleIndex];
        if (mCurrentAISamples.list[mSampleIndex].GetField("_isRebuttalSelected").b)
        {
            miCurrentAIRebuttals = Random.Range(1, 5);
        }
        else
        {
            miCurrentAIRebuttals = 0;
        }

        // Restarts replay of the chosen set's throws at its first entry.
        mSampleValuesIndex = 0;
    }

    void Update()
    {

    }

    #endregion OfflineMode methods Core mechanical actions

    #region OfflineMode methods Basic AI Actions

    /// <summary>
    /// Starts an AI turn by handing control to the AI. It then either racks first through
    /// DoRacking, which schedules the throw itself, or schedules a throw after 0.9 to 3 seconds.
    /// </summary>
    public void GetAIProperties()
    {

        if (GameManager._instance.isGameinBackground) return;

        GameManager _GMInstance = GameManager._instance;
        _GMInstance.GetInputControlRef._flag = false;
        _GMInstance._TurnToMakeThrow = eTurnToMakeThrow.AI;
        _GMInstance.GetInputControlRef.EnableHand();

        if (!isEditMode && GameManager._instance._GameMode == eGameMode.PlayWinCash)
        {
            print("isEditMode");
            int tTotalCupsInPlay = _GMInstance._PatternGenerator.GetTotalCups(1);

            // In PlayWinCash, a single remaining cup always triggers a racking. With 2 to 6 cups,
            // the recorded sample decides through _rackings at index 6 - cups, so 6 cups reads
            // index 0 and 2 cups reads index 4.
            if (tTotalCupsInPlay.Equals(1))
            {
                // Coroutines are started by name string, so renaming DoRacking or SelectThrowType
                // breaks these calls without a compile error.
                StartCoroutine("DoRacking", 1);
            }
            else if (tTotalCupsInPlay < 7)
            {
                if (mCurrentAISamples.list[mSampleIndex].GetField("_rackings").list[(6 - tTotalCupsInPlay)].b)
                {
                    print("COUNT1 : " + tTotalCupsInPlay);
                    StartCoroutine("DoRacking", 1);
                }
                else
                {
                    GetThrowType(Random.Range(0.9f, 3f));
                }
            }
            else
            {
                GetThrowType(Random.Range(0.9f, 3f));
            }
        }
        else
        {
            int tTotalCupsInPlay = _GMInstance._PatternGenerator.GetTotalCups(1);

            if (tTotalCupsInPlay.Equals(1))
            {
                StartCoroutine("DoRacking", 1);
            }
            else if (tTotalCupsInPlay < 7 && tTotalCupsInPlay != 5)
            {
                if (NoOFAIRackingUsed < 2
                    && GameManager._instance._RefMultiPlayerGamePlayManager.mOpponentRackingsCount != 0
                    && CupsSuffled != tTotalCupsInPlay)
                {
                    UIHandler.Instance._MultiPlayerGamePlayRef.OpponentShuffleStatus(true);

                    miShuffleRoll = Random.Range(0, 2);
                    // A roll of 1 racks only if the previous roll was not 1. A success stores 1
                    // and a failure resets it to 0, so two qualifying turns in a row cannot both
                    // rack.
                    if (miShuffleRoll.Equals(1) && miShuffleRoll != miPreviousShuffleRoll)
                    {
                        miPreviousShuffleRoll = miShuffleRoll;
                        CupsSuffled = tTotalCupsInPlay;
                        StartCoroutine("DoRacking", 1);
                        UIHandler.Instance._MultiPlayerGamePlayRef.OpponentShuffleStatus(false);
                        NoOFAIRackingUsed++;
                    }
                    else
                    {
                        miPreviousShuffleRoll = 0;
                        GetThrowType(Random.Range(0.9f, 3f));
                    }
                }
                else
                {
                    GetThrowType(Random.Range(0.9f, 3f));
                }
            }
            else
            {
                GetThrowType(Random.Range(0.9f, 3f));
            }
        }
    }

    /// <summary>
    /// pTime is the delay, in seconds, before SelectThrowType runs.
    /// </summary>
    public void GetThrowType(float pTime)
    {
        if (GameManager._instance.isGameinBackground) return;

        _isAITurn = true;
        StartCoroutine("SelectThrowType", pTime);
    }

    /// <summary>
    /// After pTime seconds, racks the cups and updates the opponent racking display, then schedules
    /// the throw after 0.5 to 2 seconds, so a racking turn still ends with a throw.
    /// </summary>
    System.Collections.IEnumerator DoRacking(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        GameManager._instance._PatternGenerator.RackingCheck();
        UIHandler.Instance._MultiPlayerGamePlayRef.UpdateOpponentRackingInfo();
        _isAITurn = true;
        StartCoroutine("SelectThrowType", Random.Range(0.5f, 2f));
    }

    /// <summary>
    /// Acts only if the game is still running after the wait; otherwise _isAITurn stays true.
    /// Outside edit mode it replays the chosen sample's throws in order. Once the cursor passes the
    /// last one, an AI still of type PlayerSamples switches to LocalAI, takes the sample's
    /// _overallAccuracy and rebuilds the schedule with OnStart; from then on every turn uses
    /// OfflineAIActions.
    /// </summary>
    System.Collections.IEnumerator SelectThrowType(float pWaitTime)
    {
        yield return new WaitForSeconds(pWaitTime);
        if (GameManager._instance._GameState == eGameState.eRunning)
        {
            if (!isEditMode)
            {
                if (mSampleValuesIndex >= mCurrentAISamples.list[mSampleIndex].GetField("_samples").list.Count)
                {
                    if (mAIType.Equals(eAIType.PlayerSamples))
                    {
                        mAIType = eAIType.LocalAI;
                        //store the ai ovverall accuracy..
                        _CurrentAccuracy = (int)mCurrentAISamples.list[mSampleIndex].GetField("_overallAccuracy").n;
                        OnStart();
                    }

                    OfflineAIActions();
                }
                else
                {
                    // In the background the cursor is not advanced, so the same sample is replayed
                    // on the next turn.
                    if (!GameManager._instance.isGameinBackground)
                    {
                        bool isHitShot = false;
                        Vector3 pos = Vector3.zero;

                        if (mCurrentAISamples.list[mSampleIndex].GetField("_samples").list[mSampleValuesIndex].GetField("_isHitShot").b)
                        {
                            isHitShot = true;
                        }

                        string s = mCurrentAISamples.list[mSampleIndex].GetField("_samples").list[mSampleValuesIndex].GetField("_force") + string.Empty;

                        pos = Vectror3FromString(s);

                        // A recorded hit moves the ball directly to the position; a recorded miss
                        // is thrown again as a flick with the sample's force factor.
                        if (isHitShot)
                        {
                            GameManager._instance.GetInputControlRef.SetBallMovement(true, pos);
                            UIHandler.Instance._MultiPlayerGamePlayRef.StopTimer();

                        }
                        else
                        {
                            GameManager._instance.setControlActivationStatus(true);
                            FlickHandler ls_flick = new FlickHandler();
                            ls_flick.ForceFactorial = mCurrentAISamples.list[mSampleIndex].GetField("_samples").list[mSampleValuesIndex].GetField("_forceAdjustFactor").n;
                            // The recorded position is transformed before the flick: x and z are
                            // negated, x is shifted by -0.046 and y by 0.15. For (0.1, 2, -10) the
                            // target becomes (-0.146, 2.15, 10).
                            pos.x = (pos.x * -1.0f) - 0.046f;
                            pos.y = pos.y + 0.15f;
                            pos.z = pos.z * -1.0f;
                            ls_flick.FlickObject(GameManager._instance.GetInputControlRef.GetOtherPlayerObject().transform, pos);
                            UIHandler.Instance._MultiPlayerGamePlayRef.StopTimer();
                        }

                        mSampleValuesIndex++;
                    }
                }
            }
            else
            {
                OfflineAIActions();
            }

            _isAITurn = false;
        }
    }

    /// <summary>
    /// Splits on commas and drops the first four characters of each piece, then parses the rest
    /// with the invariant culture, so decimals use a dot whatever the device locale. The text must
    /// split into exactly three pieces, each with a parsable number after its first four
    /// characters; "abcd1.5,abcd2,abcd-3" yields (1.5, 2, -3). Null gives Vector3.zero.
    /// </summary>
    Vector3 Vectror3FromString(string str)
    {
        Vector3 v3 = Vector3.zero;
        if (str == null)
            return v3;

        string[] numberStrings = new string[3];
        string[] str1 = str.Split(new char[] { ',' });

        float[] fl = new float[3];
        int j = 0;
        int tIndex = 0;
        foreach (string s in str1)
        {
            tIndex = s.Length - 4;
            if (tIndex < 0)
                tIndex = 0;
            numberStrings[j] = s.Substring(4, tIndex);
            j++;
        }

        j = 0;
        foreach (string s in numberStrings)
        {
            fl[j] = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
            j++;
        }

        v3 = new Vector3(fl[0], fl[1], fl[2]);
        return v3;
    }

    /// <summary>
    /// Plays one generated throw from the schedule entry at the cursor, wrapping to the start when
    /// past the end, so the hit pattern repeats. An entry of 1 aims at a random cup of the current
    /// player; 0 aims at a miss point with mbIsHit cleared.
    /// </summary>
    void OfflineAIActions()
    {
        if (GameManager._instance.isGameinBackground) return;
        int nCurrentPlayerId = GameManager._instance._PlayersDataRef.GetCurrentPlayerID;
        // The current player's cup count bounds the random cup index in GetHitPoint.
        int nTotalCups = GameManager._instance._PatternGenerator.GetTotalCups(nCurrentPlayerId);

        if (miCurrentThrowCount >= iThrowOrder.Length)
        {
            miCurrentThrowCount = 0;
        }

        if (iThrowOrder[miCurrentThrowCount].Equals(1))
        {
            GameManager._instance.GetInputControlRef.ActivateAIControl(GetHitPoint(nTotalCups), mbIsHit);
        }
        else
        {
            mbIsHit = false;
            GameManager._instance.GetInputControlRef.ActivateAIControl(GetMissPoint(), mbIsHit);
        }

        miCurrentThrowCount++;
    }

    /// <summary>
    /// Picks a point to the left or right with equal chance, at a fixed z; edit mode widens the
    /// left range.
    /// </summary>
    Vector3 GetMissPoint()
    {
        //IF PLAYER MODE IS DIFFERENT LEVEL THE MISS POINT CHANGES ACCORDINGLY

        if (isEditMode)
        {
            if (Random.Range(0, 2) == 1)
            {
                mV3EndPoint = new Vector3(Random.Range(-0.08f, -0.05f), Random.Range(2.36f, 2.4f), -10.675f);
            }
            else
            {
                mV3EndPoint = new Vector3(Random.Range(0.01f, 0.05f), Random.Range(2.36f, 2.5f), -10.675f);
            }
        }
        else
        {
            if (Random.Range(0, 2) == 1)
            {
                mV3EndPoint = new Vector3(Random.Range(-0.05f, -0.01f), Random.Range(2.36f, 2.4f), -10.675f);
            }
            else
            {
                mV3EndPoint = new Vector3(Random.Range(0.01f, 0.05f), Random.Range(2.36f, 2.5f), -10.675f);
            }
        }
        return mV3EndPoint;
    }

    /// <summary>
    /// Aims at a random cup among the first pTotalCups of the current player's pattern. If the
    /// pattern is null, the previous target is returned, but the throw is still flagged as a hit
    /// and counted.
    /// </summary>
    Vector3 GetHitPoint(int pTotalCups)
    {
        PatternGeneratior _PGInstance = GameManager._instance._PatternGenerator;
        int RandomCupId = Random.Range(0, pTotalCups);
        int playerId = GameManager._instance._PlayersDataRef.GetCurrentPlayerID;

        if (_PGInstance._PlayerPatterns[playerId] != null)
        {
            mV3EndPoint = _PGInstance._PlayerPatterns[playerId]._Cups[RandomCupId].transform.position;
        }

        mbIsHit = true;

        miTotalHits++;

        return mV3EndPoint;
    }

    #endregion OfflineMode methods Basic AI Actions
}
