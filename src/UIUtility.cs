using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Helpers the screens share: sizing a form's pane, clicking a button from code, effects.
/// </summary>
public partial class UIUtility
{
    private static UIUtility instance;

    public static UIUtility Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIUtility();
            }
            return instance;
        }
    }

    /// <summary>
    /// The order of the payment under way and what it buys, kept for the channel's answer.
    /// </summary>
    public string payListId;
    public PayType payType;
    /// <summary>
    /// What the payment under way gives, shown when it is paid.
    /// </summary>
    public List<Gift> gifts;

    /// <summary>
    /// 支付结果：成功时通知按支付类型刷新并展示奖励，未支付时提示
    /// </summary>
    public void PayCallBack(bool success)
    {
        Debug.Log("PayCallBack payListId: " + payListId + " payType: " + payType + " success: " + success);
        if (!success)
        {
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(1005).msg);
            return;
        }
        Singleton<GameEventManager>.Instance.Invoke(new PayTypeChange { type = payType });
        if (gifts != null && gifts.Count > 0)
        {
            UIManager.Instance.ShowUIForms("ReceiveRewardPanel", gifts);
        }
    }

    /// <summary>
    /// Name colours by quality, 0 (none) to 5.
    /// </summary>
    private static readonly string[] qualityColors = { "#FFFFFF", "#4AD468", "#3FA9F5", "#C84FF0", "#FF9A1F", "#FF3B3B" };

    /// <summary>
    /// The text in the colour of its quality.
    /// </summary>
    public string SetEquipNameColor(int quality, string text)
    {
        return string.Format("[color={0}]{1}[/color]", qualityColors[System.Math.Max(0, System.Math.Min(quality, qualityColors.Length - 1))], text);
    }

    /// <summary>
    /// Attribute keys to the names shown; the rates among them are kept in hundredths of a percent.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, string> propertyNames = new System.Collections.Generic.Dictionary<string, string>
    {
        { "Attack", "攻击" }, { "Hp", "生命" }, { "Defense", "防御" },
        { "Crit", "暴击" }, { "Blow", "重击" }, { "Deadly", "会心" }, { "Knowing", "致命" },
    };
    private static readonly string[] rateProperties = { "Crit", "Blow", "Deadly", "Knowing" };

    public string GetPropertyName(string key)
    {
        string name;
        return propertyNames.TryGetValue(key, out name) ? name : key;
    }

    /// <summary>
    /// The value as shown: a rate as a percent (250 is 2.5%), any other as it is.
    /// </summary>
    public string GetPropertyValue(string key, int value)
    {
        return System.Array.IndexOf(rateProperties, key) >= 0 ? System.Math.Round(value / 100f, 2) + "%" : value.ToString();
    }

    /// <summary>
    /// A time from the server (Unix seconds) as local time.
    /// </summary>
    public static System.DateTime ConvertLongToDateTime(long time)
    {
        return System.DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
    }

    public static bool ContainsItem(string[] items, string item)
    {
        return System.Array.IndexOf(items, item) >= 0;
    }

    /// <summary>
    /// A socket's frame by its colour type (1 red, 2 blue, 3 yellow, 6 green), and its dot when a
    /// gem is set in it (gem "0" is none).
    /// </summary>
    public void SetUrl(GLoader box, GLoader spot, string type, string gem)
    {
        string[] types = { "1", "2", "3", "6" };
        string[] frames = { "zhulin_run1_red", "zhulin_run2_blue", "zhulin_run3_yellow", "zhulin_run6_green" };
        string[] dots = { "zhulin_spot1_red", "zhulin_spot2_blue", "zhulin_spot3_yellow", "zhulin_spot4_green" };
        int i = System.Array.IndexOf(types, type);
        box.url = i < 0 ? string.Empty : "ui://equipmentPackage/" + frames[i];
        spot.url = i < 0 || gem == "0" ? string.Empty : "ui://equipmentPackage/" + dots[i];
    }

    /// <summary>
    /// Opens the ways to get item id: one per module of channel, with string tipId as the tip and
    /// name put into it.
    /// </summary>
    public void OpenGetWayPanel(List<int> channel, int id, int tipId, string name = "")
    {
        List<GetWay> ways = new List<GetWay>();
        if (channel != null)
        {
            foreach (int module in channel)
            {
                ways.Add(new GetWay { Module = module, param = id });
            }
        }
        UIManager.Instance.ShowUIForms("GetWayPanel", ways, tipId, name);
    }

    private static readonly string[] chineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary>
    /// 0 to 99 in Chinese numerals: 3 is 三, 10 十, 13 十三, 20 二十, 25 二十五.
    /// </summary>
    public string getChinaeseNum(int num)
    {
        if (num < 10)
        {
            return chineseDigits[num];
        }
        return (num / 10 == 1 ? string.Empty : chineseDigits[num / 10]) + "十" + (num % 10 == 0 ? string.Empty : chineseDigits[num % 10]);
    }

    /// <summary>
    /// A count as shown: below 10000 as it is, then in 万 and 亿 with up to two decimals.
    /// </summary>
    public string numToString(long num)
    {
        if (num < 10000)
        {
            return num.ToString();
        }
        if (num < 100000000)
        {
            return System.Math.Round(num / 10000d, 2) + "万";
        }
        return System.Math.Round(num / 100000000d, 2) + "亿";
    }

    /// <summary>
    /// The text in the colour of the quality; bold for names.
    /// </summary>
    public string GetQualityCannonName(int quality, string text, bool bold)
    {
        return bold ? "[b]" + SetEquipNameColor(quality, text) + "[/b]" : SetEquipNameColor(quality, text);
    }

    private Dictionary<int, Dictionary<int, CannonConfigTable>> cannonConfigDic;

    /// <summary>
    /// The cannons' level rows, by cannon id and then level.
    /// </summary>
    public Dictionary<int, Dictionary<int, CannonConfigTable>> CannonConfigDic
    {
        get
        {
            if (cannonConfigDic == null)
            {
                cannonConfigDic = new Dictionary<int, Dictionary<int, CannonConfigTable>>();
                foreach (CannonConfigTable row in LoadTables.GetInstance().GetDict<CannonConfigTable>().Values)
                {
                    if (!cannonConfigDic.ContainsKey(row.cannonID))
                    {
                        cannonConfigDic.Add(row.cannonID, new Dictionary<int, CannonConfigTable>());
                    }
                    cannonConfigDic[row.cannonID][row.level] = row;
                }
            }
            return cannonConfigDic;
        }
    }

    /// <summary>
    /// Makes a form's pane fill the screen.
    /// </summary>
    public void SetUISize(GComponent pane)
    {
        pane.SetSize(GRoot.inst.width, GRoot.inst.height);
    }

    /// <summary>
    /// Clicks a button as the player would, so its handlers and selection run.
    /// </summary>
    public void ClickButton(GButton button)
    {
        button.FireClick(false);
    }

    /// <summary>
    /// Not enough stamina: offers to buy some.
    /// </summary>
    public void AddStrength()
    {
        UIManager.Instance.ShowUIForms("ShopBuyStrength");
    }

    private Dictionary<int, List<CannonMaterialTable>> cannonMaterialsDic;

    /// <summary>
    /// The cannons' looks (CannonMaterialTable), by cannon id and then quality 0 to 4.
    /// </summary>
    public Dictionary<int, List<CannonMaterialTable>> CannonMaterialsDic
    {
        get
        {
            if (cannonMaterialsDic == null)
            {
                cannonMaterialsDic = new Dictionary<int, List<CannonMaterialTable>>();
                foreach (CannonMaterialTable row in LoadTables.GetInstance().GetDict<CannonMaterialTable>().Values)
                {
                    if (!cannonMaterialsDic.ContainsKey(row.cannonID))
                    {
                        cannonMaterialsDic.Add(row.cannonID, new List<CannonMaterialTable>());
                    }
                    cannonMaterialsDic[row.cannonID].Add(row);
                }
                foreach (List<CannonMaterialTable> looks in cannonMaterialsDic.Values)
                {
                    looks.Sort((a, b) => a.quality - b.quality);
                }
            }
            return cannonMaterialsDic;
        }
    }

    /// <summary>
    /// The activities, opened for the player once the guide has reached them (on login).
    /// </summary>
    public void OpenActivityGuidePanel()
    {
        UIManager.Instance.ShowUIForms("ActivityPanel");
    }

    /// <summary>
    /// The unlock row of id (TriggerUnlockTable).
    /// </summary>
    public TriggerUnlockTable GetTriggerUnlockTable(int id)
    {
        return LoadTables.GetInstance().GetValue<TriggerUnlockTable>(id);
    }

    /// <summary>
    /// Every unlock row (TriggerUnlockTable).
    /// </summary>
    public List<TriggerUnlockTable> triggerUnlockTable
    {
        get
        {
            List<TriggerUnlockTable> rows = new List<TriggerUnlockTable>();
            foreach (object row in LoadTables.GetInstance().GetDict<TriggerUnlockTable>().Values)
            {
                rows.Add((TriggerUnlockTable)row);
            }
            return rows;
        }
    }

    /// <summary>
    /// The screen of each module (ModularTypeTable.ModularId).
    /// </summary>
    private static readonly Dictionary<int, string> moduleForms = new Dictionary<int, string>
    {
        { 1, "Shop" }, { 2, "Bag" }, { 3, "HLTrain" }, { 4, "EquipmentPanel" }, { 5, "MatchPanel" },
        { 6, "PvpEntranceSelect" }, { 7, "ClassicMode" }, { 8, "MonsterMode" }, { 9, "VIPPanel" },
    };

    /// <summary>
    /// Goes to the module of channelId (a ModularTypeTable row): its screen opens with the row's
    /// sub id and param.
    /// </summary>
    public void Go(int channelId, int param = 0)
    {
        ModularTypeTable row = LoadTables.GetInstance().GetValue<ModularTypeTable>(channelId);
        string form;
        if (!moduleForms.TryGetValue(row.ModularId, out form))
        {
            Debug.Log("UIUtility: no module for channel " + channelId);
            return;
        }
        if (form == "HLTrain")
        {
            // HLTrain reads the start index (null keeps it), the tab and the battery to unlock.
            UIManager.Instance.ShowUIForms(form, null, (HLTrainModule)row.ModularSon, param);
            return;
        }
        UIManager.Instance.ShowUIForms(form, row.ModularSon, param);
    }

    public void Go(MainHallBtnName name, int param)
    {
        Go((int)name, param);
    }

    /// <summary>
    /// Puts the effect prefab at path into holder, at pos with scale and rotation, and gives its
    /// instance.
    /// </summary>
    public GameObject PlayEffect(string path, GGraph holder, Vector3 pos, Vector3 scale, Vector3 rot = default(Vector3), bool loop = true, bool inFront = true)
    {
        GameObject effect = (GameObject)Object.Instantiate(Resources.Load(path));
        effect.transform.localPosition = pos;
        effect.transform.localScale = scale;
        effect.transform.localEulerAngles = rot;
        holder.SetNativeObject(new GoWrapper(effect));
        return effect;
    }

    /// <summary>
    /// Puts a 2D effect prefab into holder, as PlayEffect does.
    /// </summary>
    public GameObject PlayRes2DEffect(string path, GGraph holder, Vector3 pos, Vector3 scale, Vector3 rot, bool loop, bool inFront, bool flip)
    {
        return PlayEffect(path, holder, pos, scale, rot, loop, inFront);
    }

    /// <summary>
    /// Shows the 3D model prefab PrefabsRes3D/name in holder, as PlayEffect does, and gives its instance.
    /// </summary>
    public GameObject ShowModel(string name, GGraph holder, Vector3 pos, Vector3 scale, Vector3 rot)
    {
        return PlayEffect("PrefabsRes3D/" + name, holder, pos, scale, rot, true, true);
    }

    /// <summary>
    /// 头像：0 是默认头像，其余为对应编号的头像。
    /// </summary>
    public void GetFaceIcon(int faceId, GLoader loader)
    {
        loader.url = faceId == 0 ? "ui://HuluUi/head_icon" : "ui://HuluUi/head_icon" + faceId;
    }

    /// <summary>
    /// 两位数字，如 1 为 "01"（表情图片的编号）。
    /// </summary>
    public string getNumString(int num)
    {
        return num.ToString("00");
    }

    private static readonly string[] channelNames = { "系统", "世界", "渔场", "公会", "好友" };

    /// <summary>
    /// 聊天消息的频道标签：底图和频道名。
    /// </summary>
    public void setChannel(ChatGroupID channel, GLoader bg, GTextField text)
    {
        bg.url = "ui://MainuiPackage/chat_class" + (int)channel;
        text.text = channelNames[(int)channel];
    }

    /// <summary>
    /// 把聊天内容中的表情 #1 到 #25 换成表情图片。
    /// </summary>
    public string addEmoij(string content)
    {
        return System.Text.RegularExpressions.Regex.Replace(content, "#(2[0-5]|1[0-9]|[1-9])",
            m => string.Format("[img]ui://MainuiPackage/expression{0}[/img]", getNumString(int.Parse(m.Groups[1].Value))));
    }

    private string[] shieldedWords;

    /// <summary>
    /// 屏蔽词（Resources/ShieldedWords.txt，每行一个）换成同样个数的 *。
    /// </summary>
    public string ConvertShieldedWord(string text)
    {
        if (shieldedWords == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("ShieldedWords");
            shieldedWords = asset == null ? new string[0] : asset.text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        foreach (string word in shieldedWords)
        {
            text = text.Replace(word, new string('*', word.Length));
        }
        return text;
    }

    /// <summary>
    /// BOSS宝箱特效：按品质取宝箱上的特效（如 boss_box + 品质 3 为 boss_box3），挂在掉落特效下
    /// </summary>
    public GameObject AddBossBoxEffect(GameObject effectGo, string boxEffectName, int quality)
    {
        GameObject box = (GameObject)Object.Instantiate(Resources.Load("Prefabs_Effect/" + boxEffectName + quality));
        box.transform.SetParent(effectGo.transform, false);
        return box;
    }
}
