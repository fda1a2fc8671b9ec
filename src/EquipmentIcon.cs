/*
 * Icon cell for an equipment, prop or talisman slot. There is one SetData overload per data type;
 * each sets the icon and quality box and binds the click. Child widgets are looked up once in
 * ConstructFromXML. The optional ones (zhulin, stars, the controllers) may be absent and are
 * null-checked in the EquipmentInfo overload and in SetNull. The zhulin list shows three sockets,
 * rendered from the '|'-split soket strings that the equipment overloads store. A click passes
 * xuhao to the bound callback, or to HLTrain.Instance.equipmentTabGo when none is bound.
 */
using DG.Tweening;
using FairyGUI;
using System;

public class EquipmentIcon : GButton
{
	private GLoader box;
	private GLoader ico;
	private Controller lockCtrl;
	private Controller typeCtrl;
	private GObject youxiao;
	private GObject stars;
	private GObject xingxing;
	private GObject heisetiao;
	private GObject zhulin;

	private string[] soket1;
	private string[] soket2;
	private string[] soket3;

	private Action<int> OnTouch;
	private int xuhao;
	private bool isChange = true;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		box = GetChild("box").asLoader;
		ico = GetChild("ItemIcon").asLoader;
		lockCtrl = GetController("lock");
		typeCtrl = GetController("equipt");
		stars = GetChild("stars");
		xingxing = GetChild("stars_gray");
		heisetiao = GetChild("black_line");
		youxiao = GetChild("wazhuangbei");
		zhulin = GetChild("zhulin");
		if (zhulin != null)
		{
			// Rows 0 and 1 read soket1 and soket2, and any other row reads soket3. Each socket
			// string needs at least five '|' segments, because fields 1 and 4 are read.
			zhulin.asList.itemRenderer = (i, item) =>
			{
				if (i==0)
				{
					UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader,
						soket1[1], soket1[4]);
				}
				else if(i==1)
				{
					UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader,
						soket2[1], soket2[4]);
				}
				else
				{
					UIUtility.Instance.SetUrl(item.asCom.GetChild("box").asLoader, item.asCom.GetChild("spot").asLoader,
						soket3[1], soket3[4]);
				}
			};
		}
	}

	/// <summary>
	/// Unlike the EquipmentInfo overload, this one uses youxiao, stars, xingxing, heisetiao and
	/// zhulin without null checks, so the component must contain all of them.
	/// </summary>
	public void SetData(int i,EquipmentListData data,bool show, Action<int> action)
	{
		xuhao = i;
		ico.url = string.Format(@"ui://HuluUi/{0}",LoadTables.GetInstance().GetValue<EquipmentListTable>(data.EquipmentId).EPIcon);
		box.url = string.Format(@"ui://BagPackage/pz_box{0}",data.EquipmentGrade == 0 ? 1 : data.EquipmentGrade);
		lockCtrl.selectedIndex = show ? 0 : 1;
		// The controller is 0 when the item has no fort, 1 when it is on the current battery, and
		// 2 when it is on another fort.
		typeCtrl.selectedIndex = data.FortId != 0 ? (data.FortId != HLTrain.Instance.curBatteryData.id ? 2 : 1) : 0;
		youxiao.asTextField.text = data.FortId != 0?LoadTables.GetInstance().GetValue<CannonTable>(data.FortId).cannonName + LoadTables.GetInstance().GetValue<Game_StringTable>(268).msg:string.Empty;
		stars.asList.numItems = data.Levels;
		// Five gray stars are always shown behind the data.Levels bright ones.
		xingxing.asList.numItems = 5;
		heisetiao.visible = true;
		SetTouch(action);

		soket1 = data.Soket1.Split('|');
		soket2 = data.Soket2.Split('|');
		soket3 = data.Soket3.Split('|');
		zhulin.asList.numItems = 3;
	}

	public void SetData(int i,EquipData data, Action<int> action)
	{
		xuhao = i;
		var propTable = LoadTables.GetInstance().GetValue<PropTable>(data.PropID);
		ico.url = string.Format(@"ui://HuluUi/{0}", propTable.Pic);
		box.url = string.Format(@"ui://BagPackage/pz_box{0}", data.Quality);
		SetTouch(action);
	}

	public void SetData(int i, TalismanData data, Action<int> action)
	{
		xuhao = i;
		var aData = LoadTables.GetInstance().GetValue<AmuletListTable>(data.AmuletID);
		ico.url = string.Format(@"ui://MagicPackage/{0}", aData.ArtID);
		box.url = string.Format(@"ui://BagPackage/pz_box{0}", data.Quality);
		if (data.YuanSoulId != 0)
		{
			var soulData = LoadTables.GetInstance().GetValue<SpiritListTable>(data.YuanSoulId);
			GetChild("jewel").asLoader.url = string.Format(@"ui://MagicPackage/{0}", soulData.JewelID);
		}
		else
		{
			GetChild("jewel").asLoader.url = string.Empty;
		}
		SetTouch(action);
	}

	public void SetData(int i, EquipmentInfo data, Action<int> action)
	{
		xuhao = i;
		ico.url = string.Format(@"ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<EquipmentListTable>(data.EquipmentId).EPIcon);
		box.url = string.Format(@"ui://BagPackage/pz_box{0}", data.EquipmentGrade == 0 ? 1 : data.EquipmentGrade);

		// This runs once per instance, on the first call that produces a non-empty icon URL.
		if (isChange&&ico.url!=string.Empty)
		{
			ico.visible = false;
			ico.visible = true;
			isChange = false;
		}
		if (lockCtrl != null)
		{
			lockCtrl.selectedIndex = 0;
		}

		if (typeCtrl != null)
		{
			// A fort assignment wins with 2. Otherwise grade 4 at level 5 gives 3, and anything
			// else gives 0.
			typeCtrl.selectedIndex = data.FortId != 0 ? 2 :(data.EquipmentGrade==4&&data.Levels==5?3:0);
			if (youxiao != null)
			{
				youxiao.asTextField.text = data.FortId != 0 ? 
					LoadTables.GetInstance().GetValue<CannonTable>(data.FortId).cannonName + LoadTables.GetInstance().GetValue<Game_StringTable>(268).msg : string.Empty;
			}
		}

		if (stars != null)
		{
			stars.asList.numItems = data.Levels;
			xingxing.asList.numItems = 5;
			heisetiao.visible = true;
		}
		
		SetTouch(action);

		// The sockets are split and shown only when the component has a zhulin list.
		if (zhulin==null)
		{
			return;
		}
		soket1 = data.Soket1.Split('|');
		soket2 = data.Soket2.Split('|');
		soket3 = data.Soket3.Split('|');
		zhulin.asList.numItems = 3;
	}

	/// <summary>
	/// touchable follows whether a callback is given. A non-null callback is stored only while none
	/// is held, so the first one stays until SetNull clears it.
	/// </summary>
	private void SetTouch(Action<int> action)
	{
		touchable = action != null;
		if (OnTouch == null)
		{
			OnTouch = action;
			onClick.Add(OnItemClick);
		}
	}

	public void SetNull(int? i = null)
	{
		ico.url = string.Empty;
		box.url = "ui://BagPackage/pz_box1";
		OnTouch = null;
		if (zhulin != null)
		{
			zhulin.asList.numItems = 0;
		}
		if (GetChild("jewel")!=null)
		{
			GetChild("jewel").asLoader.url = string.Empty;
		}
		// With an index, xuhao is updated and SetTouch(null) runs. Without one, the cell is only
		// made untouchable.
		if (i.HasValue)
		{
			xuhao = i.Value;
			SetTouch(null);
		}
		else
		{
			touchable = false;
		}
		if (stars != null)
		{
			stars.asList.numItems = 0;
			xingxing.asList.numItems = 0;
			heisetiao.visible = false;
		}
		if (lockCtrl != null)
		{
			lockCtrl.selectedIndex = 0;
		}
		if (typeCtrl != null)
		{
			typeCtrl.selectedIndex = 0;
		}
	}

	private void OnItemClick()
	{
		if (OnTouch!=null)
		{
			OnTouch(xuhao);
		}
		else
		{
			// With no callback bound, the click falls through to the equipment tab for xuhao.
			HLTrain.Instance.equipmentTabGo(xuhao);
		}
	}
}
