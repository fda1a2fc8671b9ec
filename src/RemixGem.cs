/*
 * Runs a panel that merges three gems chosen from a server-paged list into one. Clicking a type
 * tab sets gemType and fetches a page into the virtual gemList. Clicking a list row places the gem
 * in the first empty one of three slots, which are kept in selectedGems and shown by the matching
 * items widget. Once all three slots hold gems of one grade, a preview request loads the cost and
 * success rate. The compound button checks funds, posts the merge, then clears the slots, shows
 * the result with its animations and reloads the list; Show resets all of this state each time the
 * panel opens.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemixGem : GComponent
{
    /// <summary>
    /// Slot widgets in order, so items[i] always displays selectedGems[i].
    /// </summary>
    List<RemixGemItem> items = new List<RemixGemItem>();
    private GList gemTypeList;
    public GList gemList;
    private GButton compoundButton;
    private GList costList;
    private GTextField resultName;
    private GLoader resultBox;
    private GLoader resultIcon;
    private GList attributeList;
    private GObject compoundResult;
    private GList pageList;
    private GTextField successRateText;
    private GObject successRateNone;
    private GObject successRateGroup;
    private List<GemData> gemDataList;
    /// <summary>
    /// Keys 0, 1 and 2 are added once in ConstructFromXML and are never removed; a null value marks
    /// an empty slot, and every indexer here depends on those keys existing.
    /// </summary>
    private Dictionary<int, GemData> selectedGems;
    /// <summary>
    /// True only while all three slots are filled; the grayed button is only visual, so
    /// OnCompoundClick checks this flag itself.
    /// </summary>
    private bool canCompound;
    private List<Gift> costGifts;
    /// <summary>
    /// Grade of the inputs, saved before the merge request so its callback can tell whether the
    /// result went up a grade.
    /// </summary>
    private int originalGrade;
    /// <summary>
    /// Parallel to attributeValues: both come from splitting comma-separated strings, and
    /// RenderAttributeItem reads the same index from each.
    /// </summary>
    private string[] attributeNames;
    private string[] attributeValues;
    /// <summary>
    /// Index of the clicked type tab, 0 to 4; RequestGemList maps it to the request's type value.
    /// </summary>
    private int gemType;

    public override void ConstructFromXML(XML xml)
    {
        // The base call must run first, because it builds the children that GetChild looks up
        // below.
        base.ConstructFromXML(xml);

        gemTypeList = GetChild("select").asList;
        gemList = GetChild("material_list").asList;
        items.Add((RemixGemItem)GetChild("jewel01"));
        items.Add((RemixGemItem)GetChild("jewel02"));
        items.Add((RemixGemItem)GetChild("jewel03"));

        compoundButton = GetChild("bt_compound").asButton;
        costList = GetChild("money").asList;
        resultName = GetChild("name").asTextField;
        resultBox = GetChild("box").asLoader;
        resultIcon = GetChild("icon").asLoader;
        attributeList = GetChild("shuxin").asList;
        compoundResult = GetChild("Compounds");
        pageList = GetChild("page_select").asList;
        successRateText = GetChild("pinjie").asTextField;

        successRateNone = GetChild("pinjie_no");
        successRateGroup = GetChild("pj");

        gemTypeList.itemRenderer = RenderGemTypeItem;
        // Five tabs, matching cases 0 to 4 of the switch in RenderGemTypeItem.
        gemTypeList.numItems = 5;
        // In virtual mode only visible rows are rendered, so RefreshVirtualList is what re-runs
        // RenderGemItem to update the selection marks after a slot changes.
        gemList.SetVirtual();
        gemList.itemRenderer = RenderGemItem;
        compoundButton.onClick.Set(OnCompoundClick);
        costList.itemRenderer = RenderCostItem;
        attributeList.itemRenderer = RenderAttributeItem;
        pageList.itemRenderer = RenderPageItem;
        selectedGems = new Dictionary<int, GemData>();
        selectedGems.Add(0, null);
        selectedGems.Add(1, null);
        selectedGems.Add(2, null);
        GetChild("help").onClick.Set(delegate ()
        {
            UIManager.Instance.ShowUIForms("RemixHelp");
        });
    }

    public void Show()
    {
        // RequestGemList fills the page buttons again only when the server reports more than one
        // page.
        pageList.numItems = 0;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetNull();
        }
        for (int i = 0; i < 3; i++)
        {
            selectedGems[i] = null;
        }

        compoundButton.grayed = true;
        canCompound = false;
        compoundResult.visible = false;
        costList.numItems = 0;
        successRateNone.visible = false;
        successRateGroup.visible = false;
        // Hands the first tab to ClickButton; the click handler added in RenderGemTypeItem sets
        // gemType and requests the list.
        UIUtility.Instance.ClickButton(gemTypeList.GetChildAt(0).asButton);
    }

    public void SetGemRemixItem(GemData gemData)
    {
        compoundResult.visible = false;

        // Only the first empty slot is considered, because of the break below; when all three are
        // full the loop finds none and the call does nothing.
        for (int i = 0; i < 3; i++)
        {
            if (selectedGems[i] == null)
            {
                // Grade of the first filled slot, or 0 when all are empty. Example: slots [grade
                // 3, empty, empty] accept a grade 3 gem into slot 1, while a grade 2 gem only
                // shows message 411.
                int grade = 0;

                for (int j = 0; j < 3; j++)
                {
                    if (selectedGems[j] != null)
                    {
                        grade = selectedGems[j].SpiritGrade;
                        break;
                    }
                }

                if (grade == 0 || gemData.SpiritGrade == grade)
                {
                    // The same gem, matched by EUserNoteId, cannot take two slots; a repeat shows
                    // message 430 and leaves every slot unchanged.
                    for (int jj = 0; jj < selectedGems.Count; jj++)
                    {
                        if (selectedGems[jj] != null)
                        {
                            if (selectedGems[jj].EUserNoteId == gemData.EUserNoteId)
                            {
                                TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(430).msg);
                                return;
                            }
                        }
                    }

                    selectedGems[i] = gemData;
                    // Re-renders the visible rows so the chosen gem's row shows as selected.
                    gemList.RefreshVirtualList();
                    // The callback receives the slot index and undoes just that slot, with the
                    // same resets that removeGem performs.
                    items[i].SetData(i, gemData, delegate (int slot)
                    {
                        selectedGems[slot] = null;
                        items[slot].SetNull();
                        compoundButton.grayed = true;
                        canCompound = false;
                        costList.numItems = 0;
                        successRateNone.visible = false;
                        successRateGroup.visible = false;

                        gemList.RefreshVirtualList();
                    });
                    canCompound = false;

                    // Any empty slot ends the call here, so the preview request below is sent only
                    // once all three slots are filled.
                    for (int j = 0; j < 3; j++)
                    {
                        if (selectedGems[j] == null)
                        {
                            return;
                        }
                    }

                    canCompound = true;
                    compoundButton.grayed = false;


                    // Preview request; spirits is the three SpiritIds joined in slot order, so ids
                    // 12, 40 and 7 are sent as "12,40,7".
                    Singleton<HttpHelper>.Instance.CommonRequest<RemixSuccess>("InterfaceQpApi/Equipment/EquipmentSpiritReward.aspx", delegate (HttpConvert convert)
                    {
                        if (convert.code == 0)
                        {
                            RemixSuccess result = (RemixSuccess)convert.data;
                            costGifts = result.UserPropList;
                            costList.numItems = costGifts.Count;
                            // An empty SuccessRate shows the "none" object in place of the rate
                            // group, so exactly one of the two is visible.
                            successRateNone.visible = result.SuccessRate == string.Empty;
                            successRateGroup.visible = result.SuccessRate != string.Empty;
                            successRateText.text = result.SuccessRate;
                        }
                        else
                        {
                            TipsBox.Instance.ShowTipsBox(convert.msg);
                        }
                    }, new List<string>() { "spirits" }, new List<object>() { string.Format("{0},{1},{2}", selectedGems[0].SpiritId, selectedGems[1].SpiritId, selectedGems[2].SpiritId) });
                }
                else
                {
                    TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(411).msg);
                }
                break;
            }
        }
    }

    void RenderCostItem(int index, GObject gObject)
    {
        // One row per cost entry: the icon comes from the PropTable row for GiftID, and the count
        // is GiftNOD.
        gObject.asCom.GetChild("use_icon").asLoader.url = string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(costGifts[index].GiftID).Pic);
        gObject.asCom.GetChild("use_num").asTextField.text = costGifts[index].GiftNOD.ToString();
    }

    void OnCompoundClick()
    {

        // Clicks are ignored until all three slots are filled.
        if (canCompound)
        {
            if (costGifts != null)
            {
                // Only IDs 1 and 9 are checked here, against lGameGold and lGoldIngots; the first
                // shortfall opens the get-way panel for that item and stops the merge.
                for (int i = 0; i < costGifts.Count; i++)
                {
                    //检查玩家携带

                    if (costGifts[i].GiftID == 1)
                    {
                        if (MainUI.LoginMsg.lGameGold < costGifts[i].GiftNOD)
                        {
                            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(1).GetChannel, 1, 234);
                            return;
                        }
                    }
                    else if (costGifts[i].GiftID == 9)
                    {
                        if (MainUI.LoginMsg.lGoldIngots < costGifts[i].GiftNOD)
                        {
                            UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(9).GetChannel, 9, 235);
                            return;
                        }
                    }
                }
            }

            // Slot 0 is enough here, because SetGemRemixItem lets only gems of one grade share the
            // slots.
            originalGrade = selectedGems[0].SpiritGrade;

            // The id and spirits arguments are built as the request is sent, from slots that the
            // success callback clears afterwards.
            Singleton<HttpHelper>.Instance.CommonRequest<GemData>("InterfaceQpApi/Equipment/EquipmentSpiritCompose.aspx", delegate (HttpConvert convert)
            {
                if (convert.code == 0)
                {
                    GemData gemData = (GemData)convert.data;
                    compoundResult.visible = true;

                    // On success the slots are cleared whether or not the response carries a gem.
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].SetNull();
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        selectedGems[i] = null;
                    }
                    compoundButton.grayed = true;
                    canCompound = false;

                    costList.numItems = 0;
                    successRateNone.visible = false;
                    successRateGroup.visible = false;

                    if (gemData != null)
                    {
                        EquipmentSoulListTable equipmentSoulListTable = LoadTables.GetInstance().GetValue<EquipmentSoulListTable>(gemData.SpiritId);
                        resultIcon.url = string.Format("ui://HuluUi/{0}", equipmentSoulListTable.IconID);
                        resultName.text = gemData.SpiritName;
                        // A grade of 0 uses frame 1, and any other grade uses its own number; for
                        // example, grade 3 gives pz_box3.
                        resultBox.url = string.Format("ui://BagPackage/pz_box{0}", gemData.SpiritGrade == 0 ? 1 : gemData.SpiritGrade);
                        // The number of rows comes from the names; each value goes through
                        // int.Parse, which throws if a value is missing or is not a number.
                        attributeNames = gemData.AttributeName.Split(',');
                        attributeValues = gemData.AttributeNumber.Split(',');
                        attributeList.numItems = attributeNames.Length;

                        //刻印熔炼成功动画 
                        EquipmentPanel.Instance.remixSucess.visible = true;
                        EquipmentPanel.Instance.blackBg.visible = true;
                        EquipmentPanel.Instance.remixSucess.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", equipmentSoulListTable.IconID);
                        EquipmentPanel.Instance.remixSucess.GetChild("name").asTextField.text = gemData.SpiritName;
                        EquipmentPanel.Instance.remixSucess.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", gemData.SpiritGrade == 0 ? 1 : gemData.SpiritGrade);

                        // The dark background is hidden by whichever of the two animations ends
                        // last: each callback checks whether the other panel is still visible.
                        // Example of an upgrade: t1 ends first and sees upgradeSuccess still
                        // visible, so the background stays until t0 ends and finds remixSucess
                        // already hidden.
                        EquipmentPanel.Instance.remixSucess.GetTransition("t1").Play(delegate ()
                        {
                            EquipmentPanel.Instance.remixSucess.visible = false;

                            //判断是否升品
                            if (gemData.SpiritGrade > originalGrade)
                            {
                                if (!EquipmentPanel.Instance.upgradeSuccess.visible)
                                {
                                    EquipmentPanel.Instance.blackBg.visible = false;
                                }
                            }
                            else
                            {
                                EquipmentPanel.Instance.blackBg.visible = false;
                            }
                        });


                        //升品动画
                        if (gemData.SpiritGrade > originalGrade)
                        {
                            EquipmentPanel.Instance.upgradeSuccess.visible = true;
                            EquipmentPanel.Instance.upgradeSuccess.GetTransition("t0").Play(delegate ()
                            {
                                EquipmentPanel.Instance.upgradeSuccess.visible = false;

                                if (!EquipmentPanel.Instance.remixSucess.visible)
                                {
                                    EquipmentPanel.Instance.blackBg.visible = false;
                                }
                            });
                        }
                    }

                    // The merge changed the owned gems, so page 1 of the current type is fetched
                    // again.
                    RequestGemList();
                }
                else
                {
                    TipsBox.Instance.ShowTipsBox(convert.msg);
                }
            }, new List<string>() { "id", "spirits" }, new List<object>() { string.Format("{0},{1},{2}", selectedGems[0].EUserNoteId, selectedGems[1].EUserNoteId, selectedGems[2].EUserNoteId), string.Format("{0},{1},{2}", selectedGems[0].SpiritId, selectedGems[1].SpiritId, selectedGems[2].SpiritId) });
        }
    }

    void RenderAttributeItem(int index, GObject gObject)
    {
        // Each row reads "name+value", with both parts formatted by UIUtility from the attribute's
        // key.
        gObject.asCom.GetChild("num").asTextField.text = UIUtility.Instance.GetPropertyName(attributeNames[index]) + "+" + UIUtility.Instance.GetPropertyValue(attributeNames[index], int.Parse(attributeValues[index]));
    }

    void RenderGemTypeItem(int index, GObject gObject)
    {
        GLoader icon = gObject.asCom.GetChild("icon").asLoader;
        switch (index)
        {
            case 0:
                icon.url = "ui://equipmentPackage/zhulin_spot_all";
                break;
                case 1:
                icon.url = "ui://equipmentPackage/zhulin_spot1_red"; // 赤
                break;
            case 2:
                icon.url = "ui://equipmentPackage/zhulin_spot2_blue"; // 蓝
                break;
            case 3:
                icon.url = "ui://equipmentPackage/zhulin_spot3_yellow";//黄
                break;
            case 4:
                icon.url = "ui://equipmentPackage/zhulin_spot4_green";//青
                break;
            default:
                break;
        }

        // The handler captures this row's index as the tab's type.
        gObject.onClick.Add(delegate ()
        {
            gemType = index;
            RequestGemList();
        });
    }

    void RequestGemList(int pageIndex = 1)
    {
        // Sends page pi with page size 96; tab 4 is sent as type 6, and other tabs send their own
        // index.
        Singleton<HttpHelper>.Instance.CommonRequestAsync<GemDataList>("InterfaceQpApi/Equipment/EquipmentSpiritList.aspx", delegate (HttpConvert convert)
        {
            if (convert.code == 0)
            {
                GemDataList result = (GemDataList)convert.data;

                gemDataList = result.DataList;

                // With a single page, the page buttons are left as they are.
                if (result.PageCount > 1)
                {
                    pageList.numItems = result.PageCount;

                    if (result.PageIndex == 1)
                    {
                        // On the first page, its button is marked selected through FireClick.
                        pageList.GetChildAt(0).asButton.changeStateOnClick = true;
                        pageList.GetChildAt(0).asButton.FireClick(false);
                    }
                }
                // The row count stays at the page size; RenderGemItem blanks the rows past
                // DataList.Count, so a 10-gem page shows 10 gems and 86 empty cells.
                gemList.numItems = 96;
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(convert.msg);
            }
        }, new List<string>() { "type", "spiritgroove", "showtype", "pi", "ps" }, new List<object>() { gemType == 4 ? 6 : gemType, 1, 0, pageIndex, 96 });
    }

    void RenderPageItem(int index, GObject gObject)
    {
        gObject.asCom.GetChild("n14").asTextField.text = (index + 1).ToString();
        // Set replaces the handler, so a re-rendered button still requests only its own 1-based
        // page.
        gObject.onClick.Set(delegate ()
        {
            RequestGemList(index + 1);
        });
    }

    void RenderGemItem(int index, GObject gObject)
    {
        EquipmentGemSetItem equipmentGemSetItem = (EquipmentGemSetItem)gObject;

        if (index < gemDataList.Count)
        {
            // Clicking a row adds the gem when selectCtrl is 0 and removes it when selectCtrl is
            // 1.
            equipmentGemSetItem.SetData(index, gemDataList[index], delegate (int i)
            {
                if (equipmentGemSetItem.selectCtrl.selectedIndex == 0)
                {
                    SetGemRemixItem(gemDataList[i]);
                }
                else
                {
                    removeGem(gemDataList[i]);
                }
            }, delegate (int i)
            {
                UIManager.Instance.ShowUIForms("EquipmentGemTips", 2, gemDataList[i].EUserNoteId);
            });
            // Virtual rows are reused, so the mark is reset and then set to 1 only if a slot holds
            // the same EUserNoteId.
            equipmentGemSetItem.selectCtrl.selectedIndex = 0;
            for (int i = 0; i < 3; i++)
            {
                if (selectedGems[i] != null && selectedGems[i].EUserNoteId == gemDataList[index].EUserNoteId)
                {
                    equipmentGemSetItem.selectCtrl.selectedIndex = 1;
                    break;
                }
            }
        }
        else
        {
            equipmentGemSetItem.SetNull();
        }
    }

    public void removeGem(GemData gemData)
    {
        // Clears each slot whose gem has this EUserNoteId; SetGemRemixItem turns away duplicates,
        // so at most one slot can match.
        for (int ii = 0; ii < selectedGems.Count; ii++)
        {
            if (selectedGems[ii] != null && selectedGems[ii].EUserNoteId == gemData.EUserNoteId)
            {
                selectedGems[ii] = null;
                items[ii].SetNull();
                compoundButton.grayed = true;
                canCompound = false;
                costList.numItems = 0;
                successRateNone.visible = false;
                successRateGroup.visible = false;

                gemList.RefreshVirtualList();
            }
        }
    }
}
