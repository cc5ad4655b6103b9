/*
 * Serializable record of one achievement's ID, description and achieved flag, filled in through
 * the Unity inspector. SendAchievementData marks it achieved, updates the player profile and sends
 * the ID as an external request, at most once per instance.
 */
using System;
using UnityEngine;

[Serializable()]
public class AchievementData
{
	[SerializeField]
	private int miAchievemntId;
	[SerializeField]
	private string mstrDescription;
	[SerializeField]
	private bool mbIsaAchieved;

	public AchievementData()
	{
	}

	public int AchievementId
	{
		get { return this.miAchievemntId; }
	}

	public bool IsaAchieved
	{
		get { return this.mbIsaAchieved; }
		set { this.mbIsaAchieved = value; }
	}

	public void SendAchievementData()
	{
		// The guard makes repeat calls do nothing once the flag is set.
		if (!this.mbIsaAchieved)
		{
			this.mbIsaAchieved = true;
			PlayerProfilerHandler.Instance.UpdateAchievementUnlockedStatus(this.miAchievemntId);
			ExternalInterfaceHandler.Instance.SendRequest
			(
				eEXTERNAL_REQ_TYPE.Send_Achievement,
				this.miAchievemntId + string.Empty,
				new ExternalInterfaceHandler.ReceivedCallBack(this.GooggleSignCallBack)
			);
		}
	}

	private void GooggleSignCallBack(eEXTERNAL_REQ_TYPE pReqType, string pData, string pResponse)
	{
	}
}
