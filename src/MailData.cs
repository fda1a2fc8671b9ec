/*
 * Plain data holder for one mail entry: text and time strings, three item and total number pairs,
 * and integer status flags.
 */
using UnityEngine;

public class MailData{

	public int EId;
	public int EType;
	public int IsEnclosure;
	public string ETitle;
	public string EContent;
	public string SendTime;
	public string EnclosureEndTime;
	public int item1;
	public int total1;
	public int item2;
    public int total2;
    public int item3;
    public int total3;
    public int IsRead;
	public int IsReceive;
	public int IsEffect;
	public string ESubTitle;
}
