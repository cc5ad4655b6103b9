/*
 * Places up to two power-up objects on random cups of player 0's rack in arcade mode and tracks
 * what each one grants. SetPowerups reads player 0's throw count, clears any existing power-ups
 * and spawns new ones on a divisibility schedule. Each spawn picks a cup, parents the object to it
 * and draws a type from a refilling bag. OnPowerupSuccess shows the matching popup and removes
 * every power-up, keeping mGoPowerUp, _PowerUpType and the cup names cleared together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PowerUpsHandler : MonoBehaviour {

    public GameObject _GoPowerUpObj;
    public GameObject _TimeBonusPopup;
    public GameObject _BeerMedicinePopup;

    public int _iPowerupCupID;
    public int _iPowerupID;
    public Texture2D[] _PowerupTextures;

    public string _PowerCupName;
    public string _PowerCupName2;

    public ePowerupType[] _PowerUpType;

    [SerializeField]
    GameObject[] mGoPowerUp = new GameObject[2];

    #region Private Properties

    int miPreviousCupId;
    PatternRearrangeController mPlayerPattern;
    int miPowerUpIndex;
    /// <summary>
    /// Bag of type ids drawn without replacement; ResetList refills it with 1 and 2.
    /// </summary>
    List<int> mPowerupID= new List<int>();

    #endregion

    void Start ()
    {
        ResetList();
        _PowerCupName = string.Empty;
        // Sized to two slots to match mGoPowerUp, because DestroyAllPowerUps indexes both arrays
        // in the same loop.
        _PowerUpType = new ePowerupType[2];
	}

    public void SetPowerups()
    {
        // Unity reports destroyed objects as null, so power-ups that were already destroyed do not
        // trigger another clear.
        if(mGoPowerUp[0] != null || mGoPowerUp[1] != null)
        {
            DestroyAllPowerUps();
        }

        int lPlayerThow = GameManager._instance._PlayersDataRef.TotalNoOfThrows;

        // Multiples of 3, 5 or 7 spawn one power-up, and multiples of 15 spawn two when at least
        // two cups remain. For example, 3, 5 and 7 give one, 15 gives two, 4 gives none, and 0 or
        // 1 never spawn.
        if (lPlayerThow > 1)
        {
            if ((lPlayerThow % 3).Equals(0))
            {
                if ((lPlayerThow % 5).Equals(0))       // Instantiate Two Powerups
                {
                    if (mPlayerPattern.GetCurrentCupsCount >= 2)
                    {
                        // Runs two passes, raising the index after each so that the second spawn
                        // lands in the other slot.
                        for (int i = 2; i > 0; i--)
                        {
                            InstantiatePowerup();
                            miPowerUpIndex++;
                        }
                    }
                    else
                    {
                        InstantiatePowerup();
                    }
                }
                else
                {
                    InstantiatePowerup();
                }
            }
            else if ((lPlayerThow % 5).Equals(0))
            {
                InstantiatePowerup();
            }
            else if ((lPlayerThow % 7).Equals(0))
            {
                InstantiatePowerup();
            }
        }
    }

    void InstantiatePowerup()
    {
        // Outside arcade mode nothing is created.
        if (GameManager._instance._GameMode == eGameMode.Arcade)
        {
            mGoPowerUp[miPowerUpIndex] = Instantiate(_GoPowerUpObj);
            mPlayerPattern = GameManager._instance._PatternGenerator._PlayerPatterns[0];
            // The integer range excludes its upper bound, so the id is a cup index from 0 to count
            // - 1.
            _iPowerupCupID = UnityEngine.Random.Range(0, mPlayerPattern.GetCurrentCupsCount);
            mGoPowerUp[miPowerUpIndex].transform.position = GetPowerUpPosition();

            Quaternion lBottleRotaion = Quaternion.Euler(0, 0, 0);
            mGoPowerUp[miPowerUpIndex].transform.localRotation = lBottleRotaion;

            SetPowerUpType();

            if (miPowerUpIndex > 0)
            {
                miPowerUpIndex = 0;
            }
        }
    }

    public void DestroyAllPowerUps()
    {
        for (int i = 0; i < mGoPowerUp.Length; i++)
        {
            if (mGoPowerUp[i] != null)
                Destroy(mGoPowerUp[i]);

            _PowerUpType[i] = ePowerupType.None;
        }
        _PowerCupName = string.Empty;
        _PowerCupName2 = string.Empty;
    }

    Vector3 GetPowerUpPosition()
    {
        Vector3 lPosition = Vector3.zero;

        // The first power-up records its cup name and id. A later one drawn on the same id retries
        // up to 5 random draws for a different cup; if all fail, it stays on that cup and
        // _PowerCupName2 is not set.
        if (_PowerCupName == string.Empty)
        {
            miPreviousCupId = _iPowerupCupID;
            _PowerCupName = mPlayerPattern._Cups[_iPowerupCupID].name;
        }
        else if (_iPowerupCupID.Equals(miPreviousCupId))
        {
            for (int i = 0; i < 5; i++)
            {
                _iPowerupCupID = UnityEngine.Random.Range(0, mPlayerPattern.GetCurrentCupsCount);
                if (_iPowerupCupID != miPreviousCupId)
                {
                    _PowerCupName2 = mPlayerPattern._Cups[_iPowerupCupID].name;
                    break;
                }
            }
        }
        else
        {
            _PowerCupName2 = mPlayerPattern._Cups[_iPowerupCupID].name;
        }

        // Parented to the cup so it moves with the cup, and placed 0.25 units above it.
        mGoPowerUp[miPowerUpIndex].transform.parent = mPlayerPattern._Cups[_iPowerupCupID].transform;
        lPosition = mPlayerPattern._Cups[_iPowerupCupID].transform.position;
        return new Vector3(lPosition.x, lPosition.y + 0.25f, lPosition.z);
    }

    void SetPowerUpType()
    {
        // Each draw removes its id, so each refill yields ids 1 and 2 once. An empty fill amount
        // still forces bonus time but uses up the drawn id.
        int lPowerupListIndex = UnityEngine.Random.Range(0, mPowerupID.Count);
        _iPowerupID = mPowerupID[lPowerupListIndex];

        if (UIHandler.Instance._QuickPlayUIManagerRef.GetFillAmount <= 0.0f)
        {
            for (int i = 0; i < _PowerUpType.Length; i++)
            {
                // Writes the type into the first empty slot; if no slot is empty, the type is not
                // recorded.
                if (_PowerUpType[i] == ePowerupType.None)
                {
                    _PowerUpType[i] = ePowerupType.BonusTime;
                    break;
                }
            }

            mGoPowerUp[miPowerUpIndex].GetComponent<Renderer>().material.mainTexture = _PowerupTextures[0];
        }
        else
        {
            switch (_iPowerupID)
            {
                case 1:
                    for (int i = 0; i < _PowerUpType.Length; i++)
                    {
                        if (_PowerUpType[i] == ePowerupType.None)
                        {
                            _PowerUpType[i] = ePowerupType.BonusTime;
                            break;
                        }
                    }

                    mGoPowerUp[miPowerUpIndex].GetComponent<Renderer>().material.mainTexture = _PowerupTextures[0];
                    break;
                case 2:
                    for (int i = 0; i < _PowerUpType.Length; i++)
                    {
                        if (_PowerUpType[i] == ePowerupType.None)
                        {
                            _PowerUpType[i] = ePowerupType.Medicine;
                            break;
                        }
                    }

                    mGoPowerUp[miPowerUpIndex].GetComponent<Renderer>().material.mainTexture = _PowerupTextures[1];
                    break;
            }
        }
        mPowerupID.RemoveAt(lPowerupListIndex);

        if(mPowerupID.Count <= 0)
        {
            ResetList();
        }
    }

    /// <summary>
    /// Activates / show Game Objects on power up is done by user
    /// </summary>
    public void OnPowerupSuccess(int pPowerupId)
    {
        if (GameManager._instance._GameMode == eGameMode.Arcade)
        {
            // pPowerupId indexes _PowerUpType, so only 0 and 1 are valid.
            switch (_PowerUpType[pPowerupId])
            {
                case ePowerupType.BonusTime:
                    Instantiate(_TimeBonusPopup);
                    break;
                case ePowerupType.Medicine:
                    Instantiate(_BeerMedicinePopup);
                    break;
            }

            // Removes both power-ups, including one that was not hit.
            DestroyAllPowerUps();
        }
    }

    void ResetList()
    {
        mPowerupID.Clear();
        for (int i = 1; i < 3; i++)
        {
            mPowerupID.Add(i);
        }
    }
}
