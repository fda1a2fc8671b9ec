/*
 * Popup form created lazily as a singleton. OnInit builds the tips_zhanli content from
 * HLTrainPackage and wires the nested close button to ask UIManager to close or return; OnClose
 * then removes the form from UIManager.
 */
using UnityEngine;
using FairyGUI;

public class FightTips : BaseUIForm{
	private static FightTips _instance;

	public static FightTips Instance{
		get{
			if (_instance == null) {
				_instance = new FightTips ();
				_instance.FormMode = UIFormMode.Popup;
			}
			return _instance;
		}
	}

	protected override void OnInit(){
		contentPane = UIPackage.CreateObject("HLTrainPackage", "tips_zhanli").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		contentPane.GetChild ("Content").asCom.GetChild ("frame").asCom.GetChild ("closeButton").onClick.Set (close);
	}



	#region 退出系列
	protected override void OnClose ()
	{
		UIManager.Instance.RemoveUIForm("FightTips");
	}

	private void close(){
		UIManager.Instance.CloseOrReturnUIForms("FightTips");
	}
	#endregion
}
