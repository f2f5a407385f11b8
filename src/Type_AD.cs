//激励广告位，顺序与 Manager_SDK.Init_ByteDance 添加的顺序一致
public enum Type_AD
{
    AD_LvUP,
    AD_S_Skin,
    AD_T_Skin,
    AD_V_Skin,
    AD_N_Skin,
    AD_ReLive,
    AD_Bomb,
    AD_Random,
    AD_Max,
    /// <summary>
    /// An alias with the same value as AD_Max, which is the count of ad slots.
    /// </summary>
    Max = AD_Max,
}
