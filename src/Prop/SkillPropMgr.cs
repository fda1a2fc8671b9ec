/*
 * Prop holding a list of integer skill IDs for a cannon.
 */
using System.Collections.Generic;
namespace Prop
{
    /// <summary>
    /// 炮台技能管理者
    /// </summary>
    public class SkillPropMgr : BaseProp
    {
        public  List<int> skillIDs = new List<int>();
    }
}
