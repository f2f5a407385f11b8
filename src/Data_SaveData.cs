//存档中一个球的数据
[System.Serializable]
public class Data_SaveData
{
    public int BallType;
    public int BallState;
    public int Step;
    /// <summary>
    /// Positions and movement are stored as integers times 100, and RestoreBall divides them back.
    /// </summary>
    public int PosX;
    public int PosY;
    public int MoveX;
    public int MoveY;
}
