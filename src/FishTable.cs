/*
 * One fish kind's table row. GetGoldAward picks the coin reward for a catch score from its
 * parallel level lists.
 */
using System.Collections.Generic;

/// <summary>
/// 鱼表：一种鱼的名字、倍率、资源、血量、音效和掉落
/// </summary>
public struct FishTable
{
    public int fish_kind_id;
    public string name;
    /// <summary>倍率</summary>
    public int multiple;
    public FishType fishtype;
    /// <summary>出现的场次（房间组id），0 表示空位</summary>
    public List<int> ComeOutSence;
    public string resource2DID;
    public int resource3DID;
    /// <summary>闯关模式的血量</summary>
    public int PVEBlood;
    public string diedMusic;
    public string EnterEffect;
    public string EnterEffectMusic;
    public string EnterBGM;
    public string MusicIDList;
    public string goldEffectName;
    public int showScore;
    public int rewardType;
    public int rewardID;
    /// <summary>
    /// 奖励档位：分数不少于 scoreLevels[i] 时取第 i 档的金币数和特效
    /// </summary>
    public List<int> scoreLevels;
    public List<int> smallGoldCounts;
    public List<int> bigGoldCounts;
    public List<string> goldEffects;
    public List<string> goldAudios;

    /// <summary>
    /// 按分数取奖励档位，没有配置时只有一枚小金币
    /// </summary>
    public GoldAward GetGoldAward(int score)
    {
        GoldAward award = new GoldAward() { smallGoldCount = 1, bigGoldCount = 0, effectName = string.Empty, goldAudio = string.Empty };
        // With no levels configured, or a score below every level, the default award of one small
        // coin is returned.
        if (scoreLevels == null)
        {
            return award;
        }
        // Levels are checked in order, and each level the score reaches overwrites the award, so
        // with rising levels the highest reached wins. For example, levels 0, 100 and 500 with
        // score 250 take index 1. The four reward lists are read at the same index as scoreLevels.
        for (int i = 0; i < scoreLevels.Count; i++)
        {
            if (score >= scoreLevels[i])
            {
                award.smallGoldCount = smallGoldCounts[i];
                award.bigGoldCount = bigGoldCounts[i];
                award.effectName = goldEffects[i];
                award.goldAudio = goldAudios[i];
            }
        }
        return award;
    }
}
