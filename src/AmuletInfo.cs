/// <summary>
/// 炮台的护符
/// </summary>
public class AmuletInfo
{
    public int amuletID;
    public int amuletLevel;
}
