using System;
using System.Collections.Generic;

/// <summary>
/// The trigger guides' part of UIUtility (it needs TriggerGuideUI).
/// </summary>
public partial class UIUtility
{
    /// <summary>
    /// Runs the trigger guide of schedule first when the player has not seen it yet (after the
    /// new player guide), then callback; otherwise callback at once.
    /// </summary>
    public void DetectTriggerGuide(int schedule, Action callback)
    {
        if (FishingUtility.guideProgress < 999)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        Singleton<HttpHelper>.Instance.CommonRequest<GuideSaveData>("InterfaceQpApi/NewbieGuide/GuideGetSaveNewPoint.aspx", data =>
        {
            if (data.code == 0 && ((GuideSaveData)data.data).GuideSavePoint == 0)
            {
                TriggerGuideUI.prexGuideEnd = callback;
                UIManager.Instance.ShowUIForms("TriggerGuideUI", schedule);
            }
            else if (callback != null)
            {
                callback();
            }
        }, new List<string> { "schedule" }, new List<object> { schedule });
    }
}
