/*
 * Manages the bag popup as a single lazily created form. SetData records which of the four tabs to
 * open, and OnInit builds the tab list with titles from the string table. Each showing calls
 * RefreshBag and then clicks the chosen tab. RefreshBag resets MyBagContent and issues two
 * requests, one for equipment and one for props, whose replies feed the same content through
 * GetEquipment and CreateBag. The data classes at the end describe prop records and consignment
 * pages.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System;
public class Bag : BaseUIForm
{
    public MyBagContent bagContent;
    ConsignContent consign;
    MyConsignContent myconsign;
    public GButton closeBtn;
    public GList tabList;
    private Controller Page;
    static Bag instance;

    public static Bag Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Bag();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    /// <summary>
    /// Tab to open on show; it must be 0 to 3 because only four tabs are created.
    /// </summary>
    int index;
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length>0)
        {
            // The first argument must be a boxed int or the cast throws; with no arguments, tab 0
            // is used.
            index =(int)arvgs[0];
        }
        else
        {
            index = 0;
        }
    }
    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("BagPackage", "Bag").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent Content = contentPane.GetChild("Content").asCom;
        bagContent = (MyBagContent)Content.GetChild("mybag");
        Content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        tabList = Content.GetChild("table_list").asList;
        tabList.itemRenderer = Rednderer;
        // Four tabs, titled from string-table entries 265 to 268.
        tabList.numItems = 4;
        
      
    }
    protected override void FormOnShow()
    {
        base.FormOnShow();
        // Data requests go out before the tab click.
        RefreshBag();
        UIUtility.Instance.ClickButton(tabList.GetChildAt(index).asButton);
    }
    /// <summary>
    /// Here index is the row being rendered, not the field set by SetData.
    /// </summary>
    void Rednderer(int index, GObject obj)
    {
        TitleItem item = (TitleItem)obj;
        // Each tab calls SwitchShow with its own row number, which goes straight to
        // MyBagContent.clickTab.
        item.setItem(index, LoadTables.GetInstance().GetValue<Game_StringTable>(265 + index).msg, SwitchShow);
    }
    public void RefreshBag()
    {
        bagContent.Init();
        HttpHelper.Instance.requestGetEquipmentListAsync<List<EquipmentInfo>>("InterfaceQpApi/Equipment/EquipmentList.aspx", GetEquipment, MainUI.LoginMsg.dwUserID.ToString(), "1", "0", "1", "600");
        HttpHelper.Instance.requestUIDAsync<List<UserPropEntity>>("InterfaceQpApi/Knapsack/GetMyPropList.aspx", CreateBag, MainUI.LoginMsg.dwUserID.ToString());
    }
    void CreateBag(HttpConvert sender)
    {
        // The red point refresh runs on every reply, including failed ones.
        MainUI.Instance.RefreshRedPoint();
        List<UserPropEntity> itemList = null;
        // The reply code is not checked here; null data reaches bagContent as a null list.
        if (sender.data != null)
        {
            itemList = (List<UserPropEntity>)sender.data;
        }
        bagContent.SetData(itemList);
       
    }
    
    void GetEquipment(HttpConvert sender)
    {
        // Failed or empty equipment replies make no SetEquipment call.
        if (sender.code == 0 && sender.data != null)
        {
            List<EquipmentInfo> equipment = (List<EquipmentInfo>)sender.data;
            bagContent.SetEquipment(equipment);
        }
    }

    protected override void FormOnHide()
    {
        UIManager.Instance.RemoveUIForm("Bag");
    }
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms(GetType().Name);
    }
  
    void SwitchShow(int Index)
    {
        bagContent.clickTab(Index, true);

    }
}

/// <summary>
/// Prop record shape that CreateBag reads from the GetMyPropList reply.
/// </summary>
public class UserPropEntity
{
    public int PropID;
    public int Numbers;
    public string ExpireTime;
    public string ExpireTimeSeconds;
    public bool CanSend;
    public int? UseStatus;
    public int? ValidDays;
    public bool CanRecycle;
    public int RecyclePrice;
    public int UserPropID;
    public int ShareFlag;
    public int IsConsignment;
    public int TypeId;
    public bool IsUsing;

}
 /// <summary>
 /// Consignment page: paging info together with the listed items.
 /// </summary>
 public class ConsignData
 {
        public BagPage Page;
        public List<ConsignInfo> ShopList;
 }
public class ConsignInfo
 {
        public int RID;
        public int PropID;
        public int Numbers;
        public int ShopScore;
        public string Remark;
        public string ExpireTime;
 }
public class BagPage
{
    public int PageIndex;
    public int PageSize;
    public int PageCount;
    public int RowCount;
}
