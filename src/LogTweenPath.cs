using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#if UNITY_EDITOR
using UnityEditor;
using DG.Tweening;
#endif

public class LogTweenPath : MonoBehaviour
{
#if UNITY_EDITOR



    public TraceTable traceTable;
    public CrowdPositionsTable crowdPositionsTable;
    public int crowdID;
    static List<string> traceTablesCs = new List<string>();
    static List<string> crowdsTablesCs = new List<string>();

    public static List<int> traceJsonIDs = new List<int>();
    public static List<int> crowdPositionsJsonIDs = new List<int>();

    [NonSerialized]
    public bool PathIsYMirror;

    void Awake()
    {
        traceTable.pathes = GetComponent<DOTweenPath>().wps;//path
        traceTable.pointOfBirth = this.gameObject.transform.localPosition;//其实是转换后的Pos。
        GetComponent<DOTweenPath>().pathColor = Color.green;
        GetComponent<DOTweenPath>().DOPause();
    }



    void Start()
    {
        if (LogParams()) return;


        //------------------------------ 0. 复制一份对方的路径 ---------------------------------------
        if (PathIsYMirror == false)
        {
            GameObject mirror = GameObject.Instantiate(this.gameObject);
            var log = mirror.GetComponent<LogTweenPath>();
            log.PathIsYMirror = true;
            mirror.GetComponent<DOTweenPath>().DOPause();
            mirror.transform.parent = this.gameObject.transform.parent;
            mirror.transform.position = FishingUtility.GetYMirrorTargetVec3(this.gameObject.transform.position, true);
        }


        //------------------------------ 1. 设置root lookAt  ---------------------------------------
        if (traceTable.lookAt != LookAtType.nothing)
        {
            Vector3 vec3 = traceTable.pathes[0];
            if (PathIsYMirror)
            {
                //need YMirror
                vec3.y *= -1;
            }
            this.gameObject.transform.LookAt(vec3, FishingUtility.GetLookAt(traceTable.lookAt));
        }

        //------------------------------ 1. 显示轨迹信息  ---------------------------------------
        mShowTraceInfo();//显示轨迹信息

        //------------------------------ 1. 生成trace.json  ---------------------------------------
        if (mCreateTraceJsonStr())
        {
            //------------------------------ 2. 生成crowdPositions.json  ---------------------------------------
            if (mCreateCrowdPositionsJsonStr())
            {
                //------------------------------ 3. 生成tweenscripts  ---------------------------------------
                mCreateTweenScript();
            }
        }

        mChangeYMirrorAlpha();
    }




    //(1)保存.json的json文件
    bool mCreateTraceJsonStr()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            //每个root只能管理一种鱼的轨迹。应该是根据子对象名称，找到配置表id
            string resPropId = this.gameObject.transform.GetChild(i).name;
            traceTable.fishResourceIDs.Add(Convert.ToInt32(resPropId));
        }
        string jsonStr = JsonUtility.ToJson(traceTable);
        mShowLog("<color=#FF0000>" + jsonStr + "</color>");
        if (!PathIsYMirror)
        {
            traceTablesCs.Add(jsonStr);
            if (traceJsonIDs.Contains(traceTable.traceID))
            {
                Debug.LogError("traceID: " + traceTable.traceID + " 重复");
                return false;
            }
            else
            {
                traceJsonIDs.Add(traceTable.traceID);
            }
        }



        //name动作
        for (int i = 0; i < traceTable.tracePoses.Count; i++)
        {
            StartCoroutine(mShowFishAniClip(traceTable.tracePoses[i].duration));//鱼游玩轨迹后，进入跟idle延时，播放展示动画
        }
        return true;
    }

    //(2)保存.json的json文件
    bool mCreateCrowdPositionsJsonStr()
    {
        mShowLog("2. crowd_positions.json");
        crowdPositionsTable.positionID = crowdID;//传参
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            crowdPositionsTable.offsets.Add(this.gameObject.transform.GetChild(i).localPosition);
        }
        string jsonStr2 = JsonUtility.ToJson(crowdPositionsTable);
        mShowLog("<color=#FF0000>" + jsonStr2 + "</color>");

        if (!PathIsYMirror)
        {
            crowdsTablesCs.Add(jsonStr2);

            if (crowdPositionsJsonIDs.Contains(crowdPositionsTable.positionID))
            {
                Debug.LogError("crowdID: " + crowdPositionsTable.positionID + " 重复");
                return false;
            }

            if (crowdPositionsTable.positionID != 0)
            {
                crowdPositionsJsonIDs.Add(crowdPositionsTable.positionID);
            }

            if (crowdsTablesCs.Count == EditorSelectTotalCount.totalSelectCount)
            {
                WriteCopyFile(TranslateIntoString(traceTablesCs), "traceJsonForCopy.txt");
                WriteCopyFile(TranslateIntoString(crowdsTablesCs), "crowdPositionsJsonForCopy.txt");
            }
        }
        return true;
    }

    void mCreateTweenScript()
    {
        FishInitTweenPath fishInitTweenPath = this.gameObject.AddComponent<FishInitTweenPath>();
        fishInitTweenPath.traceTable = traceTable;
        fishInitTweenPath.crowdPositionsTable = crowdPositionsTable;
        fishInitTweenPath.PathIsYMirror = PathIsYMirror;
    }

    private static void WriteCopyFile(string outStr, string fileName)
    {
        string file = Application.dataPath + "/PlayGround/" + fileName;
        System.IO.StreamWriter outfile = new System.IO.StreamWriter(file);
        outfile.Write(outStr);
        outfile.Close();

        RunCmd(file);//自动打开txt
    }




    private static string TranslateIntoString(List<string> traceTablesCs)
    {
        string outStrTrace = string.Empty;
        for (int i = 0; i < traceTablesCs.Count; i++)
        {
            outStrTrace += traceTablesCs[i] + ",\r\n";
        }
        return outStrTrace;
    }

    private static void RunCmd(object cmd)
    {
        System.Diagnostics.Process proc = new System.Diagnostics.Process();
        proc.StartInfo.FileName = cmd.ToString();
        proc.StartInfo.UseShellExecute = true;

        proc.Start();
        proc.Close();
    }

    //(1)镜像路线上的生物，mat.SetFloat("_Intensity", 0.5f);
    void mChangeYMirrorAlpha()
    {
        int childCount = this.gameObject.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (PathIsYMirror)
            {
                var body = this.gameObject.transform.GetChild(i).gameObject;
                var skinnedMeshRender = body.GetComponentInChildren<SkinnedMeshRenderer>();
                Material mat = skinnedMeshRender.materials[0];
                mat.SetFloat("_Intensity", 0.5f);
            }
        }
    }




    void mShowLog(string log)
    {
        if (PathIsYMirror == false)
            Debug.Log(log);
    }

    //生物展示动作
    IEnumerator mShowFishAniClip(float duration)
    {
        yield return new WaitForSeconds(duration);
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            string action = LoadTables.GetInstance().GetValue<FishResPropTable>(traceTable.fishResourceIDs[i]).ShowState;//展示 动画
            if (action != null)
            {
                this.gameObject.transform.GetChild(i).GetComponent<Animator>().Play(action, 0, 0f);
            }
            else
                mShowLog(this.gameObject.transform.GetChild(i).name + "没有展示动作");
        }
    }

    bool LogParams()
    {
        if (traceTable.pathes.Count < 1)
        {
            Debug.LogError("路径最少需2个点（含出生点）");
            return true;
        }

        if (traceTable.duration == 0)
        {
            Debug.LogError("总时间，必须大于0");
            return true;
        }

        List<TracePoseTable> poses = traceTable.tracePoses;
        for (int i = 0; i < poses.Count; i++)
        {
            if (poses[i].duration == 0)
            {
                Debug.LogError("pose duration 必须大于0");
                return true;
            }
        }

        if (crowdPositionsTable.isFollow && crowdPositionsTable.isIndependentPath)
        {
            Debug.LogError("不能同时选中跟随和独立路径");
            return true;
        }

        return false;
    }

    void mShowTraceInfo()
    {
        float wholePath = 0;

        var pathesCopy = new Vector3[traceTable.pathes.Count + 1];
        traceTable.pathes.CopyTo(pathesCopy);
        pathesCopy[pathesCopy.Length - 1] = traceTable.pointOfBirth;

        for (int i = 1; i < pathesCopy.Length; i++)
        {
            wholePath += Vector3.Distance(pathesCopy[i], pathesCopy[i - 1]);
        }

        string str = "点个数（含出生点）：" + pathesCopy.Length + " ,总长度：" + wholePath + " ,分段长度/百分比：";
        for (int i = 1; i < pathesCopy.Length; i++)
        {
            float dis = Vector3.Distance(pathesCopy[i], pathesCopy[i - 1]);

            str += dis + " / " + dis / wholePath * 100 + "%";
            if (i < pathesCopy.Length - 1)
                str += " , ";
        }

        mShowLog("<color=#DDFF00>" + "-- root name: " + this.gameObject.name + "（绿色路线是设计的路线，clone出的鱼/鱼群会变红）</color>");
        mShowLog("1. trace.json , " + str);
    }





    private void OnDrawGizmos()
    {
        fov = Camera.main;
        camollTransform = fov.transform;

        if (IsShowCorner)
            ShowCorner();
    }
    public bool IsShowCorner = true;
    private float DISTANCE = 8.5f;
    Camera fov;
    Transform camollTransform;
    void ShowCorner()
    {
        var dots = CalcFovCorner(DISTANCE);
        var camlPos = UnityEngine.Camera.main.gameObject.transform.position;
        Debug.DrawLine(dots[0], dots[1], Color.green);
        Debug.DrawLine(dots[1], dots[3], Color.red);
        Debug.DrawLine(dots[3], dots[2], Color.yellow);
        Debug.DrawLine(dots[2], dots[0], Color.blue);
        Gizmos.DrawRay(camlPos, (dots[0] - camlPos) * 999);
        Gizmos.DrawRay(camlPos, (dots[1] - camlPos) * 999);
        Gizmos.DrawRay(camlPos, (dots[2] - camlPos) * 999);
        Gizmos.DrawRay(camlPos, (dots[3] - camlPos) * 999);

        Vector3 centerMid = new Vector3();
        centerMid.x = dots[0].x + (dots[1].x - dots[0].x) / 2;
        centerMid.Set(centerMid.x, dots[0].y + (dots[2].y - dots[0].y) / 2, dots[0].z);
        Gizmos.DrawRay(camlPos, (centerMid - camlPos) * 999);
    }

    Vector3[] CalcFovCorner(float distance)
    {
        Vector3[] dots = new Vector3[4];

        float halfFOV = (fov.fieldOfView * 0.5f) * Mathf.Deg2Rad;
        float aspect = fov.aspect;
        float height = distance * Mathf.Tan(halfFOV);
        float width = height * aspect;
        //dot0-dot3对应左下-右上    
        dots[0] = camollTransform.position - (camollTransform.right * width);
        dots[0] += camollTransform.up * height;
        dots[0] += camollTransform.forward * distance;

        dots[1] = camollTransform.position + camollTransform.right * width;
        dots[1] += camollTransform.up * height;
        dots[1] += camollTransform.forward * distance;

        dots[2] = camollTransform.position - camollTransform.right * width;
        dots[2] -= camollTransform.up * height;
        dots[2] += camollTransform.forward * distance;

        dots[3] = camollTransform.position + camollTransform.right * width;
        dots[3] -= camollTransform.up * height;
        dots[3] += camollTransform.forward * distance;

        return dots;
    }




#endif
}
