/// <summary>
/// Holds one match's score, best score and rank, plus whether it has ended.
/// </summary>
public class MatchCalculate
{
	//我这把分数
	public uint score;
	//我这把最大值
	public uint historyMaxScore;
	//升级，淘汰人数
	public int upgradeRank;
	//排名
	public int rank;

	public bool isEnd;
}
