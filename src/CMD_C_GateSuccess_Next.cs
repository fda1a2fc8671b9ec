/// <summary>
/// 七彩神峰：结算后继续挑战。IsUntil 为 true 时进下一层，false 时重打本层；GateId 为要打的层（从 1 起）
/// </summary>
public class CMD_C_GateSuccess_Next
{
    public bool IsUntil;
    public int GateId;
}
