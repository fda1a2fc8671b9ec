/*
 * Strength counter with a refill countdown. setValue records the current amount, then setTime
 * starts a one-second FairyGUI timer that counts down the seconds to the next refill. At zero the
 * timer stops and ChapterInfo refreshes strength. No countdown is shown at 100 or more, and
 * RemovTimer stops it.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System;
public class StrengthContent : GComponent
{
    private GTextField Value;
    private GButton add;
    /// <summary>
    /// gametimeInfo中的值
    /// </summary>
    private long getValue;
    private int timeStamp;
    private int countTime;
    private GTextField tim;

    public StrengthContent()
        : base()
    {

    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        Value = this.GetChild("CoinValue").asTextField;
        add = this.GetChild("add").asButton;
        tim = this.GetChild("time").asTextField;
        add.onClick.Set(openShop);
    }

    public void openShop()
    {
        UIManager.Instance.ShowUIForms("ShopBuyStrength");
    }

    public void setValue(long s)
    {
        getValue = s;
        Value.text = s.ToString();
    }
    public void setTime(long econd, int s)
    {

        // setValue must run first, because this check uses the amount it stored.
        if (getValue >= 100)
        {
            tim.text = string.Empty;
            return;
        }
        timeStamp = s;
        string timeStr = HttpHelper.GetTimeStamp();
        // Remaining seconds are s minus the seconds between econd and now, both read as Unix
        // timestamps. For example, s = 300 with 120 s elapsed gives 180, shown as 3:00.
        countTime = s - (int)(dateTimeToStamp(HttpHelper.GetTimeStamp()) - dateTimeToStamp(System.Convert.ToString(econd))).TotalSeconds;
        tim.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(385).msg, countTime / 60 + ":" + (countTime % 60 < 10 ? "0" : string.Empty) + countTime % 60);
        // A repeat count of 0 keeps the timer firing every second until OnAniOver removes it.
        Timers.inst.Add(1f, 0, OnAniOver);
        
    }
    private void OnAniOver(object param)
    {
        countTime--;
        tim.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(385).msg, countTime / 60 + ":" + (countTime % 60 < 10 ? "0" : string.Empty) + countTime % 60);
        if (countTime <= 0)
        {
            Timers.inst.Remove(OnAniOver);

            ChapterInfo.Instance.RefreshStrength();
        }
    }
    private DateTime dateTimeToStamp(string timeStamp)
    {

        // Only the first 10 digits are kept, so a millisecond timestamp is cut to seconds, and the
        // result is turned into local time.
        timeStamp = timeStamp.Substring(0, 10);
        double ts = Convert.ToInt64(timeStamp);
        DateTime timeStampToTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        timeStampToTime = timeStampToTime.AddSeconds(ts).ToLocalTime();
        return timeStampToTime;
    }
    public void RemovTimer()
    {
        Timers.inst.Remove(OnAniOver);
    }
}
