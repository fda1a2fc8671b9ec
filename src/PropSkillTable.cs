/*
 * Links a prop id to a skill id and a list of scenes.
 */
using System.Collections.Generic;


public struct PropSkillTable
{
    public int propID;
    public int skillID;
    public List<int> scenes;
}
