/// <summary>
/// Distinguishes three loading modes: loading, downloading and entering.
/// </summary>
public enum LoadingType
{
    Load,
    Download,
    ENTER
}
