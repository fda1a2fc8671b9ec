/*
 * On Start, reads a skill row and starts one coroutine per attack, spreading them evenly over the
 * skill effect's duration. Each coroutine collects fish UIDs, either all on-screen fish for range
 * -1 or the fish hit in a box of the skill's range around this object, and sends a skill-catch
 * message only when the count is above zero.
 */
using static Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiAtk : MonoBehaviour
{
    //就技能ID
    public int skillID;

    private void Start()
    {
        SkillTable skillTable = LoadTables.GetInstance().GetValue<SkillTable>(skillID);
        for (var i = 0; i < skillTable.atkCount; i++)
        {
            StartCoroutine(up(i, skillTable));
        }
    }

    IEnumerator up(int i, SkillTable skillTable)
    {
        //获取核弹特效时间
        float duration = Effect2DPropTable.GetByResName(skillTable.sfEffectID).duration;
        // Attack i waits i/atkCount of the duration: 4 attacks over 2 seconds wait 0, 0.5, 1 and
        // 1.5 seconds.
        yield return new WaitForSeconds(i / (float)skillTable.atkCount * duration);
        CMD_C_SkillCatchFish cMD_C_SkillCatchFish = new CMD_C_SkillCatchFish
        {
            SkillId = skillTable.skillID
        };
        if (skillTable.range == -1)
        {
            //全屏
            cMD_C_SkillCatchFish.fish_uids = FishingUtility.GetAllScreenFishUids();
            cMD_C_SkillCatchFish.uidCounts = cMD_C_SkillCatchFish.fish_uids.Length;
        }
        else if (skillTable.range > 0)
        {
            var hitFishes = FishingUtility.GetHitFishes(gameObject.transform.position, 1 * skillTable.range, 1 * skillTable.range);

            cMD_C_SkillCatchFish.uidCounts = hitFishes.Count;
            cMD_C_SkillCatchFish.fish_uids = hitFishes.Select(a => Convert.ToUInt32(a.ID)).ToArray();
        }

        if (cMD_C_SkillCatchFish.uidCounts>0)
        {
            FishNetwork.SendNetWorkMessage(cMD_C_SkillCatchFish);
        }

    }

    
}
