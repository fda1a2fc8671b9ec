/*
 * Plain field holders for a whisper chat message and a player's gold, ingot, bank and experience
 * amounts.
 */
using UnityEngine;
public class CMD_GR_Wisper
{
public ushort wChatLength;
public uint crFontColor;
public uint dwSendUserID;
public uint dwTargetUserID;

/// <summary>
/// Starts as 128 null characters until a message is assigned.
/// </summary>
public string szChatMessage = new string((char)0,128);
}
public class CMD_GP_MatchFortuneInfo
{
public long lGameGold;
public long lGoldIngots;
public long lBankGold;
public uint lExperience;
public byte[] cbReserve = new byte[16];
}
