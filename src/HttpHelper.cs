using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's HTTP API. Every request goes through Send: the named values are posted as a form
/// to AndroidBuildConfig's URL plus the request's path, and the answer envelope
/// {code, msg, data} comes back as an HttpConvert whose data is read as T (or as an HttpMsg with
/// the data as sent). Plain requests answer before they return; the Async ones answer on the main
/// thread through Loom.
/// </summary>
public class HttpHelper
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public static HttpHelper Instance
    {
        get { return Singleton<HttpHelper>.Instance; }
    }

    private void Send<T>(string url, Action<HttpConvert> callback, Action<HttpMsg> msgCallback, List<string> names, List<object> values, bool async)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        for (int i = 0; names != null && i < names.Count; i++)
        {
            form[names[i]] = Convert.ToString(values[i]);
        }
        string address = AndroidBuildConfig.Current.GetUrl() + url;
        if (!async)
        {
            Answer<T>(Post(address, form), callback, msgCallback);
            return;
        }
        Task.Run(() =>
        {
            JObject answer = Post(address, form);
            Loom.QueueOnMainThread(() => Answer<T>(answer, callback, msgCallback));
        });
    }

    private static JObject Post(string address, Dictionary<string, string> form)
    {
        try
        {
            HttpResponseMessage response = client.PostAsync(address, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
            return JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }
        catch (Exception e)
        {
            Debug.LogError("HttpHelper " + address + ": " + e.Message);
            return new JObject { { "code", -1 }, { "msg", e.Message } };
        }
    }

    private static void Answer<T>(JObject answer, Action<HttpConvert> callback, Action<HttpMsg> msgCallback)
    {
        int code = answer.Value<int?>("code") ?? -1;
        string msg = answer.Value<string>("msg");
        JToken data = answer["data"];
        if (msgCallback != null)
        {
            msgCallback(new HttpMsg { code = code, msg = msg, data = data == null ? null : (data.Type == JTokenType.String ? data.Value<string>() : data.ToString()) });
        }
        if (callback != null)
        {
            object value = null;
            if (data != null && data.Type != JTokenType.Null)
            {
                value = typeof(T) == typeof(string) && data.Type != JTokenType.String ? data.ToString() : data.ToObject<T>();
            }
            callback(new HttpConvert { code = code, msg = msg, data = value });
        }
    }

    /// <summary>
    /// Posts uid, cannon id, rank type, page index and page size (values in that order).
    /// </summary>
    public void requestGetRankBattery<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "cannonid", "type", "pi", "ps" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and day (values in that order).
    /// </summary>
    public void requestSevenDaySign<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "day" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, the task's id and its type (task or achievement).
    /// </summary>
    public void requestReceiveTaskReward<T>(string url, Action<HttpConvert> _requestCallFunction, string uid, string taskId, string type)
    {
        Send<T>(url, _requestCallFunction, null, new List<string> { "uid", "taskid", "type" }, new List<object> { uid, taskId, type }, false);
    }

    /// <summary>
    /// Posts uid and type (1 one draw, 2 ten draws).
    /// </summary>
    public void requestLuckyLottery<T>(string url, Action<HttpConvert> callback, string uid, string type)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type" }, new List<object> { uid, type }, false);
    }

    /// <summary>
    /// Posts uid and the prop's id (values in that order).
    /// </summary>
    public void requestGetItemNum<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "propid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and the match type (1 quick, 2 daily).
    /// </summary>
    public void requestGetMatchInfo<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// names[i] is sent with values[i]; userId, when given, is sent as uid (whose data to read).
    /// afterCallback runs after callback.
    /// </summary>
    public void CommonRequest<T>(string url, Action<HttpConvert> callback, List<string> names = null, List<object> values = null, Action<HttpConvert> afterCallback = null, uint userId = 0)
    {
        Common<T>(url, callback, names, values, afterCallback, userId, false);
    }

    public void CommonRequestAsync<T>(string url, Action<HttpConvert> callback, List<string> names = null, List<object> values = null, Action<HttpConvert> afterCallback = null, uint userId = 0)
    {
        Common<T>(url, callback, names, values, afterCallback, userId, true);
    }

    /// <summary>
    /// Posts uid.
    /// </summary>
    public void requestUID<T>(string url, Action<HttpConvert> callback, string uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid" }, new List<object> { uid }, false);
    }

    public void requestUIDAsync<T>(string url, Action<HttpConvert> callback, string uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid" }, new List<object> { uid }, true);
    }

    /// <summary>
    /// Posts uid and time (the client's Unix time in seconds).
    /// </summary>
    public void requestUIDTime<T>(string url, Action<HttpConvert> callback, string uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "time" }, new List<object> { uid, DateTimeOffset.Now.ToUnixTimeSeconds() }, false);
    }

    public void requestUIDTimeAsync<T>(string url, Action<HttpConvert> _requestCallFunction, string uid)
    {
        Send<T>(url, _requestCallFunction, null, new List<string> { "uid", "time" }, new List<object> { uid, DateTimeOffset.Now.ToUnixTimeSeconds() }, true);
    }

    /// <summary>
    /// Posts uid, cdkey and ip (values in that order).
    /// </summary>
    public void requestExchangeCDK<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "cdkey", "ip" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and fid (the other player).
    /// </summary>
    public void requestSendFriendApplication<T>(string url, Action<HttpConvert> callback, string uid, string fid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "fid" }, new List<object> { uid, fid }, false);
    }

    /// <summary>
    /// Posts uid and type (where the benefit is taken, e.g. "game"), values in that order.
    /// </summary>
    public void requestUserGetBenefits<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and batteryId: the equipment list of one cannon.
    /// </summary>
    public void requestGetEquipList<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "batteryId" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and batteryId: the equipment a cannon wears.
    /// </summary>
    public void requestGetUseEquipmentList<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "batteryId" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and rid: one equipment's detail. The request answers before it returns, so
    /// showWait has nothing to wait for here.
    /// </summary>
    public void requestGetEquipDatail<T>(string url, Action<HttpConvert> callback, bool showWait, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "rid" }, new List<object>(values), false);
    }

    public void requestGetEquipDatailAsync<T>(string url, Action<HttpConvert> callback, bool showWait, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "rid" }, new List<object>(values), true);
    }

    public void requestGetUseEquipmentListAsync<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "batteryId" }, new List<object>(values), true);
    }

    /// <summary>
    /// Posts uid, batteryId, type, pi and ps: a page of the equipment of one type a cannon may wear.
    /// </summary>
    public void requestGetChangetEquipmentListAsync<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "batteryId", "type", "pi", "ps" }, new List<object>(values), true);
    }

    /// <summary>
    /// Posts uid, downeid (the item taken off, 0 for none), upeid (the item put on, 0 for none),
    /// batteryId, type (1 wear, 2 take off) and equipmentType.
    /// </summary>
    public void requestChangetEquipment<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "downeid", "upeid", "batteryId", "type", "equipmentType" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, usereid, equipmentid, nextequipmentid (the item it becomes, 0 when forging) and
    /// type (1 forge, 2 strengthen).
    /// </summary>
    public void requestGreateEquipment<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "usereid", "equipmentid", "nextequipmentid", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and bid: unlocks a cannon.
    /// </summary>
    public void requestUnlockBattery<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "bid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, upropid (the player's cannon) and isten (train ten times).
    /// </summary>
    public void requestUpgradeBatteryAsync<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "upropid", "isten" }, new List<object>(values), true);
    }

    /// <summary>
    /// Posts uid, upropid (the player's cannon) and skillid: unlocks or upgrades a cannon's skill.
    /// </summary>
    public void requestBatterySkill<T>(string url, Action<HttpConvert> callback, string uid, string upropid, string skillid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "upropid", "skillid" }, new List<object> { uid, upropid, skillid }, false);
    }

    /// <summary>
    /// Posts uid, bid and fid (the fairy worn): the cannon's combat power by source.
    /// </summary>
    public void requestGetFightAsync<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "bid", "fid" }, new List<object>(values), true);
    }

    /// <summary>
    /// The client's Unix time in seconds.
    /// </summary>
    public static string GetTimeStamp()
    {
        return DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
    }

    /// <summary>
    /// The client's Unix time in seconds, as a number.
    /// </summary>
    public static long GetTimeSpanOfSeconds()
    {
        return DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Posts uid, type, combineType, pi and ps (page index and size): the role's equipment.
    /// </summary>
    public void requestGetEquipmentListAsync<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type", "combineType", "pi", "ps" }, new List<object>(values), true);
    }

    /// <summary>
    /// Posts uid, pi and ps: a page of the role's listings in the trading house.
    /// </summary>
    public void requestGetSellAuctionItemList<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "pi", "ps" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, type, subType, pi and ps: a page of the goods others list under one category.
    /// </summary>
    public void requestGetAuctionItemList<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type", "subType", "pi", "ps" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, propId, num, price, remark and password: puts goods up for sale to players.
    /// </summary>
    public void requestConsign<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "propId", "num", "price", "remark", "password" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and rid: takes one of the role's listings down.
    /// </summary>
    public void requestCanelConsign<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "rid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, rid, num and password: buys a listing.
    /// </summary>
    public void requestBuyConsign<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "rid", "num", "password" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, propId and num: uses (opens) that many of an item.
    /// </summary>
    public void requestUseBagItem<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "propId", "num" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, id and num: sells that many of the role's item (id is its UserPropID) to the
    /// system.
    /// </summary>
    public void requestSell<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "id", "num" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and eid (the role's equipment): sells it to the system.
    /// </summary>
    public void requestSellEquipment<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "eid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and quality (the tiers, comma separated): breaks down the equipment of those
    /// tiers.
    /// </summary>
    public void requestOneKeyResolveEquip<T>(string url, Action<HttpConvert> callback, string uid, string quality)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "quality" }, new List<object> { uid, quality }, false);
    }

    /// <summary>
    /// Posts uid, quality (the tiers ResolvePanel ticked, comma separated) and batteryId: breaks down
    /// the fairies of those tiers from that battery's screen.
    /// </summary>
    public void requestOneKeyResolveEquip<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "quality", "batteryId" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and eid: one equipment's detail or its gems.
    /// </summary>
    public void requestEquipmentDetail<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "eid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, type, pi and ps: a page of the shop's goods of one type.
    /// </summary>
    public void requestGetShopList<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type", "pi", "ps" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, type and refresh (1 pays for a new set of goods): the points shop of one type.
    /// </summary>
    public void requestRingShop<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "type", "refresh" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts nothing.
    /// </summary>
    public void requestNullParameter<T>(string url, Action<HttpConvert> callback)
    {
        Send<T>(url, callback, null, null, null, false);
    }

    /// <summary>
    /// Posts uid and actId: claims the reward of a paid offer.
    /// </summary>
    public void requestReceiveLuckyGift<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "actId" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and id: claims a bought daily gift pack.
    /// </summary>
    public void requestReceiveDailyGiftBag<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "id" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and day: claims a sign-in day's reward.
    /// </summary>
    public void requestPaySign<T>(string url, Action<HttpConvert> callback, params string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "day" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and key (a nickname or ID to look for; empty for all).
    /// </summary>
    public void requestSearchFriend<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "key" }, new List<object>(values), false);
    }

    public void requestSearchFriendAsync<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "key" }, new List<object>(values), true);
    }

    /// <summary>
    /// Posts uid, fid and handle ("1" accepts the friend request, "0" refuses it).
    /// </summary>
    public void requestHandleFriendApplication<T>(string url, Action<HttpConvert> callback, string uid, string fid, string handle)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "fid", "handle" }, new List<object> { uid, fid, handle }, false);
    }

    /// <summary>
    /// Posts uid.
    /// </summary>
    public void requestUserSign<T>(string url, Action<HttpConvert> callback, uint uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid" }, new List<object> { uid }, false);
    }

    public void requestUserSignAsync<T>(string url, Action<HttpConvert> callback, uint uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid" }, new List<object> { uid }, true);
    }

    /// <summary>
    /// Posts uid and time (the client's Unix time in seconds).
    /// </summary>
    public void requestUserTimeSign<T>(string url, Action<HttpConvert> callback, uint uid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "time" }, new List<object> { uid, DateTimeOffset.Now.ToUnixTimeSeconds() }, false);
    }

    /// <summary>
    /// Posts uid, eid (the mail), isReceive and type ("read" or "delete").
    /// </summary>
    public void requestReadOrDeleteMailReward<T>(string url, Action<HttpConvert> callback, string uid, string eid, string isReceive, string type)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "eid", "isReceive", "type" }, new List<object> { uid, eid, isReceive, type }, false);
    }

    /// <summary>
    /// Posts uid and eid: claims one mail's attachment.
    /// </summary>
    public void requestReceiveMailReward<T>(string url, Action<HttpConvert> callback, string uid, string eid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "eid" }, new List<object> { uid, eid }, false);
    }

    /// <summary>
    /// Posts uid, key, pi (page index), ps (page size) and type (1 browses, 0 searches by key).
    /// </summary>
    public void requestGetGuildSerachList<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "key", "pi", "ps", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, sid (the guild) and quick ("1" joins any open guild).
    /// </summary>
    public void requestJoinGuild<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "quick" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid and sid (the guild).
    /// </summary>
    public void requestGuildOperation<T>(string url, Action<HttpConvert> callback, string uid, string sid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid" }, new List<object> { uid, sid }, false);
    }

    /// <summary>
    /// Posts uid, sid and ratio (the guild's join condition).
    /// </summary>
    public void requestUpdateGuildJoinCondition<T>(string url, Action<HttpConvert> callback, string uid, string sid, string ratio)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "ratio" }, new List<object> { uid, sid, ratio }, false);
    }

    /// <summary>
    /// Posts uid, sid and notice (the guild's announcement).
    /// </summary>
    public void requestUpdateGuildNotice<T>(string url, Action<HttpConvert> callback, string uid, string sid, string notice)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "notice" }, new List<object> { uid, sid, notice }, false);
    }

    /// <summary>
    /// Posts uid, sid and hid (the red envelope): claims it.
    /// </summary>
    public void requestReceiveRedEnvelope<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "hid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, sid and hid: who has received the red envelope.
    /// </summary>
    public void requestGuildRedEnvelopesInfo<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "hid" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, sid, configId and type ("1" spends an owned envelope, "2" buys one).
    /// </summary>
    public void requestSendRedEnvelope<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sid", "configId", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, ps (page size) and pi (page index).
    /// </summary>
    public void requestSSCFBestRewardList<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "ps", "pi" }, new List<object>(values), false);
    }

    /// <summary>
    /// names[i] is posted with values[i].
    /// </summary>
    public void RequestSameCommond<T>(string url, Action<HttpConvert> callback, List<string> names, List<string> values)
    {
        Send<T>(url, callback, null, names, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, price, channel (the channel's number) and ctype (what is bought): the server makes
    /// the order.
    /// </summary>
    public void requestCreateGoldList<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "price", "channel", "ctype" }, new List<object> { uid, price, channel, ctype }, false);
    }

    public void requestCreateGoldList<T>(string url, Action<HttpMsg> callback, string uid, string price, string channel, string ctype)
    {
        Send<T>(url, null, callback, new List<string> { "uid", "price", "channel", "ctype" }, new List<object> { uid, price, channel, ctype }, false);
    }

    public void requestCreateGoldList_baidu<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype)
    {
        requestCreateGoldList<T>(url, callback, uid, price, channel, ctype);
    }

    public void requestCreateGoldList_Shark<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype)
    {
        requestCreateGoldList<T>(url, callback, uid, price, channel, ctype);
    }

    public void requestCreateGoldList_lenovo<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype)
    {
        requestCreateGoldList<T>(url, callback, uid, price, channel, ctype);
    }

    public void requestCreateGoldList_vivo<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype)
    {
        requestCreateGoldList<T>(url, callback, uid, price, channel, ctype);
    }

    /// <summary>
    /// Also posts the Meizu account (mzuid).
    /// </summary>
    public void requestCreateGoldList_meizu<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype, string mzuid)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "price", "channel", "ctype", "mzuid" }, new List<object> { uid, price, channel, ctype, mzuid }, false);
    }

    /// <summary>
    /// Also posts the DownJoy account (umid), its token and the player's nickname.
    /// </summary>
    public void requestCreateGoldList_downjoy<T>(string url, Action<HttpConvert> callback, string uid, string price, string channel, string ctype, string umid, string token, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "price", "channel", "ctype", "umid", "token", "nickname" }, new List<object> { uid, price, channel, ctype, umid, token, nickname }, false);
    }

    /// <summary>
    /// The channels' sign-ins: each posts what its SDK gave back, and the server answers the game
    /// account (username, pwd).
    /// </summary>
    public void requestSDKLogin<T>(string url, Action<HttpMsg> callback, string token)
    {
        Send<T>(url, null, callback, new List<string> { "token" }, new List<object> { token }, false);
    }

    public void requestSDKLogin2<T>(string url, Action<HttpConvert> callback, string uid, string sessionkey, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "sessionkey", "nickname" }, new List<object> { uid, sessionkey, nickname }, false);
    }

    public void requestSDKLogin2<T>(string url, Action<HttpConvert> callback, string uid, string ts, string nickname, string sign)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "ts", "nickname", "sign" }, new List<object> { uid, ts, nickname, sign }, false);
    }

    public void requestSDKLogin3<T>(string url, Action<HttpConvert> callback, string accountid, string sessionid, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "accountid", "sessionid", "nickname" }, new List<object> { accountid, sessionid, nickname }, false);
    }

    public void requestSDKLogin4<T>(string url, Action<HttpConvert> callback, string ssoid, string token, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "ssoid", "token", "nickname" }, new List<object> { ssoid, token, nickname }, false);
    }

    public void requestSDKLogin5<T>(string url, Action<HttpMsg> callback, string token, string openid, string name)
    {
        Send<T>(url, null, callback, new List<string> { "token", "openid", "name" }, new List<object> { token, openid, name }, false);
    }

    public void requestSDKLogin6<T>(string url, Action<HttpConvert> callback, string uid, string session, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "session", "nickname" }, new List<object> { uid, session, nickname }, false);
    }

    public void requestSDKLogin7<T>(string url, Action<HttpMsg> callback, string token)
    {
        Send<T>(url, null, callback, new List<string> { "token" }, new List<object> { token }, false);
    }

    public void request4399Login<T>(string url, Action<HttpConvert> callback, string uid, string state, string nickname)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "state", "nickname" }, new List<object> { uid, state, nickname }, false);
    }

    public void requestBaiduLogin<T>(string url, Action<HttpConvert> callback, string uid, string accessToken)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "accessToken" }, new List<object> { uid, accessToken }, false);
    }

    public void requestSharkLogin<T>(string url, Action<HttpMsg> callback, string gameUid, string session)
    {
        Send<T>(url, null, callback, new List<string> { "gameUid", "session" }, new List<object> { gameUid, session }, false);
    }

    public void requestDownjoyLogin<T>(string url, Action<HttpMsg> callback, string umid, string token)
    {
        Send<T>(url, null, callback, new List<string> { "umid", "token" }, new List<object> { umid, token }, false);
    }

    /// <summary>
    /// Posts uid and phone: whether this account may bind the phone.
    /// </summary>
    public void requestCheckBindingPhone<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "phone" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts phone and type (2: binding): the server texts a code to the phone.
    /// </summary>
    public void requestSendSms2<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "phone", "type" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, phone, type (2: binding) and code (the one texted).
    /// </summary>
    public void requestBindingPhone<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "phone", "type", "code" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, groupId and count (sweeps of a three-star stage: 1 or 10).
    /// </summary>
    public void requestRaid<T>(string url, Action<HttpConvert> callback, string uid, string groupId, string count)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "groupId", "count" }, new List<object> { uid, groupId, count }, false);
    }

    /// <summary>
    /// Posts uid, chapterId, chapterType and condition (the stars of the chapter box taken).
    /// </summary>
    public void requestReceiveChapterReward<T>(string url, Action<HttpConvert> callback, string uid, string chapterId, string chapterType, string condition)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "chapterId", "chapterType", "condition" }, new List<object> { uid, chapterId, chapterType, condition }, false);
    }

    /// <summary>
    /// Posts uid and progress (the new player guide's step reached), values in that order.
    /// </summary>
    public void requestSaveNewbieGuideMsg<T>(string url, Action<HttpConvert> callback, string[] values)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "progress" }, new List<object>(values), false);
    }

    /// <summary>
    /// Posts uid, pi and ps: a page of the mountain's ranking.
    /// </summary>
    public void requestMountainRank<T>(string url, Action<HttpConvert> callback, string uid, string pi, string ps)
    {
        Send<T>(url, callback, null, new List<string> { "uid", "pi", "ps" }, new List<object> { uid, pi, ps }, false);
    }

    private void Common<T>(string url, Action<HttpConvert> callback, List<string> names, List<object> values, Action<HttpConvert> afterCallback, uint userId, bool async)
    {
        names = new List<string>(names ?? new List<string>());
        values = new List<object>(values ?? new List<object>());
        if (userId != 0)
        {
            names.Add("uid");
            values.Add(userId);
        }
        Send<T>(url, r =>
        {
            if (callback != null)
            {
                callback(r);
            }
            if (afterCallback != null)
            {
                afterCallback(r);
            }
        }, null, names, values, async);
    }
}
