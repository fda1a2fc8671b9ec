/*
 * Per-frame countdown for a cooldown widget. Refresh arms a duration and an optional one-shot
 * callback, and Update subtracts frame time, shrinks the mask fill and writes the rounded seconds.
 * In gate mode Update also blinks a second label and shows 10/20/30 second notices. InitGObjects
 * attaches the widgets and subscribes to pause changes.
 */
using UnityEngine;
using FairyGUI;

public class CooldownGrid : MonoBehaviour
{
	public bool isCanClick = true; //是否可以点击

	GTextField timer;
	GTextField timer2;
	GImage mask;
	float cd;          //冷却
	float curTime;     //新冷却
	System.Action onComplete;       //函数通道
	bool isShowMinute; //显示分秒
	bool isGate;       //关门
	int gateTimer;     //时间提示

	/// <summary>
	/// 公共区
	/// </summary>
	/// <param name="gObj">遮罩</param>
	/// <param name="gText">时间</param>
	/// <param name="isShow">是否显示分秒</param>
	/// <param name="gText2">时间提醒</param>
	/// <param name="isGateSpecial">关门提醒</param>
	public void InitGObjects(GImage gObj, GTextField gText = null, bool isShow = false, GTextField gText2 = null, bool isGateSpecial = false)
	{
		mask = gObj;
		if (mask != null)
		{
			mask.fillAmount = 0;
		}

		timer = gText;
		timer2 = gText2;
		isGate = isGateSpecial;
		isShowMinute = isShow;
		GameEventManager gameEventManager = Singleton<GameEventManager>.Instance;
		gameEventManager.Register<PauseStateChange>(OnPauseStateChange);
	}

	/// <summary>
	/// 刷新时间
	/// </summary>
	/// <param name="coolDownTime">冷却</param>
	/// <param name="onComplete">完成回调</param>
	/// <param name="isGateSpecial">关门提醒</param>
	public void Refresh(float coolDownTime, System.Action onComplete = null, bool isGateSpecial = false)
	{
		// A later Refresh replaces a pending callback without calling it; a zero time fires the
		// callback on the next Update.
		cd = curTime = coolDownTime;
		isGate = isGateSpecial;
		this.onComplete = onComplete;
	}

	void OnPauseStateChange(PauseStateChange pauseState)
	{
		if (!pauseState.status)
		{
			// When the pause status turns false, Main.PauseContinueTime is also taken off the
			// remaining time.
			curTime -= Main.PauseContinueTime;
		}
	}

	void Update()
	{
		curTime -= UnityEngine.Time.deltaTime;
		if (curTime <= 0)
		{
			curTime = 0;
			if (onComplete != null)
			{
				onComplete();
				onComplete = null;
			}
		}

		isCanClick = curTime <= 0;

		if (mask != null)
		{
			// The fill equals curTime/cd, e.g. cd 10 with 4 s left gives 0.4; a cd of 0 leaves the
			// mask empty.
			mask.fillAmount = cd != 0 ? 1 - (cd - curTime) / cd : 0;
		}

		if (timer != null)
		{
			int result = Mathf.RoundToInt(curTime);
			if (isShowMinute)
			{
				timer.text = FishingUtility.FormatSeconds_m_s(result);
			}
			else
			{
				timer.text = result.ToString();
			}

			if (isGate && timer2 != null)
			{
				timer2.text = timer.text;
				if (result <= 10)
				{
					// From 10 s down, the label shows only on even rounded seconds, which makes it
					// blink.
					timer2.visible = result % 2 == 0;
					if (result > 0)
					{
						AudioManager.Instance.PlayEffect("timeWarning", false);
					}
				}

				if (result == 10 || result == 20 || result == 30)
				{
					// gateTimer lets each 10/20/30 notice show once; OnDisable resets it so the
					// notices can show again.
					if (gateTimer != result)
					{
						gateTimer = result;
						string notice = LoadTables.GetInstance().GetValue<Game_StringTable>(204).msg;
						TipsBox.Instance.ShowTipsBox(string.Format(notice, result));
					}
				}
			}
		}
	}

	void OnDisable()
	{
		if (timer2 != null)
		{
			timer2.visible = false;
		}

		gateTimer = 0;
	}
}
