/*
 * SpiritData holds one spirit record as the server returns it. SpiritPanel requests a page of
 * these records, keeps them in dataList, and lets yh_list render one SpiritItem per record.
 * Refresh is public, and SpiritItem and SpiritUpgradePanel call it to reload the list. An
 * attribute-update event keeps the two currency displays current.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.Events;

public class SpiritData
{
    public int ID;

    public int SpiritID;

    public string Name;

    public int Level;

    public int UserBatteryId;

    public int Status;

    public int Star;

    public List<MaterialData> MaterialList;
}

public class SpiritPanel : BaseUIForm
{
    private GList yh_list;
    private HuluContent hulu;
    private BookContent book;
    private MoneyContent money;
    private GoldContent gold;

    /// <summary>
    /// Set from arvgs[0] and passed on to every SpiritItem.
    /// </summary>
    private int index;

    private int spiritId;

    private List<SpiritData> dataList;

    private static SpiritPanel _instance;

    public static SpiritPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpiritPanel();
                _instance.FormMode = UIFormMode.Normal;
            }

            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        // arvgs[0] must box an int or the cast throws. Without it, index keeps its previous value.
        if (arvgs.Length > 0)
        {
            index = (int)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("MagicPackage", "YuanHun").asCom;

        UIUtility.Instance.SetUISize(this.contentPane);

        yh_list = contentPane.GetChild("yh_list").asList;
        money = (MoneyContent)contentPane.GetChild("money");
        gold = (GoldContent)contentPane.GetChild("gold");

        this.contentPane.GetChild("return").onClick.Set(OnReturnClick);

        yh_list.itemRenderer = ItemRender;

        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(UpdateData);
    }

    protected override void InitData()
    {
        base.InitData();

        money.setValue(MainUI.LoginMsg.lGameGold);
        gold.setValue(MainUI.LoginMsg.lGoldIngots);

        Refresh();
    }

    public void Refresh()
    {
        // The request is asynchronous, so the list shows the old dataList until GetSysConfig runs.
        // It asks for pi 1 and ps 100.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<List<SpiritData>>("InterfaceQpApi/Magic/MagicSoulList.aspx", GetSysConfig, new List<string>() { "pi", "ps" }, new List<object>() { 1, 100 });
    }

    private void GetSysConfig(HttpConvert http)
    {
        // Code 0 stores the new list, and setting numItems calls ItemRender once per record. Any
        // other code shows the server's message and keeps the old list.
        if (http.code == 0)
        {
            dataList = (List<SpiritData>)http.data;

            yh_list.numItems = dataList.Count;
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(http.msg);
        }
    }

    private void UpdateData(CMD_GP_UserAttrUpdate data)
    {
        money.setValue(data.GetGameGold());
        gold.setValue(data.GetGoldIngots());
    }

    private void ItemRender(int index, GObject item)
    {
        // Every list item must be a SpiritItem. this.index is the panel's value, while the
        // parameter index picks the row from dataList.
        SpiritItem task = (SpiritItem)item;

        task.SetData(this.index, spiritId, dataList[index]);
    }

    protected override void OnClose()
    {
        base.OnClose();
        UIManager.Instance.RemoveUIForm("SpiritPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SpiritPanel");
    }

    private void OnReturnClick()
    {
        close();
    }
}
