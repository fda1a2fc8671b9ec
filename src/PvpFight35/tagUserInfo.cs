using System.Collections.Generic;

namespace PvpFight35
{
    /// <summary>
    /// 战斗玩家信息: one side of the fight and its roles.
    /// </summary>
    public class tagUserInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public List<tagRoleInfo> Roles { get; set; }

        public tagUserInfo()
        {
            Roles = new List<tagRoleInfo>();
        }

        /// <summary>
        /// Each role takes this user's id, in list order.
        /// </summary>
        public void Init(Fight fight)
        {
            foreach (var role in Roles)
            {
                role.Init(UserId, fight);
            }
        }

        public bool HasAliveRole()
        {
            return Roles.Exists(a => !a.IsDead);
        }
    }
}
