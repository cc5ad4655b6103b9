/*
 * Holds serializable AI shot-sample data and loads one sample set from Resources for the current
 * opponent. Assigning Accuracy stores the weights and triggers GetAIInfoFromJsonFile. That method
 * uses Choose to pick an accuracy bucket at random in proportion to the weights, then loads a
 * randomly numbered sample file from the bucket's folder into CurrentAISamples, which
 * GetCurrentAISamplesList reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SamplesInfo
{

    public Vector3 _force;
    public float _forceAdjustFactor;
    public bool _isHitShot;
}

[System.Serializable]
public class FinalSamples
{

    public AiLevels _Levels = new AiLevels();
}

[System.Serializable]
public class AiLevels
{

    public List<PlayersInfo> _Samples = new List<PlayersInfo>();
}

[System.Serializable]
public class PlayersInfo : IComparable<PlayersInfo>
{

    public int _levelNo;
    public int _RebuttalCount;
    public float _overallAccuracy;
    public bool _isRebuttalSelected;
    public List<SamplesInfo> _samples = new List<SamplesInfo>();
    public List<bool> _rackings = new List<bool>();
    public List<int> _StepShotRemovedCupIds = new List<int>();

    /// <summary>
    /// Orders players by overall accuracy, lowest first, so sorting a list puts the least accurate
    /// player at the front.
    /// </summary>
    public int CompareTo(PlayersInfo p)
    {
        return _overallAccuracy.CompareTo(p._overallAccuracy);
    }
}

public class PlayerSamples : MonoBehaviour
{
    #region PRIVATE_VARIABLES
    public static PlayerSamples Instance;
    public bool _IsEditMode;
    public bool _IsPlayerUsedRebuttal;
    public bool _bAssetPath = false;
    [SerializeField]
    private int[] mFilesCount;
    private int mLevelIndex;

    public int loadLevelIndex;
    #endregion
    #region PUBLIC_VARIABLES
    public List<SamplesInfo> playerSamples = new List<SamplesInfo>();
    public FinalSamples finalSample = new FinalSamples();
    private Hashtable _playerRackings = new Hashtable();
    private List<int> _removedCupItems = new List<int>();

    CJSON.JSONObject mCurrentAISamples;
    CJSON.JSONObject CurrentAISamples = null;
    public CJSON.JSONObject GetCurrentAISamplesList
    {
        // Reads the _Levels._Samples path, the shape that FinalSamples serializes to;
        // CurrentAISamples stays null until a sample file has loaded.
        get { return CurrentAISamples.GetField("_Levels").GetField("_Samples"); }
    }

    private int currentLevel = 1;
    #endregion

    public CJSON.JSONObject AISamples
    {
        get
        {
            return mCurrentAISamples;
        }
        set
        {
            mCurrentAISamples = value;
        }
    }

    public int[] mAccuracy;
    public int[] Accuracy
    {
        get
        {
            return mAccuracy;
        }
        set
        {
            mAccuracy = value;

            GetAIInfoFromJsonFile();
        }
    }

    public int accuracyIndex = 0;
    void Start()
    {
        Instance = this;
    }

    public void GetAIInfoFromJsonFile()
    {
        PlayerProfilerHandler playerProfileRef = GameManager._instance._PlayerProfilerHandlerRef;

        accuracyIndex = Choose(Accuracy);
        Debug.Log("***** accuracyIndex *** : " + accuracyIndex);
        // Clamps the chosen bucket to the last one that has a file count.
        if (accuracyIndex >= mFilesCount.Length)
        {
            accuracyIndex = mFilesCount.Length - 1;
        }



        string FileName;
        // Integer Random.Range excludes its upper bound, so the file number runs from 1 to
        // mFilesCount[accuracyIndex] - 1.
        int SampleNumber = UnityEngine.Random.Range(1, mFilesCount[accuracyIndex]);
        FileName = "SampleData" + SampleNumber + "";

        try
        {
            // Bucket folders step by 10 from 30, so index 2 reads from Samples/50/.
            string path = "Samples/" + (30 + (accuracyIndex * 10)) + "/";

            TextAsset textFile = (TextAsset)Resources.Load(path + FileName);
            CurrentAISamples = new CJSON.JSONObject(textFile.text);
        }
        catch (Exception)
        {
            string error = "exception raised while loading text file";
            Debug.LogError(error);
        }
    }

    /// <summary>
    /// Weighted pick: with weights {50, 30, 20} and a random value of 0.65, the point is 65. That
    /// passes the first weight, leaving 15, which is below 30, so index 1 is returned. The final
    /// return covers a point that lands exactly on the total.
    /// </summary>
    private int Choose(int[] probs)
    {
        float total = 0;
        foreach (int elem in probs)
        {
            total += elem;
        }
        float randomPoint = UnityEngine.Random.value * total;
        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        return probs.Length - 1;
    }
}
