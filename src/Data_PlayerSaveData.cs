/*
 * A serializable snapshot of a game. Data_Player fills and reads only the player fields. m_Ver,
 * m_bGameRun and the power range are not touched by it.
 */
using System.Collections.Generic;

//存档第一行：玩家数据
[System.Serializable]
public class Data_PlayerSaveData
{
    public string m_Ver;
    public bool m_bGameRun;
    public int m_nMinPower;
    public int m_nMaxPower;
    public int m_ShotNum;
    public int m_Exp;
    public int m_Lv;
    public int m_Score;
    public int m_Top;
    public int m_Skin;
    public int m_Back;
    public int m_Vip;
    public int m_Gold;
    public List<Data_Skin> m_Unlock = new List<Data_Skin>();
    public int m_Bomb;
    public int m_Radom;
    public int m_Scene;
}
