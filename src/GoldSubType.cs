public enum GoldSubType
{
    HLHD_OLD = 0,    // 鹤壶换金（旧）
    HDCY = 1,    // 欢畅宴客
    LYDB = 2,    // 醴狱大宝
    YMBZ_OLD = 3,    // 御马观赛（旧）
    /// <summary>
    /// YMBZ has no explicit value and takes 4, one past YMBZ_OLD; a member inserted above it would
    /// shift that.
    /// </summary>
    YMBZ,    // 御马观赛（新）
    YDYJ,    // 金币场
    CMMTLBY,    // 金币场（第一次玩时显示帮助）
}
