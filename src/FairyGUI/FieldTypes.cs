/*
 * Plain enums naming the layout, alignment, sizing, blend, fill, list, scroll, relation and
 * transition options of the FairyGUI types. All but FillMethod take implicit values counting from
 * zero in declaration order, so inserting a member renumbers everything after it. The default
 * value of every enum here is its first member.
 */
namespace FairyGUI
{
    public enum AlignType
    {
        Left,
        Center,
        Right
    }

    public enum VertAlignType
    {
        Top,
        Middle,
        Bottom
    }

    public enum AutoSizeType
    {
        None,
        Both,
        Height,
        Shrink
    }

    /// <summary>
    /// Values follow position: Normal is 0, Off is 8, and Custom1 to Custom3 are 9 to 11.
    /// </summary>
    public enum BlendMode
    {
        Normal,
        None,
        Add,
        Multiply,
        Screen,
        Erase,
        Mask,
        Below,
        Off,
        Custom1,
        Custom2,
        Custom3
    }

    public enum ButtonMode
    {
        Common,
        Check,
        Radio
    }

    public enum ChildrenRenderOrder
    {
        Ascent,
        Descent,
        Arch,
    }

    /// <summary>
    /// The only enum here with explicit values, so its members keep 0 to 5 even if reordered; the
    /// radial modes are 3, 4 and 5.
    /// </summary>
    public enum FillMethod
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Radial90 = 3,
        Radial180 = 4,
        Radial360 = 5,
    }

    public enum FillType
    {
        None,
        Scale,
        ScaleMatchHeight,
        ScaleMatchWidth,
        ScaleFree
    }

    public enum FitScreen
    {
        None,
        FitSize,
        FitWidthAndSetMiddle,
        FitHeightAndSetCenter
    }

    public enum FlipType
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public enum GroupLayoutType
    {
        None,
        Horizontal,
        Vertical
    }

    public enum HitTestMode
    {
        Default,
        Raycast
    }

    public enum ListLayoutType
    {
        SingleColumn,
        SingleRow,
        FlowHorizontal,
        FlowVertical,
        Pagination
    }

    /// <summary>
    /// None is last, at value 3, so a zero-initialised field holds Single rather than None.
    /// </summary>
    public enum ListSelectionMode
    {
        Single,
        Multiple,
        Multiple_SingleClick,
        None
    }

    public enum Origin90
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Same members in the same order as Origin360, so Top, Bottom, Left and Right map to 0 to 3 in
    /// both.
    /// </summary>
    public enum Origin180
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum Origin360
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum OriginHorizontal
    {
        Left,
        Right,
    }

    public enum OriginVertical
    {
        Top,
        Bottom
    }

    public enum OverflowType
    {
        Visible,
        Hidden,
        Scroll
    }

    public enum PackageItemType
    {
        Image,
        MovieClip,
        Sound,
        Component,
        Atlas,
        Font,
        Misc
    }

    public enum ProgressTitleType
    {
        Percent,
        ValueAndMax,
        Value,
        Max
    }

    /// <summary>
    /// Seven horizontal pairs take 0 to 6, seven vertical pairs 7 to 13, Width 14, Height 15, the
    /// eight Ext pairs 16 to 23 and Size 24.
    /// </summary>
    public enum RelationType
    {
        Left_Left,
        Left_Center,
        Left_Right,
        Center_Center,
        Right_Left,
        Right_Center,
        Right_Right,

        Top_Top,
        Top_Middle,
        Top_Bottom,
        Middle_Middle,
        Bottom_Top,
        Bottom_Middle,
        Bottom_Bottom,

        Width,
        Height,

        LeftExt_Left,
        LeftExt_Right,
        RightExt_Left,
        RightExt_Right,
        TopExt_Top,
        TopExt_Bottom,
        BottomExt_Top,
        BottomExt_Bottom,

        Size
    }

    public enum ScrollBarDisplayType
    {
        Default,
        Visible,
        Auto,
        Hidden
    }

    public enum ScrollType
    {
        Horizontal,
        Vertical,
        Both
    }

    /// <summary>
    /// Unknown is last at 14; a kind inserted before it moves its value.
    /// </summary>
    public enum TransitionActionType
    {
        XY,
        Size,
        Scale,
        Pivot,
        Alpha,
        Rotation,
        Color,
        Animation,
        Visible,
        Sound,
        Transition,
        Shake,
        ColorFilter,
        Skew,
        Unknown
    }
}
