/*
 * Shows the player's own consigned items in a virtual list with three sortable columns. Show
 * clears all sort arrows and requests the list. getSellList stores the reply in SkipList, orders
 * it by ExpireTime, sizes the list and selects the first row, whose click fills the detail panel
 * through SetIteminfo. Each column button cycles its arrow between up and down, sorts SkipList to
 * match, clears the other two arrows and resets numItems so the virtual rows redraw. Renderer and
 * SetIteminfo both index into SkipList, so its order is the order on screen.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
public class Auction_sellContent : GComponent
{
    GButton quality_btn;
    GButton price_btn;
    GButton seller_btn;
    GLoader quality_arrow;   
    GLoader price_arrow;    
    GLoader seller_arrow;
    GList saled_list;
    Auction_ItemInfo saled_info;
    /// <summary>
    /// Backing data for the list; a row's index is its position here, so any reorder must be
    /// followed by resetting numItems.
    /// </summary>
    List<SellPropData> SkipList=new List<SellPropData>();
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        saled_list=GetChild("saled_list").asList;
        quality_btn=GetChild("quality").asButton;
        price_btn= GetChild("Price").asButton;
        seller_btn = GetChild("Seller").asButton;

        quality_arrow = quality_btn.GetChild("Arrow").asLoader;
        price_arrow = price_btn.GetChild("Arrow").asLoader;
        seller_arrow = seller_btn.GetChild("Arrow").asLoader;
        saled_info= (Auction_ItemInfo)GetChild("saled_info");
        saled_list.itemRenderer = Renderer;
        // Virtual list: row objects are reused, so Renderer rebinds a row to whatever index it
        // currently shows.
        saled_list.SetVirtual();

        quality_btn.onClick.Set(OnQualityClick);
        price_btn.onClick.Set(OnPriceClick);
        seller_btn.onClick.Set(OnSellClick);
    }
    public void Show()
    {
        quality_arrow.url = string.Empty;
        price_arrow.url = string.Empty;
        seller_arrow.url = string.Empty;
        HttpHelper.Instance.requestGetSellAuctionItemList<AuctionShopList>("InterfaceQpApi/Knapsack/GetMyConsignList.aspx", getSellList, MainUI.LoginMsg.dwUserID.ToString(), "1", "200");
    }
    public void getSellList(HttpConvert sender)
    {
        if (sender.code == 0)
        {
            SkipList = ((AuctionShopList)sender.data).ShopList;
            if (SkipList != null && SkipList.Count!=0)
            {
                // ExpireTime is a string parsed to int on each compare, ascending; for example
                // "30", "5" becomes "5", "30".
                SkipList.Sort((a, b) => int.Parse(a.ExpireTime) - (int.Parse(b.ExpireTime)));
                saled_list.numItems = SkipList.Count;
                saled_info.visible = true;
                // Row 0 is handed to ClickButton; if that fires the row's onClick,
                // Auction_sellItem calls SetIteminfo(0) and the detail panel shows the first item.
                UIUtility.Instance.ClickButton(saled_list.GetChildAt(0).asButton);
            }
            else
            {
                // A null or empty list gives no rows and hides the detail panel.
                saled_list.numItems = 0;
                saled_info.visible = false;
            }
            // The list scrolls back to the top after every successful reply, whether it is filled
            // or empty.
            saled_list.scrollPane.percY = 0;
        }
    }
    void OnSellClick()
    {
        // With nothing to sort, the arrows are left as they are.
        if (SkipList==null ||SkipList.Count == 0)
        {
            
            return ;
        }
        // The arrow url also holds the sort state: empty means unsorted, Arrow_up ascending,
        // Arrow_down descending. Empty and down both move to up.
        if (seller_arrow.url==string.Empty)
        {
            seller_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => int.Parse(a.ExpireTime)  - int.Parse( b.ExpireTime));
        }
        else if(seller_arrow.url=="ui://BizPackage/Arrow_up")
        {
            seller_arrow.url = "ui://BizPackage/Arrow_down";
            SkipList.Sort((a, b) => int.Parse(b.ExpireTime) - int.Parse(a.ExpireTime));
        }
        else
        {
            seller_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => int.Parse(a.ExpireTime) - int.Parse(b.ExpireTime));
        }

        // Only one column shows an arrow at a time.
        price_arrow.url = string.Empty;
        quality_arrow.url = string.Empty;
        // Reassigning numItems makes the virtual list re-render every visible row from the new
        // order.
        saled_list.numItems = SkipList.Count;
    }
    void OnQualityClick()
    {
        if (SkipList == null || SkipList.Count == 0)
        {
            return;
        }
        // Same three-state cycle on Grade: the first click sorts ascending, the second descending
        // and the third ascending again.
        if (quality_arrow.url == string.Empty)
        {
            quality_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => a.Grade - b.Grade);
        }
        else if (quality_arrow.url == "ui://BizPackage/Arrow_up")
        {
            quality_arrow.url = "ui://BizPackage/Arrow_down";
            SkipList.Sort((a, b) => b.Grade - a.Grade);
        }
        else
        {
            quality_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => a.Grade - b.Grade);
        }

        price_arrow.url = string.Empty;
        seller_arrow.url = string.Empty;
        saled_list.numItems = SkipList.Count;
    }
    void OnPriceClick()
    {
        if (SkipList == null || SkipList.Count == 0)
        {
            return;
        }
        // Same cycle on ShopScore. For example, scores 300, 100 show as 100, 300 after the first
        // click and as 300, 100 after the second.
        if (price_arrow.url == string.Empty)
        {
            price_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => a.ShopScore - b.ShopScore);
           
        }
        else if (price_arrow.url == "ui://BizPackage/Arrow_up")
        {
            price_arrow.url = "ui://BizPackage/Arrow_down";
            SkipList.Sort((a, b) => b.ShopScore - a.ShopScore);
           
        }
        else
        {
            price_arrow.url = "ui://BizPackage/Arrow_up";
            SkipList.Sort((a, b) => a.ShopScore - b.ShopScore);          
        }
        quality_arrow.url = string.Empty;
        seller_arrow.url = string.Empty;
        saled_list.numItems = SkipList.Count;
    }
    void Renderer(int index, GObject obj)
    {
        Auction_sellItem item = (Auction_sellItem)obj;
       // SetIteminfo is passed on every bind, but Auction_sellItem keeps only the first callback
       // it receives.
       item.SetData(index,SkipList[index],SetIteminfo);
    }
  
    void SetIteminfo(int index)
    {
        // index comes from the row's latest SetData, so it refers to the current SkipList order.
        saled_info.SetSellData(SkipList[index]);
    }
}
