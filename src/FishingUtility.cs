/// <summary>
/// Helpers and shared state of the game: the guide's progress, the battle's seats and fish.
/// </summary>
public partial class FishingUtility
{
    /// <summary>
    /// The new player guide's step; 999 or more means the guide is finished.
    /// </summary>
    public static int guideProgress;

    /// <summary>
    /// Seconds from now until the clock time of t today (its date is not used); negative once
    /// that time of day has passed.
    /// </summary>
    public static int GetTimeNowFromClock(System.DateTime t)
    {
        return (int)(t.TimeOfDay - System.DateTime.Now.TimeOfDay).TotalSeconds;
    }

    /// <summary>
    /// Seconds from now until the clock time of t tomorrow: the rest of today from 0 o'clock on.
    /// </summary>
    public static int GetTimeCDFrom0Clock(System.DateTime t)
    {
        return (int)((System.DateTime.Today.AddDays(1) - System.DateTime.Now) + t.TimeOfDay).TotalSeconds;
    }

    /// <summary>
    /// The icon of a currency, which is the picture of its item (moneyId is its PropID).
    /// </summary>
    public static string GetMoneyIconUrl(int moneyId)
    {
        return string.Format("ui://HuluUi/{0}", LoadTables.GetInstance().GetValue<PropTable>(moneyId).Pic);
    }

    /// <summary>
    /// A count of seconds as hh:mm:ss.
    /// </summary>
    public static string GetCountDown(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// The count of a list from the server; 0 when it is missing.
    /// </summary>
    public static int GetListCount<T>(System.Collections.Generic.List<T> list)
    {
        return list == null ? 0 : list.Count;
    }

    /// <summary>
    /// The child reached from root through the names in path, one level each.
    /// </summary>
    public static FairyGUI.GObject GetFGuiChild(FairyGUI.GComponent root, System.Collections.Generic.List<string> path)
    {
        FairyGUI.GObject child = root;
        for (int i = 0; i < path.Count; i++)
        {
            child = child.asCom.GetChild(path[i]);
        }
        return child;
    }

    /// <summary>
    /// 屏幕内活着的鱼（CheckRendering 维护），子弹与技能只打这些鱼
    /// </summary>
    public static System.Collections.Generic.List<FishProp> allScreenFishProps = new System.Collections.Generic.List<FishProp>();

    /// <summary>
    /// 子弹的点（世界坐标）是否有落在鱼的某个碰撞盒上的，按主相机的屏幕坐标比较
    /// </summary>
    public static bool IsHitFish(UnityEngine.BoxCollider[] fishBoxColliders, UnityEngine.Vector3[] points)
    {
        for (int i = 0; i < fishBoxColliders.Length; i++)
        {
            UnityEngine.Rect rect = GetScreenRect(fishBoxColliders[i]);
            for (int j = 0; j < points.Length; j++)
            {
                if (rect.Contains(UnityEngine.Camera.main.WorldToScreenPoint(points[j])))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 碰撞盒八个角在主相机屏幕上围成的矩形
    /// </summary>
    private static UnityEngine.Rect GetScreenRect(UnityEngine.BoxCollider box)
    {
        UnityEngine.Vector3 min = new UnityEngine.Vector3(float.MaxValue, float.MaxValue), max = new UnityEngine.Vector3(float.MinValue, float.MinValue);
        for (int i = 0; i < 8; i++)
        {
            UnityEngine.Vector3 corner = box.center + UnityEngine.Vector3.Scale(box.size * 0.5f, new UnityEngine.Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
            UnityEngine.Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(box.transform.TransformPoint(corner));
            min = new UnityEngine.Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y));
            max = new UnityEngine.Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y));
        }
        return new UnityEngine.Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }

    /// <summary>
    /// 以 pos 为中心、宽 width 高 height（世界单位）的范围碰到的屏幕内活着的鱼
    /// </summary>
    public static System.Collections.Generic.List<FishProp> GetHitFishes(UnityEngine.Vector3 pos, float width, float height)
    {
        UnityEngine.Vector3 a = UnityEngine.Camera.main.WorldToScreenPoint(pos - new UnityEngine.Vector3(width / 2, height / 2));
        UnityEngine.Vector3 b = UnityEngine.Camera.main.WorldToScreenPoint(pos + new UnityEngine.Vector3(width / 2, height / 2));
        var hitFishes = new System.Collections.Generic.List<FishProp>();
        foreach (FishProp fishProp in allScreenFishProps)
        {
            if (!fishProp.isAlive)
            {
                continue;
            }
            foreach (UnityEngine.BoxCollider box in fishProp.fishBoxColliders)
            {
                UnityEngine.Rect r = GetScreenRect(box);
                if (r.x <= System.Math.Max(a.x, b.x) && r.x + r.width >= System.Math.Min(a.x, b.x) && r.y <= System.Math.Max(a.y, b.y) && r.y + r.height >= System.Math.Min(a.y, b.y))
                {
                    hitFishes.Add(fishProp);
                    break;
                }
            }
        }
        return hitFishes;
    }

    /// <summary>
    /// 屏幕内活着的鱼的 uid（全屏技能）
    /// </summary>
    public static uint[] GetAllScreenFishUids()
    {
        return allScreenFishProps.FindAll(fishProp => fishProp.isAlive).ConvertAll(fishProp => System.Convert.ToUInt32(fishProp.ID)).ToArray();
    }

    /// <summary>
    /// skillIDs 中第一个有 effect 效果的技能，没有为 -1
    /// </summary>
    public static int GetSkillID(int[] skillIDs, SkillEffect effect)
    {
        foreach (int skillID in skillIDs)
        {
            if (LoadTables.GetInstance().GetValue<SkillTable>(skillID).HasEffect(effect))
            {
                return skillID;
            }
        }
        return -1;
    }

    /// <summary>
    /// 路径的上下镜像：isYMirror 时每个点的 y 取反，总是返回新数组
    /// </summary>
    public static UnityEngine.Vector3[] GetYMirrorTargetVec3Array(UnityEngine.Vector3[] src, bool isYMirror)
    {
        UnityEngine.Vector3[] result = new UnityEngine.Vector3[src.Length];
        for (int i = 0; i < src.Length; i++)
        {
            result[i] = src[i];
            if (isYMirror)
            {
                result[i].y *= -1;
            }
        }
        return result;
    }

    /// <summary>
    /// 清掉屏幕上所有子弹：飞着的回收到对象池，各炮台的子弹记录清空
    /// </summary>
    public static void ClearBullets()
    {
        foreach (BulletCount bulletCount in SingletonListMgr<BulletCount>.Instance.GetList())
        {
            foreach (UnityEngine.GameObject bullet in bulletCount.bullets.Values)
            {
                if (bullet != null && PrefabPoolingSystem.CanDespawn(bullet))
                {
                    bullet.GetComponent<DetectTrigger>().Despawn();
                }
            }
            bulletCount.bullets.Clear();
            bulletCount.count = 0;
        }
    }
}
