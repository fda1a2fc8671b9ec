/*
 * Holds a login failure reply: a numeric error code plus a fixed 128-element description buffer.
 */
using UnityEngine;

public class CMD_GP_LogonError 
{
	public int lErrorCode;
	public ushort[] szErrorDescribe = new ushort[128];			

}
