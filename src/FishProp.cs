/*
 * Holds a fish's runtime state and scene references: blood values, colliders, hanging-point
 * transforms, a FairyGUI blood bar and effect objects. GetHangingPoint picks a transform for
 * attaching effects, RefreshBlood stores health and redraws the bar, and RelativeHandler marks the
 * fish not alive and hides its follow component, bar, frozen effect and flag.
 */
using System;
using UnityEngine;

public class FishProp : BaseProp
{
    public uint fishKindID;
    public int curBlood;
    public int maxBlood;

    /// <summary>
    /// 鱼碰撞器
    /// </summary>
    public BoxCollider[] fishBoxColliders;

    public GameObject fishGo;

    public Transform effectParent;
    public Transform itemParent;
    public Transform effectIce;
    public Transform BloodStrip;
    public FguiComFollow fguiComFollow;

    /// <summary>
    /// 最老鱼和基础鱼挂点
    /// </summary>
    public Transform bone001;

    public Transform Bip001;

    /// <summary>
    /// 鱼UI血条
    /// </summary>
    public FairyGUI.GComponent bloodCom;
    public FairyGUI.GTextField bloodText;

    /// <summary>
    /// 鱼冰冻特效
    /// </summary>
    public GameObject frozenEffectGo;

    public GameObject flagResGo;

    public CheckRendering checkRendering;
    public bool isAlive = true;
    /// <summary>
    /// 得到挂点
    /// </summary>
    /// <param name="hangingPoint">0:bone001或Bip001，1:effectParent，2:effectIce</param>
    /// <returns></returns>
    public Transform GetHangingPoint(int hangingPoint)
    {
        // Case 0 prefers Bip001 and falls back to bone001; the same fallback is used when case 2
        // or any other value finds its transform missing.
        if (0 == hangingPoint)
        {
            return Bip001 != null ? Bip001 : bone001;
        }
        if (2 == hangingPoint)
        {
            if (effectIce == null)
            {
                Debug.Log("<color=#FF0000>FishTable " + fishKindID + "缺少effectIce</color>");
                return Bip001 != null ? Bip001 : bone001;
            }
            return effectIce;
        }
        // Any value other than 0 and 2, including 1, ends up here.
        if (effectParent == null)
        {
            Debug.Log("<color=#FF0000>FishTable " + fishKindID + "配置错误（fishtype与bone001，Bip001不匹配）</color>");
            return Bip001 != null ? Bip001 : bone001;
        }
        return effectParent;
    }

    public void RefreshBlood(int currentBlood, int curMaxBlood)
    {
        curBlood = currentBlood;
        maxBlood = curMaxBlood;
        
        if (bloodCom != null)
        {
            // Visibility follows current blood, so zero or less hides the bar.
            bloodCom.visible = currentBlood > 0;

            // A max of zero or less hides the bar, which also keeps the division below from
            // running with a zero divisor.
            if (curMaxBlood > 0)
            {
                // The ratio is kept at 0.01 or more, scaled to 0 to 100 and rounded up: 37 of 400
                // gives 0.0925, then 9.25, shown as 10.
                float v = Math.Max(0.01f, (float) currentBlood / curMaxBlood);
               
                double setV = Math.Ceiling(v * 100);//向上取整，像素补精度不够
                
                bloodCom.asProgress.value = setV;
                bloodCom.asProgress.max = 100;
                
                bloodText.text=currentBlood.ToString();
            }
            else
            {
                bloodCom.visible = false;
            }

        }
    }

    public void RelativeHandler()
    {
        isAlive = false;
        if (fguiComFollow != null) //避免先于注册
        {
            fguiComFollow.enabled = false;
        }
        if (bloodCom != null)
        {
            bloodCom.visible = false;
        }
        if (frozenEffectGo != null)
        {
            frozenEffectGo.SetActive(false);
        }
        if (flagResGo != null)
        {
            flagResGo.SetActive(false);
        }
    }
}
