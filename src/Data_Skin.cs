//皮肤数据，来自 Config/Skin
[System.Serializable]
public class Data_Skin
{
    public int ID;
    public int Group;
    public string PicName;
    public string SkinName;
    public int UnLockCost;
    public int MaxCnt;
    /// <summary>
    /// AddUnLockProgress unlocks the skin once CurCnt reaches MaxCnt.
    /// </summary>
    public int CurCnt;
    public bool bLock;
}
