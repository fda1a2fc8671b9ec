/*
 * Describes one match group from the schedule reply, with its times, entry prop, limits and
 * ranking rewards.
 */
using System.Collections.Generic;

public class MatchInfo
{
	public int RoomType;

	public string RoomName;

	public int GroupId;

	public string StartTime;

	public string EndTime;

	public int FreeTimesLeft;

	public int PropId;

	public int PropNum;

	public string PropName;

	public int MaxParticipants;

	public int ProhibitTime;

	public int TotalAwardNum;

	public List<MatchReward> RankingReward;
}
