/// <summary>
/// Holds small and big gold counts plus an effect name and an audio name.
/// </summary>
public struct GoldAward
{
    public int smallGoldCount;
    public int bigGoldCount;
    public string effectName;
    public string goldAudio;
}
