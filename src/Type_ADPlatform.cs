//广告平台
public enum Type_ADPlatform
{
    /// <summary>
    /// Type_Byte has the value zero, so it is the default.
    /// </summary>
    Type_Byte,
    Type_QQ,
}
