/// <summary>
/// 首充档位：图片与价格，Id 即服务器的 ActID
/// </summary>
public struct FirstRechargeTable
{
    public string Id;
    public int Price;
    public string Pic1;
    public string Pic2;
    public string Pic3;
    public string BackPic;
    public string GoodsPic;

    public static FirstRechargeTable GetById(string id)
    {
        // The table is keyed by int, so the string id is parsed first, and a non-numeric id makes
        // int.Parse throw.
        return LoadTables.GetInstance().GetValue<FirstRechargeTable>(int.Parse(id));
    }
}
