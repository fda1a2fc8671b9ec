/*
 * Drives scene parts of the game frame by frame through Player.Frames and checks the results: fish
 * on trace paths, a crowd whose fish set off in turn, pooled bullets that hit a fish or bounce off
 * a side wall, and a frame battle that applies a hit. FishOnScreen and Fire put a fish and a
 * bullet into the shared lists the battle reads. NewScene clears those lists and rebuilds the
 * walls before each bullet test, so one test's pool and fish do not carry into the next.
 */
using System.Collections.Generic;
using PvpFight35;
using UnityEngine;
using Xunit;
using static TestGame;

public class SceneTests
{
    /// <summary>
    /// The points are copied into a new list, so the trace does not hold the caller's array.
    /// </summary>
    static TraceTable Trace(float duration, params Vector3[] points)
    {
        return new TraceTable { duration = duration, pathes = new List<Vector3>(points) };
    }

    /// <summary>
    /// A fish swims its path frame by frame and starts it again at the end; a mirrored path is
    /// swum upside down.
    /// </summary>
    [Fact]
    public void FishSwimsItsPathFrameByFrameAndStartsItAgainAtTheEnd()
    {
        GameObject fish = new GameObject("fish");
        FishInitTweenPath path = fish.AddComponent<FishInitTweenPath>();
        path.traceTable = Trace(2f, new Vector3(10, 6, 0));
        GameObject mirrored = new GameObject("mirrored");
        FishInitTweenPath other = mirrored.AddComponent<FishInitTweenPath>();
        other.traceTable = Trace(2f, new Vector3(10, 6, 0));
        other.PathIsYMirror = true;

        // One frame runs first, so the start positions are read after the path has placed both
        // fish.
        Player.Frames(1);
        Vector3 start = fish.transform.position, otherStart = mirrored.transform.position;
        Player.Frames(30);
        // Thirty frames bring the fish halfway along its two-second path: 5 of 10 in x and 3 of 6
        // in y; the mirrored fish goes 3 down instead.
        Assert.Equal(5f, fish.transform.position.x - start.x, 3);
        Assert.Equal(3f, fish.transform.position.y - start.y, 3);
        Assert.Equal(-3f, mirrored.transform.position.y - otherStart.y, 3);
        Player.Frames(45);
        // After 75 frames in all, the path has passed its end and started again, so x is back
        // between 2 and 3.
        Assert.InRange(fish.transform.position.x, 2f, 3f);
    }

    [Fact]
    public void FollowingFishLeaveTheCrowdAndSetOffOneAfterAnother()
    {
        GameObject crowd = new GameObject("crowd");
        GameObject first = new GameObject("first"), second = new GameObject("second");
        first.transform.SetParent(crowd.transform);
        second.transform.SetParent(crowd.transform);
        second.transform.localPosition = new Vector3(0, 3, 0);
        FishInitTweenPath path = crowd.AddComponent<FishInitTweenPath>();
        path.traceTable = Trace(1f, new Vector3(10, 0, 0));
        path.crowdPositionsTable = new CrowdPositionsTable { isFollow = true, followInterval = 0.5f };

        // After twelve frames, short of the 0.5 follow interval, both fish have left the crowd but
        // only the first has moved; twelve more frames set the second one off.
        Player.Frames(12);
        Assert.Equal(0, crowd.transform.childCount);
        Assert.Null(second.transform.parent);
        Assert.True(first.transform.position.x > 2f);
        Assert.Equal(Vector3.zero, second.transform.position);
        Player.Frames(12);
        Assert.True(second.transform.position.x > 0f);
    }

    /// <summary>
    /// A fish model on screen, registered as the battle registers it.
    /// </summary>
    static FishProp FishOnScreen(string uid, Vector3 at)
    {
        GameObject fishGo = LoadPrefabFactory.Load3DPrefab("fish01");
        fishGo.transform.position = at;
        // The 2-unit box is what the bullet test's bullet runs into.
        BoxCollider box = fishGo.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 2, 2);
        FishProp fishProp = new FishProp { ID = uid, fishKindID = 1, fishGo = fishGo, fishBoxColliders = new[] { box }, maxBlood = 10, curBlood = 10 };
        // Battle code finds fish on screen through this list, which NewScene clears.
        FishingUtility.allScreenFishProps.Add(fishProp);
        return fishProp;
    }

    /// <summary>
    /// A bullet of another player's cannon, spawned and set off as the battle fires it.
    /// </summary>
    static GameObject Fire(ushort uniqueChairID, int bulletID, Vector3 from, Vector3 velocity)
    {
        GameObject bullet = PrefabPoolingSystem.Spawn("bullet01", true, from, Quaternion.identity);
        bullet.SetActive(true);
        DetectTrigger dt = bullet.GetComponent<DetectTrigger>();
        dt.uniqueChairID = uniqueChairID;
        dt.cannonID = 1;
        dt.bulletID = bulletID;
        dt.beforeFloorOrCeil = SurroundingWalls.floorWall;
        // Bullets are grouped under the chair's first configured cannon ID; the group is made on
        // the first shot if it is missing.
        BulletCount bulletCount = SingletonListMgr<BulletCount>.Instance.GetItem(Main.uChairIdCannonIdConfig[uniqueChairID][0]);
        if (bulletCount == null)
        {
            bulletCount = new BulletCount { ID = Main.uChairIdCannonIdConfig[uniqueChairID][0] };
            SingletonListMgr<BulletCount>.Instance.Add(bulletCount);
        }
        // The hit removes this entry, as the bullet test checks.
        bulletCount.bullets[bulletID] = bullet;
        bullet.GetComponent<Rigidbody>().velocity = velocity;
        return bullet;
    }

    static void NewScene()
    {
        Reset();
        PrefabPoolingSystem.Reset();
        FishingUtility.allScreenFishProps.Clear();
        // Rebuilds the walls at 100, which the bounce test reads its left wall from.
        SurroundingWalls.Build(100f);
    }

    [Fact]
    public void BulletThatReachesAFishOnScreenGoesBackToThePoolAndServesTheNextShot()
    {
        NewScene();
        FishProp fish = FishOnScreen("7", Camera.main.transform.position + new Vector3(0, 2, 100));
        GameObject bullet = Fire(2, 5, Camera.main.transform.position + new Vector3(0, -2, 100), new Vector3(0, 30, 0));

        // The bullet starts 4 below the fish's centre, and the fish's box begins 1 below it, so at
        // 30 upward it is still flying after two frames and has been taken back to the pool after
        // six.
        Player.Frames(2);
        Assert.True(bullet.activeSelf);
        Player.Frames(4);
        Assert.False(bullet.activeSelf);
        Assert.Equal(FishingBattleUI.HIDE_POS, bullet.transform.position);
        Assert.False(SingletonListMgr<BulletCount>.Instance.GetItem(Main.uChairIdCannonIdConfig[2][0]).bullets.ContainsKey(5));

        // Getting the same object back shows that the next shot reuses the pooled bullet.
        Assert.Same(bullet, Fire(2, 6, Vector3.zero, Vector3.zero));
        // Clearing the list in NewScene does not hide the model, so it is hidden here.
        fish.fishGo.SetActive(false);
    }

    [Fact]
    public void BulletBouncesOffASideWallOnceAndFliesBack()
    {
        NewScene();
        Vector3 left = SurroundingWalls.leftWall.transform.position;
        GameObject bullet = Fire(2, 8, left + new Vector3(2, 0, 0), new Vector3(-30, 3, 0));

        // The bullet starts 2 to the right of the wall and flies left at 30, so within four frames
        // its x velocity has turned positive; ten frames later it is unchanged, so it bounced only
        // once.
        Player.Frames(4);
        Rigidbody body = bullet.GetComponent<Rigidbody>();
        Assert.Equal(new Vector3(30, 3, 0), body.velocity);
        Player.Frames(10);
        Assert.Equal(new Vector3(30, 3, 0), body.velocity);
        Assert.True(bullet.transform.position.x > left.x + 2);
    }

    [Fact]
    public void FrameBattlePlaysEachHitAtItsTickAndEndsWhenEveryRoleIsDone()
    {
        Reset();
        UIManager.Instance.ShowUIForms("gameui_pvp");
        roleInfo roles = new roleInfo { rolePointInfo = new List<rolePoint>
        {
            new rolePoint { userId = 1, roleId = 1, roleBlood = 100, bloodLimit = 100, yRole = -11 },
            new rolePoint { userId = 2, roleId = 2, roleBlood = 50, bloodLimit = 50, yRole = 11 },
        } };
        // A single hit of -50 from role 1 on role 2, whose 50 blood it empties.
        SkillInfo hit = new SkillInfo(3) { aRoleInfo = new rolePoint { userId = 1, roleId = 1 } };
        hit.bRoleInfo.Add(new impactPoint { userId = 2, roleId = 2, hpChange = -50 });
        AttackAction action = new AttackAction();
        action.skillInfos.Add(hit);
        AttackScene scene = new AttackScene();
        scene.attackAction.Add(action);

        // The data is set, then the scene is loaded, then the battle is started, in that order.
        EntityManager.Inst.SetPvpBattleData(roles, scene, 1);
        EntityManager.Inst.LoadRealSceneData();
        EntityManager.Inst.StartFramePvpBattle();
        BattleEntity target = EntityManager.getEntityFromId(2, 2);
        Player.Frames(2);
        Assert.Equal(50, target.hp);
        // After two frames the hit has not landed; after two more, role 2 is at 0 and the right
        // side's blood total is 0, which ends the battle.
        Assert.False(EntityManager.Inst.BattleIsEnd());

        Player.Frames(2);
        Assert.Equal(0, target.hp);
        Assert.Equal(0, EntityManager.Inst.pvpValBloodR);
        Assert.True(EntityManager.Inst.BattleIsEnd());
        Player.Frames(40);
        Assert.False(target.gameObject.activeSelf);

        Player.Frames(30);
        // Clears the battle flag and closes both forms, so no battle or form carries into a later
        // test.
        EntityManager.START = false;
        UIManager.Instance.CloseOrReturnUIForms("End_lose_biwu");
        UIManager.Instance.CloseOrReturnUIForms("gameui_pvp");
    }
}
