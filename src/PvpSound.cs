/// <summary>
/// 擂台战斗音效，经 AudioManager 播放
/// </summary>
public class PvpSound
{
    private static PvpSound _inst;
    public static PvpSound Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PvpSound();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Passes the clip name to AudioManager with the flag false. The shared instance holds no
    /// state.
    /// </summary>
    public void PlayEffect(string name)
    {
        AudioManager.Instance.PlayEffect(name, false);
    }
}
