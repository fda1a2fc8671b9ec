/*
 * Singleton popup that shows the details of one gem fetched from the server and lets the player
 * inlay it in, or remove it from, an equipment socket. Callers pass positional arguments through
 * SetData. OnUpdate then requests the gem by mItemId, and BackBagGeMessageCallBack fills the view
 * through UpdateData. In mode 1, UpdateData also compares the gem's attributes with those of the
 * currently inlaid gem. The set and remove buttons call the same endpoint with a different
 * spirittype, and ReplaceCallBack uses whichever button is visible to decide how to update the
 * local record before refreshing the equipment list and closing.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;

public class EquipmentGemTips:BaseUIForm
{
	private GLoader mLoader, mHeadLoader;
	private GTextField mNameGText, mLv, mQualityGText, mColorGText;
	private GList mStarsList;
	private GButton mSetBtn;
	private GButton mRemoveBtn;

	/// <summary>
	/// When 1, the tip compares against the inlaid gem and its buttons inlay or remove through the
	/// server. Any other value offers only a button that hands the gem to the remix content.
	/// </summary>
	private int mList;
	private int mItemId;
	private GemData mItemData;
	private EquipmentGemData mCurEquipmentGem;
	private int mPackThing;
	private int mType;

	/// <summary>
	/// Static and built only once, so every successful inlay reuses the same callback to hide the
	/// success effect.
	/// </summary>
	private static PlayCompleteCallback mOnCompleteCallback;

	private List<GTextField> mAttributeNames = new List<GTextField>();
	private List<GTextField> mAttributeNumbers = new List<GTextField>();
	private List<GTextField> mAttributeChanges = new List<GTextField>();
	private List<GLoader> mAttributeIcons = new List<GLoader>();

	/// <summary>
	/// Created lazily on first access and set up as a popup form.
	/// </summary>
	private static EquipmentGemTips mInstance;
	public static  EquipmentGemTips Instance
	{
		get
		{
			if (mInstance==null)
			{
				mInstance = new EquipmentGemTips();
				mInstance.FormMode = UIFormMode.Popup;
			}
			return mInstance;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("equipmentPackage", "tips_zhulin").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		var middleBgGCom = contentPane.GetChild("Content").asCom;
		mLoader = middleBgGCom.GetChild("box").asLoader;
		mHeadLoader = middleBgGCom.GetChild("icon").asLoader;
		mNameGText = middleBgGCom.GetChild("name").asTextField;
		mColorGText = middleBgGCom.GetChild("quality").asTextField;
		mQualityGText = middleBgGCom.GetChild("rank").asTextField;
		mLv = middleBgGCom.GetChild("lv_num").asTextField;
		mStarsList = middleBgGCom.GetChild("stars").asList;

		// Exactly two attribute slots are registered. A gem with more than two comma entries would
		// index past these lists in UpdateData.
		mAttributeNames.Add(middleBgGCom.GetChild("gong1_tip").asTextField);
		mAttributeNames.Add(middleBgGCom.GetChild("gong2_tip1").asTextField);

		mAttributeNumbers.Add(middleBgGCom.GetChild("gong1_num").asTextField);
		mAttributeNumbers.Add(middleBgGCom.GetChild("gong2_num1").asTextField);

		mAttributeChanges.Add(middleBgGCom.GetChild("gong1_changeNum").asTextField);
		mAttributeChanges.Add(middleBgGCom.GetChild("gong2_changeNum1").asTextField);

		mAttributeIcons.Add(middleBgGCom.GetChild("icon_updonw1").asLoader);
		mAttributeIcons.Add(middleBgGCom.GetChild("icon_updonw2").asLoader);

		mSetBtn = middleBgGCom.GetChild("into").asButton;
		mRemoveBtn = middleBgGCom.GetChild("out").asButton;

		contentPane.GetChild("close").onClick.Set(Close);
		mSetBtn.onClick.Set(SetGem);
		mRemoveBtn.onClick.Set(RemoveGem);
	}

	/// <summary>
	/// Arguments by position: 0 mode, 1 gem item id, 2 currently inlaid gem, 3 mPackThing, 4 mType.
	/// Missing trailing arguments leave the singleton's earlier values in place. Each unboxing cast
	/// throws InvalidCastException on a value of the wrong type.
	/// </summary>
	public override void SetData(params object[] arvgs)
	{
		base.SetData(arvgs);
		if (arvgs.Length>0)
		{
			mList = (int)arvgs[0];
		}
		if (arvgs.Length>1)
		{
			mItemId = (int)arvgs[1];
		}
		if (arvgs.Length>2)
		{
			mCurEquipmentGem = (EquipmentGemData)arvgs[2];
		}
		if (arvgs.Length > 3)
		{
			mPackThing = (int)arvgs[3];
		}
		if (arvgs.Length>4)
		{
			mType = (int)arvgs[4];
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// The request is sent from OnUpdate, so each update the base form triggers fetches the gem
		// detail for mItemId again.
		Singleton<HttpHelper>.Instance.CommonRequest<GemData>("InterfaceQpApi/Equipment/EquipmentSpiritDetail.aspx", BackBagGeMessageCallBack, new List<string>() { "enoteid" }, new List<object>() { mItemId }, null, 0);
	}

	private void BackBagGeMessageCallBack(HttpConvert convert)
	{
		// A nonzero code means failure and only shows the server message.
		if (convert.code == 0)
		{
			mItemData = (GemData)convert.data;
			string[] mAttributeNames = mItemData.AttributeName.Split(',');
			string[] mAttributeNumbers = mItemData.AttributeNumber.Split(',');
			// The first call fills the base view with no comparison. Mode 1 calls again with ishas
			// set, which adds the change markers and picks the buttons.
			UpdateData(mAttributeNames, mAttributeNumbers);
			if (mList==1)
			{
				UpdateData(mAttributeNames, mAttributeNumbers, true);
			}
			else
			{
				mSetBtn.visible = true;
				mRemoveBtn.visible = false;
			}
		}
		else
		{
			TipsBox.Instance.ShowTipsBox(convert.msg);
		}
	}

	/// <summary>
	/// The parameters shadow the widget lists of the same names: this.mAttributeNames is the label
	/// list, while mAttributeNames is the split name array.
	/// </summary>
	private void UpdateData(string[] mAttributeNames,string[] mAttributeNumbers,bool ishas = false)
	{
		var soulData = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(mItemData.SpiritId);
		mHeadLoader.url = string.Format(@"ui://HuluUi/{0}", soulData.IconID);
		mNameGText.text = mItemData.SpiritName;
		mLv.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(420).msg, mItemData.Levels);
		mQualityGText.text = UIUtility.Instance.SetEquipNameColor(mItemData.SpiritGrade,LoadTables.GetInstance().GetValue<Game_StringTable>(269+ mItemData.SpiritGrade).msg);
		mLoader.url = string.Format(@"ui://BagPackage/pz_box{0}", mItemData.SpiritGrade == 0 ? 1 : mItemData.SpiritGrade);
		mColorGText.text = GetColorName(mItemData.ColorType);

		// Filled slots get a name and a formatted value with the change text cleared. The
		// remaining slots are blanked.
		mStarsList.numItems = mItemData.Star;
		for (int i = 0; i < mAttributeNames.Length; i++)
		{
			this.mAttributeNames[i].text = UIUtility.Instance.GetPropertyName(mAttributeNames[i]);
			this.mAttributeNumbers[i].text = UIUtility.Instance.GetPropertyValue(mAttributeNames[i], int.Parse(mAttributeNumbers[i]));
			mAttributeChanges[i].text = string.Empty;
			mAttributeIcons[i].url = string.Empty;
		}
		for (int i = mAttributeNames.Length; i < this.mAttributeNames.Count; i++)
		{
			this.mAttributeNames[i].text = string.Empty;
			this.mAttributeNumbers[i].text = string.Empty;
			mAttributeChanges[i].text = string.Empty;
			mAttributeIcons[i].url = string.Empty;
		}

		if (!ishas)
		{
			return;
		}
		// With no inlaid gem both old arrays stay null, and every attribute is shown as a gain of
		// its full value.
		string[] oldAttribtueNames = null;
		string[] oldAttribtueNumbers = null;
		if (mCurEquipmentGem != null)
		{
			oldAttribtueNames = mCurEquipmentGem.AttributeName.Split(',');
			oldAttribtueNumbers = mCurEquipmentGem.AttributeNumber.Split(',');
		}
		for (int i = 0; i < mAttributeNames.Length; i++)
		{
			// For a shared attribute only the first matching old entry is compared. New 30 against
			// old 20 shows the value for 10 in green with the up icon. New 20 against old 30 shows
			// 10 in orange with the down icon. Equal values show nothing.
			if (oldAttribtueNames!=null&&UIUtility.ContainsItem(oldAttribtueNames,mAttributeNames[i]))
			{
				for (int j = 0; j < oldAttribtueNames.Length; j++)
				{
					if (mAttributeNames[i]==oldAttribtueNames[j])
					{
						if (int.Parse(mAttributeNumbers[i])>int.Parse(oldAttribtueNumbers[j]))
						{
							mAttributeChanges[i].text = string.Format("[color=#4AD468]{0}[/color]", UIUtility.Instance.GetPropertyValue(mAttributeNames[i], int.Parse(mAttributeNumbers[i])-int.Parse(oldAttribtueNumbers[j])));
							mAttributeIcons[i].url = @"ui://equipmentPackage/icon_up";
						}
						else if (int.Parse(mAttributeNumbers[i]) < int.Parse(oldAttribtueNumbers[j]))
						{
							mAttributeChanges[i].text = string.Format("[color=#FF6600]{0}[/color]", UIUtility.Instance.GetPropertyValue(mAttributeNames[i], int.Parse(oldAttribtueNumbers[j])-int.Parse(mAttributeNumbers[i])));
							mAttributeIcons[i].url = @"ui://equipmentPackage/icon_down";
						}
						else
						{
							mAttributeChanges[i].text = string.Empty;
							mAttributeIcons[i].url = string.Empty;
						}
						break;
					}
				}
			}
			else
			{
				// An attribute absent from the inlaid gem counts as a gain of its whole value.
				mAttributeChanges[i].text = string.Format("[color=#4AD468]{0}[/color]", UIUtility.Instance.GetPropertyValue(mAttributeNames[i], int.Parse(mAttributeNumbers[i])));
				mAttributeIcons[i].url = @"ui://equipmentPackage/icon_up";
			}
		}
		for (int i = mAttributeNames.Length; i < this.mAttributeNames.Count; i++)
		{
			mAttributeChanges[i].text = string.Empty;
			mAttributeIcons[i].url = string.Empty;
		}
		// Remove is offered only when this gem's EUserNoteId matches the inlaid gem's ID, and set
		// is offered otherwise, so in mode 1 exactly one of the two buttons is visible.
		mSetBtn.visible = mCurEquipmentGem == null || mCurEquipmentGem.ID != mItemData.EUserNoteId;
		mRemoveBtn.visible = mCurEquipmentGem != null && mCurEquipmentGem.ID == mItemData.EUserNoteId;
	}

	private void SetGem()
	{
		// Mode 1 sends spirittype 1, with the inlaid gem's ID (0 for an empty socket) as id and
		// this gem as changeid.
		if (mList==1)
		{
			Singleton<HttpHelper>.Instance.CommonRequest<GemData>("InterfaceQpApi/Equipment/SpiritIntoOut.aspx", ReplaceCallBack,
				new List<string>() {"id", "changeid", "usereid", "spirittype","groovetype"},
				new List<object>() {mCurEquipmentGem != null ? mCurEquipmentGem.ID : 0, mItemId, mPackThing, 1,mType}, null, 0);
		}
		else
		{
			// Other modes send no request and pass the fetched gem straight to the remix content.
			EquipmentPanel.Instance.remixContent.SetGemRemixItem(mItemData);
			Close();
		}
	}

	/// <summary>
	/// Sends spirittype 2 with changeid 0. It dereferences mCurEquipmentGem, which is non-null
	/// whenever the remove button is visible.
	/// </summary>
	private void RemoveGem()
	{
		Singleton<HttpHelper>.Instance.CommonRequest<GemData>("InterfaceQpApi/Equipment/SpiritIntoOut.aspx", ReplaceCallBack,
			new List<string>() { "id", "changeid", "usereid", "spirittype","groovetype" },
			new List<object>() { mCurEquipmentGem.ID, 0, mPackThing, 2 ,mType}, null, 0);
	}

	private void ReplaceCallBack(HttpConvert convert)
	{
		if (convert.code==0)
		{
			// The visible button still reflects the action that sent the request, because it is
			// flipped only here, after success.
			if (mSetBtn.visible)
			{
				if (mCurEquipmentGem==null)
				{
					// Copies the new gem into the local inlaid record so that a later comparison
					// uses it.
					mCurEquipmentGem = new EquipmentGemData();
				}
				mCurEquipmentGem.ID = mItemData.EUserNoteId;
				mCurEquipmentGem.AttributeName = mItemData.AttributeName;
				mCurEquipmentGem.AttributeNumber = mItemData.AttributeNumber;
				mCurEquipmentGem.SpiritId = mItemData.SpiritId;

				mSetBtn.visible = false;
				mRemoveBtn.visible = true;

				EquipmentPanel.Instance.setSucess.visible = true;
				EquipmentPanel.Instance.blackBg.visible = true;
				// Plays the success panel's t0 transition. Its completion callback hides the panel
				// and the dim background.
				Transition t = EquipmentPanel.Instance.setSucess.GetTransition("t0");
				if (mOnCompleteCallback==null)
				{
					mOnCompleteCallback = () =>
					{
						EquipmentPanel.Instance.setSucess.visible = false;
						EquipmentPanel.Instance.blackBg.visible = false;
					};
				}
				t.Play(mOnCompleteCallback);
			}
			else if(mRemoveBtn.visible)
			{
				// Only the ID is cleared to mark the socket empty; the stored names and numbers
				// stay as they were.
				mCurEquipmentGem.ID = 0;
				mSetBtn.visible = true;
				mRemoveBtn.visible = false;
			}
			// Both branches refresh the equipment list before closing. On failure the tip stays
			// open and shows the message.
			EquipmentPanel.Instance.inlayContent.RefreshEquipmentList();
			Close();
			return;
		}
		TipsBox.Instance.ShowTipsBox(convert.msg);
	}

	/// <summary>
	/// Types 1 to 4 fill one format entry with one of four consecutive string entries. Any other
	/// type yields an empty string.
	/// </summary>
	private string GetColorName(int type)
	{
		switch (type)
		{
			case 1:
				
				return string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(406).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(407).msg);
			case 2:
				return string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(406).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(408).msg);
			case 3:
				return string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(406).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(409).msg);
			case 4:
				return string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(406).msg, LoadTables.GetInstance().GetValue<Game_StringTable>(410).msg);
		}
		return string.Empty;
	}

	private void RenderListItem(int index, GObject item)
	{
		item.asCom.GetChild("big_star").visible = index<mItemData.Star;
	}

	protected override void OnClose()
	{
		base.OnClose();
		// Unregisters the form from UIManager once it has closed.
		UIManager.Instance.RemoveUIForm("EquipmentGemTips");
	}

	private void Close()
	{
		UIManager.Instance.CloseOrReturnUIForms("EquipmentGemTips");
	}
}
