/// <summary>
/// 2D特效表：特效资源名和播放时长（秒）
/// </summary>
public struct Effect2DPropTable
{
    public int ID;
    public string resName;
    public float duration;

    /// <summary>
    /// 按资源名取特效，没有时给空行（时长0）
    /// </summary>
    public static Effect2DPropTable GetByResName(string resName)
    {
        // A linear scan over every row, so when names repeat the first match wins. The dictionary
        // values are typed object, which is why each row is cast.
        foreach (object row in LoadTables.GetInstance().GetDict<Effect2DPropTable>().Values)
        {
            if (((Effect2DPropTable)row).resName == resName)
            {
                return (Effect2DPropTable)row;
            }
        }
        return default(Effect2DPropTable);
    }
}
