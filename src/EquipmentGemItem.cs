/*
 * Renders one gem socket slot in an equipment view. SetData either shows an inlaid gem's icon,
 * name and list of attribute rows, or an empty or locked state, and tints the slot by a type code.
 * ConstructFromXML must run first, since it caches the child widgets and hooks up ItemRenderer,
 * which reads the attribute arrays that SetData splits. Clicks report the slot index given to
 * SetData through the callback stored on the first bind.
 */
using DG.Tweening;
using FairyGUI;
using System;

public class EquipmentGemItem:GButton
{
	private GLoader mHeadLoader;
	private GLoader mColorLoader;
	private GTextField mNameGText;
	private GTextField mGText;
	private GList mContentlist;
	private Controller ctrl;
	private int mId;
	private Action<int> OnTouch;
	private string[] mAttributeName;
	private string[] mAttributeNumber;

    public EquipmentGemItem()
    {
    }

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
	    mHeadLoader = GetChild("icon").asLoader;
		mColorLoader = GetChild("color").asLoader;
	    mNameGText = GetChild("name").asTextField;
	    mGText = GetChild("lock_text").asTextField;
		mContentlist = GetChild("shuxin_list").asList;
		ctrl = GetController("qian");
		mContentlist.itemRenderer = ItemRenderer;
	}

	/// <summary>
	/// With no gem data the list is emptied and the controller goes to 2 when haveGem is set,
	/// otherwise to 1. Only in the latter case is the slot touchable.
	/// </summary>
	public void SetData(int i,EquipmentGemData data,string type,bool haveGem,int gemId,int num,Action<int> onClick)
	{
		mId = i;
		if (data==null)
		{
		    mContentlist.numItems = 0;
		    ctrl.selectedIndex = haveGem?2:1;
            if (haveGem)
            {
                // The text is the string-table entry at a fixed base plus gemId. Only when num is
                // nonzero is it followed by num's Chinese numeral and a suffix entry. A closing
                // entry always ends it.
                mGText.text = LoadTables.GetInstance().GetValue<Game_StringTable>(269+ gemId).msg + (num == 0 ? string.Empty : UIUtility.Instance.getChinaeseNum(num) + LoadTables.GetInstance().GetValue<Game_StringTable>(434).msg) + LoadTables.GetInstance().GetValue<Game_StringTable>(36).msg;
            }
			mHeadLoader.url = string.Empty;
		    touchable = !haveGem;
		}
		else
		{
			touchable = true;
			var soulData = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(data.SpiritId);
			mHeadLoader.url = string.Format(@"ui://HuluUi/{0}",soulData.IconID);
			mNameGText.text = soulData.PropName;
		    ctrl.selectedIndex = 0;
			// Names and numbers are paired by position: "a,b" with "10,5" gives two rows. The
			// number string needs at least as many entries as the name string, because
			// ItemRenderer indexes both by the row.
			mAttributeName = data.AttributeName.Split(',');
			mAttributeNumber = data.AttributeNumber.Split(',');
			mContentlist.numItems = mAttributeName.Length;
		}
		// The handler is added only while no callback is stored, so the callback from the first
		// bind is kept across later SetData calls.
		if (this.OnTouch==null)
		{
			this.onClick.Add(OnItemClick);
			this.OnTouch = onClick;
		}

		// The type is matched as a string. Any code other than "1", "2", "3" or "6" clears the
		// tint image.
		switch (type)
		{
			case "1":
				mColorLoader.url = @"ui://equipmentPackage/zhulin_run1_red";
				break;
			case "2":
				mColorLoader.url = @"ui://equipmentPackage/zhulin_run2_blue";
				break;
			case "3":
				mColorLoader.url = @"ui://equipmentPackage/zhulin_run3_yellow";
				break;
			case "6":
				mColorLoader.url = @"ui://equipmentPackage/zhulin_run6_green";
				break;
			default:
				mColorLoader.url = string.Empty;
				break;
		}
	}

    private void ItemRenderer(int index,GObject item)
    {
		// int.Parse throws FormatException if an entry is not numeric.
		item.asCom.GetChild("num").text = UIUtility.Instance.GetPropertyName(mAttributeName[index])+"+"+UIUtility.Instance.GetPropertyValue(mAttributeName[index],int.Parse(mAttributeNumber[index]));
    }
	private void OnItemClick()
	{
		if (OnTouch!=null)
		{
			OnTouch(mId);
		}
	}
}
