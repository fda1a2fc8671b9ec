/*
 * Holds one ranking reward band: ranking bounds, display text and gifts.
 */
using System.Collections.Generic;

public class MatchReward
{
	public int StartRanking;

	public int EndRanking;

	public string StrRanking;

	public List<Gift> GiftList;
}
