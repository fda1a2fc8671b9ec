/// <summary>
/// 炮台子弹的资源：预制体名、开火音效，是否激光
/// </summary>
public struct BulletRes
{
    public string name;
    public string music;
    public bool isLaser;
}
