/*
 * Decodes fish-shooting game notices from a ByteBuffer: fish traces, skill use, gate results and
 * quick-match rankings. Each count that sizes an array is first compared with the bytes left in
 * the buffer, so a corrupt count throws ArgumentOutOfRangeException instead of allocating a huge
 * array. FishTraceAreadyInfo also regroups crowd fish into mock crowd-trace notices. GetCrowdInfos
 * walks the traces, ModifyCrowdInfos finds or creates each group, and FishTraceAready and
 * MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF supply the matching key and the append step.
 */
using System;
using System.Collections.Generic;

public struct FishTraceAreadyInfo
{
    public int traceInfoNum;
    public FishTraceAready[] traceInfo;

    public void FromByteBuffer(ByteBuffer t)
    {
        // A negative count passes the bound check but fails the > 0 test, which leaves traceInfo
        // null.
        traceInfoNum = t.readInt32();
        if (traceInfoNum > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("traceInfoNum");

        if(traceInfoNum > 0)
        {
            traceInfo = new FishTraceAready[traceInfoNum];
            // Records are copied from the raw array starting at the current read position, and
            // only the local rpos is passed to ReadArray.
            int rpos = t.rpos;
            QYUtility.ReadArray(traceInfo, t.data, ref rpos);
        }
    }


    /// <summary>
    /// Groups crowd fish by tick, trace and crowd ID, keeping groups in the order each is first
    /// seen and leaving out fish whose fishCrowdId is -1. When traceInfoNum is 0 or less, the loop
    /// never touches traceInfo.
    /// </summary>
    public List<CrowdWithFishIndexes> GetCrowdInfos()
    {
        List<CrowdWithFishIndexes> crowds = new List<CrowdWithFishIndexes>();

        for(int i=0;i<traceInfoNum;i++)
        {
            if (traceInfo[i].fishCrowdId != -1)
                ModifyCrowdInfos(crowds, traceInfo[i]);
        }

        return crowds;
    }


    /// <summary>
    /// Searches infos in order for a crowd with the same key. On a match it appends the fish, its
    /// BloodAll and its crowdIndex; otherwise it adds a new one-fish crowd. Example: two fish with
    /// equal build_tick, traceId and fishCrowdId give one entry with fish_count 2 and both
    /// crowdIndex values. Callers must drop fishCrowdId -1 first, because CreateMockCrowdProto
    /// returns null for it.
    /// </summary>
    public static CrowdWithFishIndexes ModifyCrowdInfos(List<CrowdWithFishIndexes> infos, FishTraceAready info)
    {
        for(int i=0;i<infos.Count;i++)
        {
            CrowdWithFishIndexes crowdTemp = infos[i];

            if (info.IsSameCrowd(crowdTemp.mockCrowdProto.data))
            {
                crowdTemp.mockCrowdProto.data.AppendFish(info);
                crowdTemp.mockCrowdProto.bloodsAll.Add(info.BloodAll);
                crowdTemp.fishIndexes.Add(info.crowdIndex);
                return crowdTemp;
            }
        }

        CrowdWithFishIndexes crowd;

        crowd = new CrowdWithFishIndexes()
        {
            mockCrowdProto = info.CreateMockCrowdProto(),
            fishIndexes = new List<int>() { info.crowdIndex }
        };

        infos.Add(crowd);

        return crowd;
    }
}


/// <summary>
/// Sequential layout with Pack = 1 keeps the eight 4-byte fields in declaration order with no
/// padding, giving a 32-byte record.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
public struct FishTraceAready
{
    public uint fish_kind_id;
    public uint fish_id;
    public uint build_tick;

    public int traceId;
    public int fishCrowdId;


    public int crowdIndex;
    public int Blood;
    public int BloodAll;


    /// <summary>
    /// Builds a one-fish crowd notice in which build_tick becomes elapsedMS. BloodAll goes into the
    /// parallel bloodsAll list, which ModifyCrowdInfos keeps index-aligned with crowdFishInfos.
    /// </summary>
    public MOCK_MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF CreateMockCrowdProto()
    {
        if (fishCrowdId != -1)
            return new MOCK_MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF()
            {
                data = new MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF()
                {
                    trace_id = (uint)traceId,
                    elapsedMS = build_tick,
                    fishCrowdID = (uint)fishCrowdId,
                    fish_count = 1,
                    crowdFishInfos = new CrowdFishInfo[]
                    {
                        new CrowdFishInfo()
                        {
                            fish_uid = fish_id,
                            Blood = Blood,
                        }
                    }
                },
                bloodsAll = new List<int>() { BloodAll }
            };
        else
            return null;


    }


    /// <summary>
    /// The int fields are compared with the uint fields as long, so a negative traceId or
    /// fishCrowdId never matches.
    /// </summary>
    public bool IsSameCrowd(MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF mockCrowdProto)
    {
        return build_tick == mockCrowdProto.elapsedMS &&
                    traceId == mockCrowdProto.trace_id &&
                    fishCrowdId == mockCrowdProto.fishCrowdID;
    }
}

public class MOCK_MDM_GF_GAME_SUB_S_FISH_TRACE_NTF
{
    public MDM_GF_GAME_SUB_S_FISH_TRACE_NTF data;
    public int bloodAll;
}

public class MOCK_MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF
{
    public MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF data;
    public List<int> bloodsAll = new List<int>();
}


public struct MDM_GF_GAME_SUB_S_CROWD_TRACE_NTF
{
    public uint trace_id;
    public uint elapsedMS;
    public uint fishCrowdID;
    public uint fish_count;
    public CrowdFishInfo[] crowdFishInfos;

    public void FromByteBuffer(ByteBuffer t)
    {
        trace_id = t.readUInt32();
        elapsedMS = t.readUInt32();
        fishCrowdID = t.readUInt32();
        fish_count = t.readUInt32();
        if (fish_count > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("fish_count");
        crowdFishInfos = new CrowdFishInfo[fish_count];

        QYUtility.ReadArray<CrowdFishInfo>(t, crowdFishInfos, (ByteBuffer data) => data.readObject<CrowdFishInfo>());
    }

    /// <summary>
    /// Sized by fish_count and filled from crowdFishInfos; FromByteBuffer, CreateMockCrowdProto and
    /// AppendFish keep the two lengths equal.
    /// </summary>
    public uint[] FishUids()
    {
        uint[] fish_uids = new uint[fish_count];

        for (int i = 0; i < crowdFishInfos.Length; i++)
        {
            fish_uids[i] = crowdFishInfos[i].fish_uid;
        }

        return fish_uids;
    }



    /// <summary>
    /// Grows the array by one: fish_count is raised first, the old entries are copied over, and the
    /// new fish goes in the last slot. Example: with 2 fish, fish_count becomes 3 and the new fish
    /// lands at index 2. crowdFishInfos must not be null. Because this is a struct, the change
    /// persists only when called on a stored field, as ModifyCrowdInfos does.
    /// </summary>
    internal void AppendFish(FishTraceAready info)
    {
        fish_count++;

        CrowdFishInfo[] infos = new CrowdFishInfo[fish_count];

        crowdFishInfos.CopyTo(infos, 0);

        infos[fish_count - 1] = new CrowdFishInfo()
        {
            fish_uid = info.fish_id,
            Blood = info.Blood
        };

        crowdFishInfos = infos;

    }
}
public struct CMD_S_SkillStart
{
    public ushort ChairId;
    public int cannonId;
    public int skillIdCounts;
    public int[] SkillIds;

    public void FromByteBuffer(ByteBuffer t)
    {
        ChairId = t.readUInt16();
        cannonId = t.readInt32();
        skillIdCounts = t.readInt32();
        if (skillIdCounts < 0 || skillIdCounts > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("skillIdCounts");
        SkillIds = new int[skillIdCounts];
        QYUtility.ReadArray<int>(t, SkillIds, (ByteBuffer data) => data.readInt32());
    }
}

public struct CMD_S_SkillCatchFish
{
    public ushort chair_id;
    public int cannonId;                          //炮台种类
    public int SkillId;
    public int fishInfoCounts;
    public tagFishUidKind[] fishInfo;

    public void FromByteBuffer(ByteBuffer t)
    {
        chair_id = t.readUInt16();
        cannonId = t.readInt32();
        SkillId = t.readInt32();
        fishInfoCounts = t.readInt32();
        if (fishInfoCounts < 0 || fishInfoCounts > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("fishInfoCounts");
        fishInfo = new tagFishUidKind[fishInfoCounts];
        // Fish entries are read one at a time by tagFishUidKind, in wire order.
        for (int i = 0; i < fishInfoCounts; i++)
        {
            fishInfo[i] = tagFishUidKind.FromByteBuffer(t);
        }

    }
}
public struct CMD_S_UserGateInfos
{
    public ushort chair_id;
    public int timeMsec;
    public int starlevel;
    public int rewardPropId;
    public int rewardPropNum;
    public int rewardInfoNum;
    public RewardInfo[] rewardInfos;

    public void FromByteBuffer(ByteBuffer t)
    {
        chair_id = t.readUInt16();
        timeMsec = t.readInt32();
        starlevel = t.readInt32();
        rewardPropId = t.readInt32();
        rewardPropNum = t.readInt32();
        rewardInfoNum = t.readInt32();
        if (rewardInfoNum < 0 || rewardInfoNum > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("rewardInfoNum");
        rewardInfos = new RewardInfo[rewardInfoNum];
        int rpos = t.rpos;
        QYUtility.ReadArray<RewardInfo>(rewardInfos, t.data, ref rpos);

    }

    /// <summary>
    /// Copies rewardInfos into a new list and finds the first entry whose propId and Num equal the
    /// gate reward. It then swaps that entry with the one at pos. Example: pos 0 and a match at
    /// index 2 swap items 0 and 2. No match, or a match already at pos, leaves the order unchanged.
    /// pos must be a valid index when a match lies elsewhere, and rewardInfos itself is not
    /// reordered.
    /// </summary>
    public List<RewardInfo> SetRewardAt(int pos)
    {
        List<RewardInfo> rInfos = new List<RewardInfo>();

        rInfos.AddRange(rewardInfos);//加到一个排序后用的List中

        int sortReward = pos;
        for (int i = 0; i < rInfos.Count; i++)
        {
            if (rInfos[i].propId == rewardPropId && rInfos[i].Num == rewardPropNum)
            {
                sortReward = i;
                break;
            }
        }
        //永远让结算列表中的通关道具排到第一个
        if (sortReward != pos)
        {
            RewardInfo curPropNum = rInfos[sortReward];
            rInfos[sortReward] = rInfos[pos];
            rInfos[pos] = curPropNum;
        }

        return rInfos;

    }
}
public struct CDM_S_OfflineGateInfo
{
    public long useTime;
    public int GateId;
    public int PropCounts;
    public int[] PropId;
    public uint dieFishKindCount;
    public DieOfflineInfo[] dieFishInfo;

    public void FromByteBuffer(ByteBuffer t)
    {
        // Ten prop IDs are always read, whatever PropCounts holds; dieFishInfo stays null when
        // dieFishKindCount is 0.
        PropId = new int[10];
        useTime = t.readInt64();
        GateId = t.readInt32();
        PropCounts = t.readInt32();
        for (int i = 0; i < 10; i++)
        {
            PropId[i] = t.readInt32();
        }
        dieFishKindCount = t.readUInt32();
        if (dieFishKindCount > 0)
        {
            if (dieFishKindCount > t.data.Length - t.rpos)
                throw new ArgumentOutOfRangeException("dieFishKindCount");
            dieFishInfo = new DieOfflineInfo[dieFishKindCount];
            int rpos = t.rpos;
            QYUtility.ReadArray(dieFishInfo, t.data, ref rpos);
        }
    }
}

public class CMD_S_GateProp
{
    public int PropCounts;
    public int[] PropId = new int[10];
}

public class CMD_S_MATCH_QUICK_END_NTF
{
    public MatchQuickRankInfos data;

    public void FromByteBuffer(ByteBuffer t)
    {
        data = MatchQuickRankInfos.FromByteBuffer(t);
    }
}



public class CMD_S_MATCH_QUICK_RANK_NTF
{
    public MatchQuickRankInfos data;

    public void FromByteBuffer(ByteBuffer t)
    {
        data = MatchQuickRankInfos.FromByteBuffer(t);
    }
}

public class MatchQuickRankInfos
{
    public int userNum;
    public MatchQuickRankInfo[] rankInfo;

    public static MatchQuickRankInfos FromByteBuffer(ByteBuffer t)
    {
        MatchQuickRankInfos mqr = new MatchQuickRankInfos();
        mqr.userNum = t.readInt32();
        if (mqr.userNum < 0 || mqr.userNum > t.data.Length - t.rpos)
            throw new ArgumentOutOfRangeException("userNum");
        mqr.rankInfo = new MatchQuickRankInfo[mqr.userNum];
        for (int i = 0; i < mqr.userNum; i++)
        {
            mqr.rankInfo[i] = MatchQuickRankInfo.FromByteBuffer(t, 999);
        }
        return mqr;
    }

    /// <summary>
    /// Keeps the entries whose rank is not -1 and sorts them by rank, lowest first. Example: ranks
    /// 3, -1, 1 give the entries ranked 1 then 3. List.Sort is not stable, so equal ranks may come
    /// back in either order.
    /// </summary>
    public List<MatchQuickRankInfo> GetSortedRankInfo()
    {
        List<MatchQuickRankInfo> list = new List<MatchQuickRankInfo>();
        for (int i = 0; i < userNum; i++)
        {
            if (rankInfo[i].rank != -1)//是正常排名信息
            {
                list.Add(rankInfo[i]);
            }
        }

        list.Sort((a, b) =>
        {
            return a.rank - b.rank;
        });
        return list;
    }
}

public class MatchQuickRankInfo
{
    public ushort chair_id;
    public uint score;
    public int rank;
    public string NickName = new string(new char[32]);

    /// <summary>
    /// ParseBytes gets the raw array and rpos by value, so the 32 name bytes are then skipped with
    /// single-byte reads to leave the buffer at the next entry.
    /// </summary>
    public static MatchQuickRankInfo FromByteBuffer(ByteBuffer t, int size)
    {
        MatchQuickRankInfo rinfo = new MatchQuickRankInfo();
        rinfo.chair_id = t.readUInt16();
        rinfo.score = t.readUInt32();
        rinfo.rank = t.readInt32();
        rinfo.NickName = ProtoManager.ParseBytes(32, t.data, t.rpos);
        for (int i = 0; i < 32; i++)
        {
              t.readInt8();
        }
        return rinfo;

    }
}
