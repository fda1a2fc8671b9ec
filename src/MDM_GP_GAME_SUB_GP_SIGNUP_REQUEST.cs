/*
 * Logs the request and sends it on the plaza link as one message; the same call with signup false
 * cancels an earlier sign-up for that group.
 */
using UnityEngine;

/// <summary>
/// 报名进入房间组（大厅连接）：组 ID、入场道具、报名还是取消，以及带入的炮台（最多 4 门，空位为 0）
/// </summary>
public class MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST
{
    public ushort GroupID;
    public byte EntryItem;
    public bool Signup;
    /// <summary>
    /// Four zeroed slots by default, but SignupRequest assigns the caller's array reference as it
    /// is, so neither its length nor its contents are checked or copied.
    /// </summary>
    public int[] Cannons = new int[4];

    /// <summary>
    /// 在大厅连接上发送报名；signup 为 false 时取消报名
    /// </summary>
    public static void SignupRequest(ushort groupID, byte entryItem, bool signup, int[] cannons)
    {
        Debug.Log("SignupRequest group " + groupID + " entry " + entryItem + " signup " + signup);
        // Fails with a NullReferenceException if the plaza link has not been created yet, since
        // PlazaNetwork is used without a null check.
        Network.PlazaNetwork.SendNetWorkMessage(new MDM_GP_GAME_SUB_GP_SIGNUP_REQUEST { GroupID = groupID, EntryItem = entryItem, Signup = signup, Cannons = cannons });
    }
}
