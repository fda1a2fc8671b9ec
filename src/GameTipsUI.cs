/*
 * Lazily created popup that shows one line of tip text. OnInit builds the game_tips component,
 * OnFillData writes the first element of the object[] data, and closing removes the form from
 * UIManager by name.
 */
using FairyGUI;

public class GameTipsUI : BaseUIForm
{
	private static GameTipsUI instance;

	public static GameTipsUI Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new GameTipsUI();
				instance.FormMode = UIFormMode.Popup;
			}
			return instance;
		}
	}

	GTextField tips;

	protected override void OnInit()
	{
		base.OnInit();
		contentPane = UIPackage.CreateObject("GameuiPackage", "game_tips").asCom;
		UIUtility.Instance.SetUISize(contentPane);
		tips = contentPane.GetChild("tips").asTextField; 
	}

	protected override void OnFillData()
	{
		base.OnFillData();
		tips.text = ((object[]) data)[0].ToString();
	}

	#region 重写功能

	protected override void OnCloseDo()
	{
		UIManager.Instance.RemoveUIForm("GameTipsUI");
	}
	#endregion
}
