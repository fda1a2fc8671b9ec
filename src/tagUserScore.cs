/// <summary>
/// 用户积分：玩家在房间里的分数
/// </summary>
public struct tagUserScore
{
    public long Score;

    /// <summary>
    /// Reads only the score, as a signed 64-bit value; tagUserInfoHead.FromByteBuffer calls it
    /// last.
    /// </summary>
    public static tagUserScore FromByteBuffer(ByteBuffer buffer)
    {
        tagUserScore userScore = new tagUserScore();
        userScore.Score = buffer.readInt64();
        return userScore;
    }
}
