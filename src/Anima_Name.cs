//动画状态名
public enum Anima_Name
{
    /// <summary>
    /// Manager_Anima hashes each name, and each member's integer value indexes that hash array.
    /// </summary>
    DHit_Show,
    Skin_Open,
    Skin_Close,
    Group_C,
    Group_ToRight,
    Group_LTC,
    Group_ToLeft,
    Group_RTC,
}
