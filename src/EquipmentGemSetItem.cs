/*
 * Shows one gem in a scrollable gem list, with a tap callback and a long-press callback both keyed
 * by the index passed to SetData. A press starts a timer that fires the long-press callback after
 * one second, but only if the panel's gem list has not scrolled since the press. Releasing or
 * clicking first cancels that timer. SetNull blanks the cell and drops both callbacks, so the next
 * SetData binds them again.
 */
using System;
using FairyGUI;

public class EquipmentGemSetItem:GComponent
{
	private GLoader ico;
	private GLoader box;

	public Controller setCtrl;
	public Controller selectCtrl;
    private GTextField mName;
    private GObject mBottomLine;
    private int mId;
    private Action<int> OnTouch;
	private Action<int> OnPressTouch;
	private float mScrollPercY;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
        base.ConstructFromXML(xml);
		box=GetChild("box").asLoader;
		ico=GetChild("ItemIcon").asLoader;
	    selectCtrl = GetController("equipt");
		setCtrl = GetController("xiangqian");
	    mName = GetChild("name").asTextField;
	    mBottomLine = GetChild("bg_line");
	}

	public void SetData(int i, GemData data,Action<int> onClick,Action<int> onPressClick=null)
	{
	    mId = i;
	    mBottomLine.visible = true;
		var soulData = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(data.SpiritId);

		ico.url = string.Format(@"ui://HuluUi/{0}",soulData.IconID);
		// Grade 0 falls back to box style 1.
		box.url = string.Format(@"ui://BagPackage/pz_box{0}",data.SpiritGrade==0?1:data.SpiritGrade);
		setCtrl.selectedIndex = data.SpiritStatus == 1 ? 1 : 0;
		selectCtrl.selectedIndex = 0;
	    mName.text = soulData.PropName;
		if (this.OnTouch==null)
		{
			this.onClick.Set(OnItemClick);
			this.OnTouch = onClick;
		}
		if (this.OnPressTouch == null)
		{
			// Set replaces any earlier handler, so repeated SetData calls leave one handler of
			// each kind.
			onTouchBegin.Set(OnPress);
			this.OnPressTouch = onPressClick;
		}
		onTouchEnd.Set((() =>
		{
			Timers.inst.Remove(CheckMove);
		}));
	}

	void CheckMove(object param)
	{
		// The float comparison is exact, so any scrolling between the press and the timer cancels
		// the long press.
		if (OnPressTouch!=null&&mScrollPercY==EquipmentPanel.Instance.remixContent.gemList.scrollPane.percY)
		{
			OnPressTouch(mId);
		}
		Timers.inst.Remove(CheckMove);
	}

	public void SetNull()
	{
		setCtrl.selectedIndex = 0;
		selectCtrl.selectedIndex = 0;
	    mBottomLine.visible = false;
		ico.url = string.Empty;
		box.url = "ui://BagPackage/pz_box1";
	    mName.text = string.Empty;
	    OnTouch = null;
		OnPressTouch = null;
	}

	private void OnItemClick()
	{
		// Taps are ignored while the EquipmentGemTips form is open.
		if (OnTouch!=null&&!UIManager.Instance.IsShowUIForm("EquipmentGemTips"))
		{
			OnTouch(mId);
		}
		Timers.inst.Remove(CheckMove);
	}

	private void OnPress()
	{
		if (OnPressTouch!=null)
		{
			mScrollPercY = EquipmentPanel.Instance.remixContent.gemList.scrollPane.percY;
			// A repeat count of 0 keeps a FairyGUI timer repeating, so CheckMove removes itself
			// after its first run.
			Timers.inst.Add(1f, 0, CheckMove);
		}
	}
}
