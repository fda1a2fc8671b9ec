
/// <summary>
/// Wraps one user record that arrives as either a user-come message or a match user-come message.
/// Each member checks userCome first and otherwise uses userComeMatch, so ChangeFields and the ID
/// getters need one of the two to be non-null. ChangeFields copies table, chair and status from a
/// status message into the header, the getters return the header's chair, table and user IDs, and
/// UserName returns the name from the first DTP_USER_ACCOUNTS entry in Props, or an empty string
/// when there is none or both messages are null.
/// </summary>
public class UserComeOrMatchProp : BaseProp
{
    public MDM_GR_USER_SUB_GR_USER_COME userCome;
    public CMD_GR_USER_COME_MATCH userComeMatch;

    public void ChangeFields(CMD_GR_UserStatus user)
    {
        if (userCome != null)
        {
            userCome.UserInfoHead.TableID = user.wTableID;
            userCome.UserInfoHead.ChairID = user.wChairID;
            userCome.UserInfoHead.UserStatus = user.cbUserStatus;
        }
        else
        {
            userComeMatch.UserInfoHead.TableID = user.wTableID;
            userComeMatch.UserInfoHead.ChairID = user.wChairID;
            userComeMatch.UserInfoHead.UserStatus = user.cbUserStatus;
        }
    }

    public string UserName
    {
        get
        {
            if (userCome != null)
            {
                foreach (PropBase item in userCome.Props)
                {
                    if (item is DTP_USER_ACCOUNTS)
                    {
                        string userName = (item as DTP_USER_ACCOUNTS).UserName;
                        return userName;
                    }
                }
            }
            else if (userComeMatch != null)
            {
                foreach (PropBase item in userComeMatch.Props)
                {
                    if (item is DTP_USER_ACCOUNTS)
                    {
                        return (item as DTP_USER_ACCOUNTS).UserName;
                    }
                }
            }

            return string.Empty;
        }
    }

    public ushort GetUniqueChairID()
    {
        return (this.userCome != null ? this.userCome.UserInfoHead.ChairID : this.userComeMatch.UserInfoHead.ChairID);
    }

    public ushort GetUniqueTableID()
    {
        return (this.userCome != null ? this.userCome.UserInfoHead.TableID : this.userComeMatch.UserInfoHead.TableID);
    }

    public uint GetUserID()
    {
        return (this.userCome != null ? this.userCome.UserInfoHead.UserID : this.userComeMatch.UserInfoHead.UserID);
    }
}
