/*
 * Builds and sends an account-and-password login request to the plaza server. Send records the
 * login type first, then fills the version and credential fields and passes the message to the
 * plaza network connection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CMD_GP_LogonByAccounts
	{
	
		public uint dwPlazaVersion;
		public ushort wStationID;
		public byte[] szAccounts = new byte[32];
		public byte[] szPassWord = new byte[33];
		public byte[] szDomain = new byte[32];
		public byte[] cbReserve = new byte[30];
		public static void Send(LoginType type, string account, string password)
		{
			Login.SetLoginType(type);
			CMD_GP_LogonByAccounts msg = new CMD_GP_LogonByAccounts ();
			msg.dwPlazaVersion = ProtoManager.VerPlazaFrame;

			// Both strings are written from offset 0 into fixed-size arrays. wStationID, szDomain
			// and cbReserve keep their default zero values.
			ByteUtil.set (msg.szAccounts, 0, account, true, null);
			ByteUtil.set (msg.szPassWord, 0, password, true, null);

			Network.PlazaNetwork.SendNetWorkMessage (msg);
		}
	}
