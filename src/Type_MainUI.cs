//主界面刷新类型
public enum Type_MainUI
{
    Type_Lv,
    Type_Exp,
    Type_Gold,
    Type_Score,
    Type_TopScore,
    Type_Bomb,
    Type_Random,
    Type_Shot,
    /// <summary>
    /// Follows the eight refresh types, so its value is 8.
    /// </summary>
    Max,
}
