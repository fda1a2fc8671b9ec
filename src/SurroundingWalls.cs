/*
 * Keeps four trigger boxes on the edges of the main camera's view at a given depth. Build can run
 * again, and then it only moves and resizes the walls it made before.
 */
using UnityEngine;

/// <summary>
/// 渔场四周的墙：子弹碰到上下墙、左右墙时反弹。墙按主相机在子弹平面（深度 depth）上的可视范围放置
/// </summary>
public static class SurroundingWalls
{
    public static GameObject floorWall;
    public static GameObject ceilWall;
    public static GameObject leftWall;
    public static GameObject rightWall;

    /// <summary>
    /// 建好四面墙（已有时只调整位置）
    /// </summary>
    public static void Build(float depth)
    {
        // The screen corners (0,0) and (width,height), projected to depth, give the view's world
        // rectangle. For example, min (-8,-5) and max (8,5) give center (0,0) and size (16,10).
        Vector3 min = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, depth));
        Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
        Vector3 center = (min + max) / 2;
        Vector3 size = max - min;
        // Each wall is 1 unit thick across its edge, spans the view along it and is 100 deep in z,
        // centred on that edge.
        floorWall = Wall(floorWall, "floorWall", new Vector3(center.x, min.y, center.z), new Vector3(size.x, 1, 100));
        ceilWall = Wall(ceilWall, "ceilWall", new Vector3(center.x, max.y, center.z), new Vector3(size.x, 1, 100));
        leftWall = Wall(leftWall, "leftWall", new Vector3(min.x, center.y, center.z), new Vector3(1, size.y, 100));
        rightWall = Wall(rightWall, "rightWall", new Vector3(max.x, center.y, center.z), new Vector3(1, size.y, 100));
    }

    private static GameObject Wall(GameObject wall, string name, Vector3 pos, Vector3 size)
    {
        if (wall == null)
        {
            wall = new GameObject(name);
            // A trigger reports contact without pushing bodies apart.
            wall.AddComponent<BoxCollider>().isTrigger = true;
        }
        wall.transform.position = pos;
        wall.GetComponent<BoxCollider>().size = size;
        return wall;
    }
}
