/// <summary>
/// Friend gift response; FriendItem reads its Gift's GiftNOD and GiftID.
/// </summary>
public class SendFriendMoneyData
{
    public Gift Gift;
}
