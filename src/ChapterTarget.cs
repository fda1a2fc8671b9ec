/*
 * Target label for a gate: SetData shows the time goal chosen by targetIndex, with 0, 1 and 2
 * picking WinTime1 to WinTime3 divided by 1000, e.g. 90000 shows as 90. Any other index leaves the
 * previous text. Render fills monster entries from the gate's fish list and counts.
 */
using FairyGUI;
using FairyGUI.Utils;

public class ChapterTarget : GComponent
{

    GTextField targetText;
    GroupList_GateTable info;

    public override void ConstructFromXML(XML xml)
    {
        targetText = GetChild("targetText").asTextField;
    }

    public void SetData(int targetIndex, GroupList_GateTable _info)
    {
        info = _info;
        targetText.visible = true;
        if (targetIndex == 0) {
            targetText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(80).msg, _info.WinTime1 / 1000);
        } else if (targetIndex == 1) {
            targetText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(80).msg, _info.WinTime2 / 1000);
        } else if (targetIndex == 2) {
            targetText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(80).msg, _info.WinTime3 / 1000);
        }
    }

    void Render(int index, GObject item)
    {
        ChapterMonster monster = (ChapterMonster)item;
        // If AppiontFish is null or shorter than index, the entry gets 0 as its fish; Num is
        // indexed either way.
        if (info.AppiontFish != null && index < info.AppiontFish.Count) {
            monster.SetData(info.AppiontFish[index], info.Num[index]);
        } else {
            monster.SetData(0, info.Num[index]);
        }
    }
}
