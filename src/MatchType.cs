/// <summary>
/// Marks no match, a quick match or a daily match.
/// </summary>
public enum MatchType
{
    None,
    Quick,
    Daily
}
