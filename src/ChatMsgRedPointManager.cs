/*
 * Keeps one red-point flag per chat group and reports whether any group currently shows one.
 * GetTopLevelRedPointState returns false when nothing has been recorded.
 */
using System.Collections.Generic;
using UnityEngine;

//数据保存，如果只需要修改红点状态，删除此处代码
public class ChatMsgRedPointManager
{
    private Dictionary<ChatGroupID, bool> chatGroupRedPointStates = new Dictionary<ChatGroupID, bool>();


    public void Modify(ChatMsgRedPoint _chatMsgRedPoint)
    {
        // A repeated group ID overwrites the earlier flag rather than making Add throw.
        if (!chatGroupRedPointStates.ContainsKey(_chatMsgRedPoint.chatGroupID))
        {
            chatGroupRedPointStates.Add(_chatMsgRedPoint.chatGroupID, _chatMsgRedPoint.show);
        }else
        {
            chatGroupRedPointStates[_chatMsgRedPoint.chatGroupID] = _chatMsgRedPoint.show;
        }
    }



    public bool GetTopLevelRedPointState()
    {
        foreach(var pair in chatGroupRedPointStates)
        {
            if (pair.Value == true)
                return true;
        }
        return false;
    }
}
