/*
 * FairyGUI component that renders a 3D character into the graph named model through a RenderImage,
 * then dresses and animates it. LoadModel stores the id, equipment and placement, takes a quality
 * tier from the equipment and reads the CannonResTable row. It then calls load, whose callback
 * sets the material, animator controller and placement and starts the standby animation. Play runs
 * the display animation, which blocks further playAnim calls until a timer brings back standby.
 * LoadEquip and LoadTalisman attach extra models and effects under the loaded model, so they add
 * nothing until it exists.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
/// <summary>
/// 模型展示组件
/// </summary>
public class ModelView : GComponent
{
    private GameObject model;
    private GameObject linghu;//灵葫
    private GameObject talisman;//法宝

    /// <summary>
    /// Animator of the extra Qiwa_hl_001 model, which is loaded only for id 7. Play also drives
    /// this animator when it is set.
    /// </summary>
    private Animator animatorPaoDan;

    //特效
    private List<Transform> effect;
    private int id = 0;
    /// <summary>
    /// True while a display animation runs. playAnim returns early while it is set, and OnAniOver
    /// clears it.
    /// </summary>
    private bool isShowPaoDan = false;
    private CannonResTable cannonRes;
    private BatteryData battery;
    private Vector3 defaultModelPos;
    private Vector3 defaultModelRot;
    private List<EquipmentInfo> equipList;

    private RenderImage m_picture;
    /// <summary>
    /// Second index into CannonMaterialsDic for the current id, kept in the range 0 to 4.
    /// </summary>
    private int quality;
    /// <summary>
    /// Set while the id 7 extra model is loading, so that a second load callback in that time plays
    /// standby directly instead of starting another load.
    /// </summary>
    private bool isInitPaoDan = false;
    /// <summary>
    /// Chooses the PtModel controller instead of DzModel when load sets up the animator.
    /// </summary>
    private bool isSkillDisPlay = false;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        // Every other member needs m_picture and the effect list, so this must run first.
        m_picture = new RenderImage(this.GetChild("model").asGraph);
        effect = new List<Transform>();
    }
    /// <summary>
    /// 模型加载
    /// </summary>
    /// <param name="id">模型id</param>
    /// <param name="battery">携带技能数据</param>
    /// <param name="equip">装备数据</param>
    /// <param name="defaultModelPos">模型位置</param>
    /// <param name="defaultModelRot">模型旋转</param>
    /// <param name="isPlay">加载是否播放动画</param>
    /// <param name="isPt">是否播放普通动画</param>
    public void LoadModel(int id, BatteryData battery, List<EquipmentInfo> equip, Vector3 defaultModelPos = new Vector3(),
        Vector3 defaultModelRot = new Vector3(), bool isPlay = true, System.Action action = null,bool isPt=false)
    {
        // The reload is skipped only when the id repeats and the same list reference is passed. A
        // new list with equal contents still reloads.
        if (this.id == id && equipList == equip) return;
        animatorPaoDan = null;
        this.battery = battery;
        this.id = id;
        this.defaultModelPos = defaultModelPos;
        this.defaultModelRot = defaultModelRot;
        equipList = equip;
        isSkillDisPlay = isPt;
        quality = 0;
        //根据装备类型判断加载模型
        if (equipList != null)
        {
            for (int i = 0; i < equipList.Count; i++)
            {
                // Quality comes from the first equipment whose ID has 1 as its millions part, and
                // is the hundreds digit of that ID. For example, 1000300 gives 1000300/1000000 = 1
                // and 1000300%1000/100 = 3. Values above 4 fall back to 0.
                if (equipList[i].EquipmentId / 1000000 == 1)
                {
                    quality = equipList[i].EquipmentId % 1000 / 100;
                    if (quality < 0 || quality > 4)
                        quality = 0;
                    break;
                }
            }
        }
        // The table row must be read before load, because its callback and playAnim use cannonRes.
        cannonRes = LoadTables.GetInstance().GetValue<CannonResTable>(this.id);
        load(isPlay,action);
        //默认展示模型
        GetChild("model").visible = true;
        if (GetChild("wa_loading") != null)
            GetChild("wa_loading").visible = false;
    }
    /// <summary>
    /// 重置展示模型
    /// </summary>
    public void Reset()
    {
        GetChild("model").visible = false;
        if (GetChild("wa_loading") != null)
            GetChild("wa_loading").visible = true;
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play()
    {
        // The display animation needs the cannonRes row that LoadModel read. The id 7 animator,
        // when present, plays its own display clip.
        if (model != null)
        {
            playAnim(cannonRes.displayAct, cannonRes.displayEffect, cannonRes.displayEffectNew, false);
        }
        if (animatorPaoDan != null)
            animatorPaoDan.Play("Dz_qiwa_hl_zs_001");
    }
    /// <summary>
    /// 加载模型
    /// </summary>
    public void load(bool isPlay = true, System.Action action = null)
    {
        // The prefab path, material and controller all come from CannonMaterialsDic, indexed by id
        // and then by quality.
        m_picture.LoadModel("PrefabsRes3D/" + UIUtility.Instance.CannonMaterialsDic[this.id][quality].HlwModel,
            (m) => {
                model = m;
                // The material goes on the Huluwa child of the model's first child. A new Animator
                // is added to that first child, and playAnim later looks it up there.
                model.transform.GetChild(0).Find("Huluwa").gameObject.GetComponent<Renderer>().material=
                Resources.Load<Material>("Materials/" + UIUtility.Instance.CannonMaterialsDic[this.id][quality].MaterialBall);
                Animator animator = model.transform.GetChild(0).gameObject.AddComponent<Animator>();
                if(!isSkillDisPlay)
                animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/" + UIUtility.Instance.CannonMaterialsDic[this.id][quality].DzModel);
                else
                animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/" + UIUtility.Instance.CannonMaterialsDic[this.id][quality].PtModel);
                //设置模型位置
                m_picture.modelRoot.localPosition = defaultModelPos != new Vector3() ? defaultModelPos : new Vector3(-2.55f, -2.8f, 22.5f);
                m_picture.modelRoot.localScale = new Vector3(1, 1, 1);
                // A zero vector counts as "not given", because it is the parameter default, so the
                // fixed fallback position and rotation are used. A caller that passes a real zero
                // also gets the fallback.
                m_picture.modelRoot.localRotation = defaultModelRot != new Vector3() ? Quaternion.Euler(defaultModelRot.x, defaultModelRot.y, defaultModelRot.z) :
                Quaternion.Euler(10, 174, 1);
                // For id 7 the Qiwa_hl_001 prefab is loaded as a child first. Standby starts only
                // in its callback, so animatorPaoDan is set by the time it plays.
                if (this.id == 7&&!isInitPaoDan)
                {
                    isInitPaoDan = true;
                    LoadModel("PrefabsRes3D/Qiwa_hl_001",
                        (g) => {
                            animatorPaoDan = g.GetComponent<Animator>();
                            playAnim(cannonRes.standByAct, cannonRes.standByEffect, cannonRes.standByEffectNew, true, isPlay);
                            animatorPaoDan.Play("Dz_qiwa_hl_dj_001");
                            isInitPaoDan = false;
                        });
                }
                else
                {
                    //加载默认动画
                    playAnim(cannonRes.standByAct, cannonRes.standByEffect, cannonRes.standByEffectNew, true, isPlay);
                }
                // action runs before the id 7 extra model has finished loading.
                if (action != null)
                {
                    action.Invoke();
                }
                // With isPlay set, OnPlay starts the display animation one second later.
                if (isPlay)
                    Timers.inst.Add(1f, 0, OnPlay);
            });
    }
    public RenderImage RenderImage
    {
        get
        {
            return m_picture;
        }
        set
        {
            m_picture = value;
        }
    }
    /// <summary>
    /// 穿戴灵葫
    /// </summary>
    /// <param name="id"></param>
    public void LoadEquip(int id)
    {
        // Any earlier linghu is destroyed first, so at most one is attached. The table row is read
        // even when no model exists, and then nothing is attached.
        if (linghu != null)
        {
            UnityEngine.Object.Destroy(linghu.gameObject);
            linghu = null;
        }
        MagicWeaponResTable equipRes = LoadTables.GetInstance().GetValue<MagicWeaponResTable>(id);
        if (model != null)
        {
            linghu = LoadModel("PrefabsRes3D/" + equipRes.linghu);
            linghu.transform.localPosition = new Vector3(2.2f, 3f, -4f);
            Animator animator = linghu.GetComponent<Animator>();

            animator.Play("Pt_Linghu");

            // Effect tier is id%930000%4. For example, 930003 gives 3 and the linghu_03 effect,
            // while 930004 gives 0 and linghu_04. Tiers 1 and 2 get no effect.
            int quality = id % 930000 % 4;
            GameObject go = null;
            if (quality == 0)
            {
                go = LoadEffect("Prefabs_Effect/linghu_04");
            }
            else if (quality == 3)
            {
                go = LoadEffect("Prefabs_Effect/linghu_03");
            }
            if (go != null)
            {
                go.transform.parent = this.linghu.transform.Find("Bone_01");
                go.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }
    }
    /// <summary>
    /// 显示法宝
    /// </summary>
    /// <param name="id"></param>
    public void LoadTalisman(int id, int effectId = 0)
    {
        // The old talisman is always destroyed, and an id of 0 only removes it.
        if (talisman != null)
        {
            UnityEngine.Object.Destroy(talisman.gameObject);
            talisman = null;
        }
        if (id == 0)
        {
            return;
        }
        AmuletListTable tableValue = LoadTables.GetInstance().GetValue<AmuletListTable>(id);
        if (model != null)
        {
            talisman = LoadModel("PrefabsRes3D/" + tableValue.ModelID);
            talisman.transform.localPosition = new Vector3(-2.6f, 3.36f, -4f);
            talisman.transform.Rotate( new Vector3(0,40,0));
            talisman.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // All seven ruyi_baoshi gem children are hidden. With an effectId, the loop below
            // shows only the one named by the SpiritListTable ModelID.
            for (int i = 1; i <= 7; i++)
            {
                talisman.transform.GetChild(0).Find("ruyi_baoshi0"+i).gameObject.SetActive(false);
            }
            if (effectId == 0)
            {
                return;
            }
            SpiritListTable spiritListTable = LoadTables.GetInstance().GetValue<SpiritListTable>(effectId);
            GameObject effect = null;
            // The effect is created inactive, then parented to the talisman, and OnEffectShow
            // switches it on half a second later.
            if (spiritListTable.EffectID!=null&&spiritListTable.EffectID!=string.Empty)
            {
                effect = LoadEffect("Prefabs_Effect/" + spiritListTable.EffectID);
                effect.SetActive(false);
            }

            for (int i = 1; i <= 7; i++)
            {
                talisman.transform.GetChild(0).Find("ruyi_baoshi0" + i).gameObject.SetActive(spiritListTable.ModelID== "ruyi_baoshi0" + i);
            }

            if (effect != null&&talisman!=null)
            {
                effect.transform.parent = this.talisman.transform;
                effect.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                effect.transform.localPosition = new Vector3(0f, 0f, 0f);
                Timers.inst.Add(0.5f, 0, OnEffectShow, effect);
            }
        }
    }
    private void OnEffectShow(object param)
    {
        // The GameObject cast uses Unity's null test, so an effect destroyed in the meantime is
        // skipped. The timer's repeat count of 0 keeps it firing, so it removes itself once the
        // effect is shown.
        if (param!=null&&(GameObject)param!=null)
        {
            ((GameObject)param).SetActive(true);
            Timers.inst.Remove(OnEffectShow);
        }
    }
    public void LoadModel(string path, System.Action<GameObject> action)
    {
        // The coroutine runs on the ProtoListener of the main object.
        ChannelAbstractFactory.GetHlwMainGo().GetComponent<ProtoListener>().StartCoroutine(laodResourceAsync(path, action));


    }
    public System.Collections.IEnumerator laodResourceAsync(string path, System.Action<GameObject> action)
    {

        // The copy is parented under model as it is when loading ends, keeping its local
        // transform, and is then passed to action.
        ResourceRequest request = Resources.LoadAsync<GameObject>(path);
        yield return request;

        GameObject go;
        go = (GameObject)GameObject.Instantiate(request.asset);

        Transform tempTs = go.transform;
        tempTs.SetParent(model.transform, false);

        if (action != null)
        {
            action(go);
        }
    }
    public GameObject LoadModel(string path)
    {
        // Same steps as LoadEffect: it loads and instantiates at once, then parents under model,
        // so model must already be set.
        GameObject go = null;
        UnityEngine.Object obj = Resources.Load(path);
        go = (GameObject)GameObject.Instantiate(obj);
        Transform tempTs = go.transform;
        tempTs.SetParent(model.transform, false);
        return go;
    }
    public GameObject LoadEffect(string path)
    {
        GameObject go = null;
        UnityEngine.Object obj = Resources.Load(path);
        go = (GameObject)GameObject.Instantiate(obj);
        Transform tempTs = go.transform;
        tempTs.SetParent(model.transform, false);
        return go;
    }
    /// <summary>
    /// 动画
    /// </summary>
    /// <param name="act"></param>
    /// <param name="effect"></param>
    /// <param name="effectNew"></param>
    /// <param name="isStandBy"></param>
    public void playAnim(string act, string effect = "", string effectNew = "", bool isStandBy = false, bool isStrong = true)
    {
        // While a display animation runs, every call returns here, standby requests included,
        // until OnAniOver clears the flag.
        if (isShowPaoDan)
            return;

        DestroyEffectTrans();
        // The Animator is found under the model's first child, where load added one.
        Animator animator = model.transform.GetChild(0).GetComponentInChildren<Animator>();
        // With an action name, both effects can spawn at their configured points. With an empty
        // name, only the first effect spawns, on the body. When isStrong is false, effects are
        // skipped but the animation still plays.
        if (act != string.Empty)
        {
            animator.Play(act);
            if (isStrong)
            {
                createAnim(effect, isStandBy, 1);
                createAnim(effectNew, isStandBy, 2);
            }
        }
        else
        {
            if (isStrong)
            {
                createAnim(effect, isStandBy, 3);
            }
        }
        if (!isStandBy)
        {
            // A non-standby call is a display. It sets the lock, plays the SkillShow sound and
            // starts a timer of displayTime whose end calls OnAniOver.
            isShowPaoDan = true;
            AudioManager.Instance.PlayEffect(cannonRes.SkillShow, false);
            MyTimer timer = new MyTimer(cannonRes.displayTime, 1);
            timer.OnEnd += OnAniOver;
            timer.Start();

            //技能伴音
            if (battery != null)
            { 
                // The skill sound comes from the first skill in battery.askill.
                SkillTable skillTable = LoadTables.GetInstance().GetValue<SkillTable>(battery.askill[0].id);
                AudioManager.Instance.PlayEffect(skillTable.SkillMusic, false);
            }
            // For id 6, the Huluwa material's _Value is set to 1 at 0.57 s and back to 0 at 2.07
            // s.
            if (id == 6)
            {
                MyTimer timer1 = new MyTimer(0.57f, 1);
                timer1.OnEnd += OnHlwActive;
                timer1.Start();

                MyTimer timer2 = new MyTimer(2.07f, 1);
                timer2.OnEnd += OnHlDisable;
                timer2.Start();
            }
        }
    }
    /// <summary>
    /// 销毁特效
    /// </summary>
    private void DestroyEffectTrans()
    {
        // Null and destroyed entries are skipped, and the list is empty afterwards.
        if (effect.Count == 0)
        {
            return;
        }
        for (int i = 0; i < effect.Count; i++)
        {
            if (effect[i] != null && effect[i].gameObject != null)
            {
                UnityEngine.Object.Destroy(effect[i].gameObject);
            }
        }
        effect.Clear();
    }
    /// <summary>
    /// 创建动画
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="isStandBy"></param>
    /// <param name="type"></param>
    private void createAnim(string effect, bool isStandBy, int type)
    {
        if (effect == null || effect == string.Empty)
        {
            return;
        }
        Transform e = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs_Effect/" + effect))).transform;
        PointType pointType = PointType.Body;
        // Type 1 uses the effect point from cannonRes, type 2 the effectNew point and type 3 the
        // body. For types 1 and 2, isStandBy picks the standby or display column.
        if (type == 1)
        {
            pointType = isStandBy ? (PointType)cannonRes.standByPoint : (PointType)cannonRes.displayPoint;
        }
        else if (type == 2)
        {
            pointType = isStandBy ? (PointType)cannonRes.standByEffectNewPoint : (PointType)cannonRes.displayEffectNewPoint;
        }
        else if (type == 3)
        {
            pointType = PointType.Body;
        }
        e.SetParent(model.transform.GetChild(0).Find(checkEffectParent(pointType)));
        e.localPosition = new Vector3(0, 0, 0);
        e.localRotation = new Quaternion(0, 0, 0, 0);
        e.localScale = new Vector3(1, 1, 1);
        this.effect.Add(e);
    }
    /// <summary>
    /// 获取挂载点
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    private string checkEffectParent(PointType v)
    {
        // Head maps to a bone path and Hulu to Bone012. Body and any unlisted type give an empty
        // path.
        switch (v)
        {
            case PointType.Head:
                return "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head";
            case PointType.Body:
                return string.Empty;
            case PointType.Hulu:
                return "Bone012";
        }
        return string.Empty;
    }

    /// <summary>
    /// Write-only setter that changes id without loading, which affects LoadModel's repeat check
    /// and the id 6 and 7 branches.
    /// </summary>
    public int ID { set { id = value; } }

    private void OnPlay(object para)
    {
        Play();
        // The timer was added with repeat 0, which keeps it firing, so it is removed after the
        // first call.
        Timers.inst.Remove(OnPlay);
    }

    private void OnAniOver()
    {
        // The lock is cleared before playAnim, or the standby request would return at once.
        DestroyEffectTrans();
        isShowPaoDan = false;
        playAnim(cannonRes.standByAct, cannonRes.standByEffect, cannonRes.standByEffectNew, true);
    }
    private void OnHlwActive()
    {
        model.transform.GetChild(0).Find("Huluwa").GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_Value", 1f);
    }

    private void OnHlDisable()
    {
        // The id check leaves the material alone when a different model was loaded during the 2.07
        // s delay.
        if (id == 6)
        {
            model.transform.GetChild(0).Find("Huluwa").GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_Value", 0f);
        }
    }
}
