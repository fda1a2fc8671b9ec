/*
 * Data shapes for task and achievement lists: TaskData wraps TaskInfo entries, whose Finished and
 * Received flags are compared against "Y"/"N", and Gift rows pair a prop id with a count.
 */
using System.Collections.Generic;

public class TaskData
{
	public List<TaskInfo> List;
}

public class TaskInfo
{
	public string TaskID;
	public string Name;
	public string Desc;
	public int TargetNum;
	public string AwardDesc;
	public string Received;
	public int CurrNum;
	public string Finished;
	public string Icon;
	public int ModuleName;
	public  List<Gift> Gift;
}

public class Gift
{
	public int GiftID;
	public int GiftNOD;
	public string Animation;
	public string GiftName;

}

  

public class GiftData
{
	public int GiftID;
	public int GiftNOD;
	public string GiftName;
}
