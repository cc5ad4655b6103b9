/*
 * Exposes the inspector-filled achievement list through a static Instance, which the constructor
 * points at the latest constructed handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementHandler : MonoBehaviour
{
	public static AchievementHandler Instance;

	public AchievementHandler()
	{
		AchievementHandler.Instance = this;
	}

	[SerializeField]
	private List<AchievementData> mAchievements;

	public List<AchievementData> Achievements
	{
		get { return this.mAchievements; }
	}
}
