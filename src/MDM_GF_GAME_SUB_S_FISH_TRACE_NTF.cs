//--------------------------------------------------------
//! @brief 获得方案鱼
//--------------------------------------------------------
public struct MDM_GF_GAME_SUB_S_FISH_TRACE_NTF
{
    //--------------方案（scene）id-------------------
    public uint trace_id;
    //-----------------已经过时间ms------------------
    public uint elapsedMS;
    //---------------GFFishKind 表id-----------------
    public uint fish_kind_id;            //鱼种类
    //--------------设置鱼的本地血量------------------
    public int Blood;
    //--------------鱼的唯一uid-个人化----------------
    public uint fish_uid;                //鱼uid
}
