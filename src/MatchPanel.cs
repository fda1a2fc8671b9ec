/*
 * Drives the match hall screen: a lazily created singleton form that builds its FairyGUI view,
 * wires its buttons and tracks live balance updates. Each time it is shown, it requests the match
 * schedule and keeps the quick-match groups that the main UI also lists. When opened with a match
 * type, it clicks that room's button and skips the rest of that show. Otherwise it fills the
 * balances and starts two per-frame countdowns. Each countdown rewrites its room's time text and
 * restarts itself when a round ends, and the quick one also sets the flag that gates the quick
 * room button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FairyGUI;
using UnityEngine;

public class MatchPanel : BaseUIForm
{
	private GButton returnButton;

	private GButton quick;

	private GButton dailyButton;

	private GButton quickRuleButton;

	private GButton dailyRuleButton;

	/// <summary>
	/// Static so the static updateTime can tell the quick text field apart from the daily one.
	/// </summary>
	private static GTextField quickTimeText;

	private GTextField dailyTimeText;

	private GoldContent gold;

	private MoneyContent money;

	private List<MatchInfo> quickMatchInfos = new List<MatchInfo>();

	private DateTime dailyStartTime;

	private DateTime dailyEndTime;

	private DateTime quickStartTime;

	private DateTime quickEndTime;

	/// <summary>
	/// Set by SetData and reset to None after the next show uses it.
	/// </summary>
	private MatchType openMatchType;

	public static MatchPanel _instance;

	/// <summary>
	/// Written by updateTime only for the quick text field; true only while a quick round is
	/// running.
	/// </summary>
	private static bool quickMatchOpen;

	public static MatchPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MatchPanel();
				_instance.FormMode = UIFormMode.Normal;
			}
			return _instance;
		}
	}

	public override void SetData(params object[] arvgs)
	{
		base.SetData(arvgs);
		// With no arguments the previous openMatchType is kept.
		if (arvgs.Length > 0)
		{
			openMatchType = (MatchType)arvgs[0];
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("MatchPackage", "Match_hall").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		quick = contentPane.GetChild("room_quick").asButton;
		quickTimeText = quick.GetChild("time").asTextField;
		dailyButton = contentPane.GetChild("room_everyday").asButton;
		dailyTimeText = dailyButton.GetChild("time").asTextField;
		quickRuleButton = contentPane.GetChild("rule1").asButton;
		dailyRuleButton = contentPane.GetChild("rule2").asButton;
		returnButton = contentPane.GetChild("return").asButton;
		gold = (GoldContent)contentPane.GetChild("gold");
		money = (MoneyContent)contentPane.GetChild("money");
		UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_jinsai", contentPane.GetChild("effect").asGraph, new Vector3(0f, 0f, 1000f), new Vector3(63f, 63f, 63f), new Vector3(0f, 0f, 0f), false, true);
		returnButton.onClick.Set(close);
		quick.onClick.Set(OnQuickClick);
		dailyButton.onClick.Set(OnDailyClick);
		quickRuleButton.onClick.Set(OnQuickRuleClick);
		dailyRuleButton.onClick.Set(OnDailyRuleClick);
		quickTimeText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(129).msg;
		TriggerGuideUI.ReqGuidePoint(TriggerGuideUI.MATCH_CONFIG[0]);
		Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(OnUserAttrUpdate);
	}

	private void OnUserAttrUpdate(CMD_GP_UserAttrUpdate update)
	{
		money.setValue(update.GetGameGold());
		gold.setValue(update.GetGoldIngots());
	}

	protected override void OnFormShown()
	{
		base.OnFormShown();
		// The reply arrives later, so a quick click before it passes the list from an earlier
		// reply, or an empty one on first show.
		Singleton<HttpHelper>.Instance.requestGetMatchInfo<MatchData>("InterfaceQpApi/Match/MatchScheduleList.aspx", OnMatchInfoReceived, MainUI.LoginMsg.dwUserID.ToString(), "1");
		// After the simulated click it returns early, so this show neither refreshes balances from
		// LoginMsg nor starts countdowns.
		if (openMatchType != 0)
		{
			if (openMatchType == MatchType.Quick)
			{
				UIUtility.Instance.ClickButton(quick);
			}
			else if (openMatchType == MatchType.Daily)
			{
				UIUtility.Instance.ClickButton(dailyButton);
			}
			openMatchType = MatchType.None;
			return;
		}
		money.setValue(MainUI.LoginMsg.lGameGold);
		gold.setValue(MainUI.LoginMsg.lGoldIngots);
		StartDailyCountdown();
		StartQuickCountdown();
	}

	/// <summary>
	/// Items are scanned in order, each mapped onto today's date. The first one not yet started or
	/// still running is used. For example, with 10:00–11:00 and 20:00–21:00 at 15:00, it counts
	/// down to 20:00. If every item has ended, the countdown targets the first item's start
	/// tomorrow. An empty list starts nothing.
	/// </summary>
	private void StartDailyCountdown()
	{
		for (int i = 0; i < MainUI.Instance.dailyMatchItems.Count; i++)
		{
			dailyStartTime = getTime(MainUI.Instance.dailyMatchItems[i].pk.StartTime);
			dailyEndTime = getTime(MainUI.Instance.dailyMatchItems[i].pk.EndsTime);
			if ((DateTime.Compare(dailyStartTime, DateTime.Now) > 0) || (DateTime.Compare(dailyStartTime, DateTime.Now) < 0 && DateTime.Compare(dailyEndTime, DateTime.Now) > 0))
			{
				Timers.inst.AddUpdate(UpdateDailyTime);
				return;
			}
		}
		if (MainUI.Instance.dailyMatchItems.Count != 0)
		{
			dailyStartTime = getTime(MainUI.Instance.dailyMatchItems[0].pk.StartTime, 1.0);
			Timers.inst.AddUpdate(UpdateDailyTime);
		}
	}

	/// <summary>
	/// Same selection as StartDailyCountdown, over the quick-match items.
	/// </summary>
	private void StartQuickCountdown()
	{
		for (int i = 0; i < MainUI.Instance.quickMatchItems.Count; i++)
		{
			quickStartTime = getTime(MainUI.Instance.quickMatchItems[i].match.StartTime);
			quickEndTime = getTime(MainUI.Instance.quickMatchItems[i].match.EndsTime);
			if ((DateTime.Compare(quickStartTime, DateTime.Now) > 0) || (DateTime.Compare(quickStartTime, DateTime.Now) < 0 && DateTime.Compare(quickEndTime, DateTime.Now) > 0))
			{
				Timers.inst.AddUpdate(UpdateQuickTime);
				return;
			}
		}
		if (MainUI.Instance.quickMatchItems.Count != 0)
		{
			quickStartTime = getTime(MainUI.Instance.quickMatchItems[0].match.StartTime, 1.0);
			Timers.inst.AddUpdate(UpdateQuickTime);
		}
	}

	/// <summary>
	/// Groups come out sorted by GroupId. The break adds a group once even when several quick items
	/// share its id.
	/// </summary>
	private void OnMatchInfoReceived(HttpConvert response)
	{
		quickMatchInfos.Clear();
		MatchData matchData = (MatchData)response.data;
		matchData.GroupList.Sort(CompareGroupId);
		for (int i = 0; i < matchData.GroupList.Count; i++)
		{
			for (int j = 0; j < MainUI.Instance.quickMatchItems.Count; j++)
			{
				if (matchData.GroupList[i].GroupId == MainUI.Instance.quickMatchItems[j].GroupID)
				{
					quickMatchInfos.Add(matchData.GroupList[i]);
					break;
				}
			}
		}
	}

	private void UpdateDailyTime(object param)
	{
		updateTime(dailyStartTime, dailyEndTime, dailyTimeText, StartDailyCountdown);
	}

	private void UpdateQuickTime(object param)
	{
		updateTime(quickStartTime, quickEndTime, quickTimeText, StartQuickCountdown);
	}

	/// <summary>
	/// Returns 0 before start and shows the hours, minutes and seconds left. For example, start
	/// 20:00 at 18:30:05 gives 01, 29, 55. It returns 1 while running and 2 after the end. At the
	/// end it calls onEnd, which picks the next round.
	/// </summary>
	public static int updateTime(DateTime start, DateTime end, GTextField text, Action onEnd = null)
	{
		if (DateTime.Compare(start, DateTime.Now) > 0)
		{
			TimeSpan timeSpan = start - DateTime.Now;
			if (quickTimeText == text)
			{
				quickMatchOpen = false;
			}
			text.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(123).msg, getTimeFormat(timeSpan.Hours), getTimeFormat(timeSpan.Minutes), getTimeFormat(timeSpan.Seconds));
			return 0;
		}
		if (DateTime.Compare(start, DateTime.Now) < 0 && DateTime.Compare(end, DateTime.Now) > 0)
		{
			if (quickTimeText == text)
			{
				quickMatchOpen = true;
			}
			text.text = LoadTables.GetInstance().GetValue<Game_StringTable>(124).msg;
			return 1;
		}
		if (quickTimeText == text)
		{
			quickMatchOpen = false;
		}
		text.text = LoadTables.GetInstance().GetValue<Game_StringTable>(125).msg;
		if (onEnd != null)
		{
			onEnd();
		}
		return 2;
	}

	/// <summary>
	/// Only the time of day of the stored value is kept. Fractional seconds are cut at the dot so
	/// ParseExact matches. That time is then placed on today's date plus addDays, so 10:00:00 with
	/// 1.0 becomes tomorrow at 10:00:00.
	/// </summary>
	public static DateTime getTime(long time, double addDays = 0.0)
	{
		DateTime dateTime = UIUtility.ConvertLongToDateTime(time);
		string text;
		if (dateTime.TimeOfDay.ToString().Contains("."))
		{
			text = dateTime.TimeOfDay.ToString().Split('.')[0];
		}
		else
		{
			text = dateTime.TimeOfDay.ToString();
		}
		string s = $"{DateTime.Now.AddDays(addDays).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)}-{text}";
		return DateTime.ParseExact(s, "yyyy/MM/dd-HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Pads values 0 to 9 to two digits, so 5 gives "05" and 12 stays "12".
	/// </summary>
	public static string getTimeFormat(int value)
	{
		if (value / 10 == 0)
		{
			return "0" + value;
		}
		return value.ToString();
	}

	protected override void OnFormHidden()
	{
		UIManager.Instance.RemoveUIForm("MatchPanel");
	}

	private void close()
	{
		UIManager.Instance.CloseOrReturnUIForms("MatchPanel");
		// Stops both countdowns so they no longer rewrite the texts after closing.
		Timers.inst.Remove(UpdateDailyTime);
		Timers.inst.Remove(UpdateQuickTime);
	}

	private void OnQuickClick()
	{
		if (quickMatchOpen)
		{
			UIManager.Instance.ShowUIForms("QuickMatchPanel", quickMatchInfos);
		}
		else
		{
			TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(321).msg);
		}
	}

	private static void OnDailyClick()
	{
		UIManager.Instance.ShowUIForms("DailyMatchPanel");
	}

	private static void OnQuickRuleClick()
	{
		UIManager.Instance.ShowUIForms("QuickMatchRule");
	}

	private static void OnDailyRuleClick()
	{
		UIManager.Instance.ShowUIForms("DailyMatchRule");
	}

	/// <summary>
	/// Subtraction orders groups by ascending GroupId.
	/// </summary>
	private static int CompareGroupId(MatchInfo x, MatchInfo y)
	{
		return x.GroupId - y.GroupId;
	}
}
