using System.Collections.Generic;

/// <summary>
/// The attribute sums part of UIUtility (it needs PropertyData).
/// </summary>
public partial class UIUtility
{
    /// <summary>
    /// The sum over one weapon's sources of attribute row index: 0 life, 1 attack (physical or
    /// magic, a weapon has one of them), 2 defence, 3 magic defence, then the rates RT, RC, RCS,
    /// RHS, A_HP, D_CD, A_PAA, A_PAD, A_MAA, A_MAD, A_CR and A_IB.
    /// </summary>
    public double GetPropertySum(int index, List<PropertyData> propertys)
    {
        double sum = 0;
        foreach (PropertyData p in propertys)
        {
            double[] row = { p.HP, p.PA + p.MA, p.PD, p.MD, p.RT, p.RC, p.RCS, p.RHS, p.A_HP, p.D_CD, p.A_PAA, p.A_PAD, p.A_MAA, p.A_MAD, p.A_CR, p.A_IB };
            sum += row[index];
        }
        return sum;
    }

    /// <summary>
    /// Attribute row index (as GetPropertySum) of each source in propertys, keyed from 1 in the
    /// list's order.
    /// </summary>
    public Dictionary<int, double> GetPropertyList(int index, List<PropertyData> propertys)
    {
        Dictionary<int, double> list = new Dictionary<int, double>();
        for (int i = 0; i < propertys.Count; i++)
        {
            list.Add(i + 1, GetPropertySum(index, new List<PropertyData> { propertys[i] }));
        }
        return list;
    }
}
