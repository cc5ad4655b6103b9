/*
 * Serializable player profile with name, level and XP progression, game and win counts, earnings
 * and coins, session and lifetime throw statistics, selected table and avatar, and tutorial flags.
 * The System.Serializable attribute lets binary serialization, as imported here, write and read
 * it. The tutorial flags, shuffle press status and easy mode default to true, so a new profile
 * starts with them on.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]

public class Profile {

	public string Name;
	public int LevelNo;
	public int TotalGamesPlayed;
	public int TotalGamesOwn;
	public long TotalEarnings;
	public int PreviousLevelTarget;
	public int WinStreak;
    public long  coins;
    public int ChallengesCleared;
	public string TablesUnlockedStatus = "1000000000";
	public float WinPercentage;
    public string AchievementUnlockedStatus = "000000000000000";
    public bool TutorialStatus = true;
    public bool ShuffelPressStatus = true;
    public bool OnlineTutorialStatus = true;
    public bool ChallengesTutorialStatus = true;
    public int UsingTableID;
    public int ShuffleCount;
    public int RebuttalCount;
    public int AvatarID;
    public int ArcadeBestScore;
    public bool EasyMode = true;
    public int TotalNoOfThrows;
    public int TotalSuccessShots;
    public float LevelProgressionValue;
    public float Accuracy;
    public int noOfThrowInSession;
    public int noOfSucessThrowInSession;
    public int ContinousStreakInSession;
    public float LevelTarget;
    public float CurrentXPVal;
    public float CurrentProgressionValue;
    public float IncreamentFactor;
    public int MaxUnlockedAI;
	public int OneOnOneWinCount;
	public long timeDiffrenceInSeconds;
}
