/// <summary>
/// 灵葫资源表：灵葫编号到它的模型。
/// </summary>
public struct MagicWeaponResTable
{
    public int ID;
    public string linghu;
}
