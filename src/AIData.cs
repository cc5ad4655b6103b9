/*
 * Serializable data holder grouping a name, a sprite and integer level, accuracy, rating, XP and
 * win settings, with no behaviour.
 */
using UnityEngine;


[System.Serializable]
public class AIData {
    public string _sName;
    public Sprite _Image;
    public int _LevelNo;
    public int _AIId;
    public int _iAccuracy;
    public int _WinningRating;
    public int _LossRating;
    public int _WinningXP;
    public int _TargetWins;
    public int _Rebuttals;
}
