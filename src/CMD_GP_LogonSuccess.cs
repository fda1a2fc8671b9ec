/*
 * Holds the plaza server's login-success reply for the player account: identity, currencies, game
 * progress, a web token and timing values. FromByteBuffer fills every field by reading the buffer
 * strictly in declaration order. Adding, removing or reordering a read would shift every field
 * after it.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
	public class CMD_GP_LogonSuccess
	{
		public ushort wFaceID;				
		public byte cbGender;				
		public byte cbMember;
		public uint dwUserID;							
		public uint dwGameID;				
		public uint dwExperience;
		public uint dwCustomFaceVer;
		public byte cbMoorMachine;			
		public long lGameGold;
		public long lGameJH;
		public long lGameHP;
		public long lGameTS;
		public long lGameLV;
		public long lGameLVExp;
		public long lGameDN;
		public long lGameCREDIT;
		public long lGameVIPLV;					
		public long lGameVIPEXP;
		public long lGameRatio;	
		public long lGameUserButtle;
		public long lMonsterEnterNum;	
		public long lCatchFishTimes;
		public int[] catchFishNum = new int[3];
		public string szNickname  = new string(new char[32]);
		public long lBankGold;		
		public long lGoldIngots;
		public byte[] cbWebToken = new byte[16];
		public long lServerTime;		
		public uint dwGameLogonTimes;
		public long lLastLogonDate;
		public byte bReUpdateToGame865;				
		public byte[] cbReserve = new byte[3];	

	public void FromByteBuffer(ByteBuffer buffer)
	{
		wFaceID = buffer.readUInt16();
		cbGender= buffer.readUInt8();
		cbMember= buffer.readUInt8();
		dwUserID = buffer.readUInt32();
		dwGameID= buffer.readUInt32();
		dwExperience = buffer.readUInt32();
		dwCustomFaceVer = buffer.readUInt32();
		cbMoorMachine = buffer.readUInt8();
		lGameGold = buffer.readInt64();
		lGameJH = buffer.readInt64();
		lGameHP = buffer.readInt64();
		lGameTS = buffer.readInt64();
		lGameLV = buffer.readInt64();
		lGameLVExp = buffer.readInt64();
		lGameDN = buffer.readInt64();
		lGameCREDIT = buffer.readInt64();
		lGameVIPLV = buffer.readInt64();
		lGameVIPEXP = buffer.readInt64();
		lGameRatio = buffer.readInt64();
		lGameUserButtle = buffer.readInt64();
		lMonsterEnterNum = buffer.readInt64();
		lCatchFishTimes = buffer.readInt64();
		// The three catch counts are read as consecutive 32-bit integers.
		for (int i = 0; i < catchFishNum.Length; i++) {
			catchFishNum [i] = buffer.readInt32 ();
		}
		// ParseBytes gets the raw array and the current read position, not the buffer itself. The
		// 32 readInt8 calls that follow are what move the read position past the nickname bytes.
		szNickname = ProtoManager.ParseBytes (32, buffer.data, buffer.rpos);
		for (int i = 0; i < 32; i++) {
			buffer.readInt8 ();
		}
		lBankGold = buffer.readInt64();
		lGoldIngots = buffer.readInt64();
		for (int i = 0; i < cbWebToken.Length; i++) {
			cbWebToken [i] = buffer.readUInt8 ();
		}

		lServerTime = buffer.readInt64();
		dwGameLogonTimes= buffer.readUInt32();
		lLastLogonDate = buffer.readInt64();
		bReUpdateToGame865= buffer.readUInt8();
		// The reserve bytes are read so the read position ends after the whole record.
		for (int i = 0; i < cbReserve.Length; i++) {
			cbReserve [i] = buffer.readUInt8 ();
		}
	}
	}
