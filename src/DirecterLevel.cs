/// <summary>
/// 导演等级 ，为了出格子平衡数量等，比如游戏状况差需要降低行数等
/// </summary>
public enum DirecterLevel
{
    /// <summary>
    /// Gest is pinned at zero and values rise in order, so SuperVisor is highest.
    /// </summary>
    Gest = 0,
    Level_1,
    Level_2,
    Level_3,
    Level_4,
    Level_5,
    SuperVisor,
}
