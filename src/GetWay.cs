/// <summary>
/// Pairs a module id with a parameter that GetWayItem passes to UIUtility.Go.
/// </summary>
public class GetWay
{
	public int Module;
	public int param;
}
