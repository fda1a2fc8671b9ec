/*
 * Declares the payload records for socket buffers, network message events and game logic events,
 * each tagged with its command or event enum.
 */
using System;
using UnityEngine;


public enum eGameLogicEventType
{
    NoticeInfo = 0,
}

[Serializable]
public struct sSocketData
{
    public byte[] _data;
    public eProtocalCommand _protocallType;
    public int _buffLength;
    public int _dataLength;
}

public struct sEvent_NetMessageData
{
    public eProtocalCommand _eventType;
    public byte[] _eventData;
}

public struct sEvent_GameLogicData
{
    public eGameLogicEventType _eventType;
    public object _eventData;
}
