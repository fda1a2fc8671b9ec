/// <summary>
/// Resource names for one cannon, keyed by cannonID: fight model, training image, animation names,
/// bullet and net assets with their sounds, and the settings for the stand-by and display show.
/// </summary>
public struct CannonResTable
{
    public int cannonID;
    public string cannonFightMod;
    /// <summary>培养界面的图片</summary>
    public string trainCannonMod;
    /// <summary>待机、普攻、大招的动画名</summary>
    public string CMActDaiji;
    public string CMActPugong;
    public string CMActDazhao;
    /// <summary>子弹预制体和开火音效</summary>
    public string bulletRes;
    public string bulletMusic;
    /// <summary>子弹打中时的渔网特效与音效</summary>
    public string fishNet;
    public string fishNetMusic;
    /// <summary>展示模型的待机与展示：动作、特效、新特效和它们的挂点（PointType），展示时长（秒）和展示音效</summary>
    public string standByAct;
    public string standByEffect;
    public string standByEffectNew;
    /// <summary>
    /// Mount points are PointType values stored as int.
    /// </summary>
    public int standByPoint;
    public int standByEffectNewPoint;
    public string displayAct;
    public string displayEffect;
    public string displayEffectNew;
    public int displayPoint;
    public int displayEffectNewPoint;
    public float displayTime;
    public string SkillShow;
}
