/*
 * Carries the match schedule reply: balance counters and match groups.
 */
using System.Collections.Generic;

public class MatchData
{
	public long Score;

	public long Gold;

	public long Credit;

	public long Ticket;

	public List<MatchInfo> GroupList;
}
