/*
 * Holds the player's progress and the skin table. LoadSkinData parses the tab-separated table into
 * an index by ID and an index per group, and both share the same Data_Skin objects, so an unlock
 * made through either one shows in both. CheckInitData fills in-use IDs that have no table entry
 * with the first skin of their group. InitFromSaveData and GetSaveData copy fields to and from
 * Data_PlayerSaveData, matching unlock state by ID. Load the table before restoring a save,
 * because saved skins whose IDs are not in the table are dropped.
 */
using System.Collections.Generic;

//玩家数据
public class Data_Player
{
    public int m_Lv = 1;
    public int m_CurExp;
    public int m_MaxExp;
    public int m_Gold;
    public int m_CurScore;
    public int m_MaxScore;
    public int m_BombNum = 1;
    public int m_RadomNum = 1;
    public int m_Shot = Const_Data.InitShotNum;

    public int m_UseSkinID;     //使用中的球皮肤
    public int m_UseBackID;     //使用中的桌面
    public int m_UseVipID;      //使用中的VIP球，0 为没有
    public int m_UseSceneID;    //使用中的场景

    Dictionary<int, Data_Skin> m_SkinList = new Dictionary<int, Data_Skin>();
    Dictionary<int, Dictionary<int, Data_Skin>> m_GroupList = new Dictionary<int, Dictionary<int, Data_Skin>>();

    //皮肤表：第一行为表头，每行 ID Group PicName SkinName UnLockCost MaxCnt Lock，以 tab 分隔
    public void LoadSkinData(string strData)
    {
        m_SkinList.Clear();
        m_GroupList.Clear();

        string[] lines = strData.Split('\n');
        // The loop starts at 1 to skip the header. Trim removes the carriage return of CRLF lines,
        // and rows with fewer than seven columns, such as a trailing empty line, are skipped.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cols = lines[i].Trim().Split('\t');
            if (cols.Length < 7)
                continue;

            Data_Skin skin = new Data_Skin();
            skin.ID = int.Parse(cols[0]);
            skin.Group = int.Parse(cols[1]);
            skin.PicName = cols[2];
            skin.SkinName = cols[3];
            skin.UnLockCost = int.Parse(cols[4]);
            skin.MaxCnt = int.Parse(cols[5]);
            // Only the exact text "1" marks a skin as locked.
            skin.bLock = cols[6] == "1";

            // A duplicate ID throws here, and int.Parse above throws on a non-numeric cell.
            m_SkinList.Add(skin.ID, skin);
            if (!m_GroupList.ContainsKey(skin.Group))
                m_GroupList.Add(skin.Group, new Dictionary<int, Data_Skin>());
            m_GroupList[skin.Group].Add(skin.ID, skin);
        }
    }

    public Data_Skin GetSkin(int ID)
    {
        if (m_SkinList.ContainsKey(ID))
            return m_SkinList[ID];
        return null;
    }

    public Dictionary<int, Data_Skin> GetSkinList(int nGroup)
    {
        if (m_GroupList.ContainsKey(nGroup))
            return m_GroupList[nGroup];
        // An unknown group gets a fresh empty dictionary, so callers can loop over it without a
        // null check. Changing that dictionary does not touch the table.
        return new Dictionary<int, Data_Skin>();
    }

    //当前球皮肤，VIP球优先
    public Data_Skin GetBallSkinData()
    {
        Data_Skin skin = GetSkin(m_UseVipID);
        // Falls back to the normal ball skin when the VIP ID has no table entry.
        return skin != null ? skin : GetSkin(m_UseSkinID);
    }

    //未解锁中最便宜的皮肤
    Data_Skin GetCheapestSkin(int nGroup)
    {
        Data_Skin cheap = null;
        foreach (Data_Skin skin in GetSkinList(nGroup).Values)
        {
            // Only locked skins count, and on a cost tie the first one found is kept. When every
            // skin is unlocked the result is null, so both wrappers below return 0.
            if (skin.bLock && (cheap == null || skin.UnLockCost < cheap.UnLockCost))
                cheap = skin;
        }
        return cheap;
    }

    public int GetCheapestSkinGold(int nGroup)
    {
        Data_Skin skin = GetCheapestSkin(nGroup);
        return skin == null ? 0 : skin.UnLockCost;
    }

    public int GetCheapestSkinID(int nGroup)
    {
        Data_Skin skin = GetCheapestSkin(nGroup);
        return skin == null ? 0 : skin.ID;
    }

    //bUnlock 时直接解锁并使用，否则解锁次数+1
    public void AddOneToSkin(int ID, bool bUnlock)
    {
        Data_Skin skin = GetSkin(ID);
        if (skin == null || !skin.bLock)
            return;

        // This path only raises CurCnt and never unlocks, even when CurCnt reaches MaxCnt. That
        // threshold is checked in AddUnLockProgress.
        if (!bUnlock)
        {
            skin.CurCnt++;
            return;
        }

        skin.bLock = false;
        // Group 0 holds ball skins, and choosing one clears the VIP ball. Group 1 sets the table
        // and group 2 sets the VIP ball. Other groups, such as group 3 that CheckInitData uses for
        // scenes, are unlocked but not put in use.
        switch (skin.Group)
        {
            case 0:
                m_UseSkinID = ID;
                m_UseVipID = 0;
                break;
            case 1:
                m_UseBackID = ID;
                break;
            case 2:
                m_UseVipID = ID;
                break;
        }
    }

    //任务进度：解锁次数为 nNum，满即解锁
    public void AddUnLockProgress(int ID, int nNum)
    {
        Data_Skin skin = GetSkin(ID);
        if (skin == null || !skin.bLock)
            return;

        // This sets the count instead of adding to it, because nNum is the running total. For
        // example, 3 against a MaxCnt of 3 unlocks the skin and puts it in use.
        skin.CurCnt = nNum;
        if (skin.CurCnt >= skin.MaxCnt)
            AddOneToSkin(ID, true);
    }

    //检查数据，补上缺少的
    public void CheckInitData()
    {
        if (m_Lv < 1)
            m_Lv = 1;
        // For example, level 4 needs 400 experience.
        m_MaxExp = m_Lv * 100;

        if (GetSkin(m_UseSkinID) == null)
            m_UseSkinID = GetFirstID(0);
        if (GetSkin(m_UseBackID) == null)
            m_UseBackID = GetFirstID(1);
        if (GetSkin(m_UseSceneID) == null)
            m_UseSceneID = GetFirstID(3);
    }

    int GetFirstID(int nGroup)
    {
        // Returns the first key the group's dictionary yields, or 0 when the group is empty.
        foreach (int ID in GetSkinList(nGroup).Keys)
            return ID;
        return 0;
    }

    public void InitFromSaveData(Data_PlayerSaveData data)
    {
        m_Shot = data.m_ShotNum;
        m_CurExp = data.m_Exp;
        m_Lv = data.m_Lv;
        m_CurScore = data.m_Score;
        m_MaxScore = data.m_Top;
        m_UseSkinID = data.m_Skin;
        m_UseBackID = data.m_Back;
        m_UseVipID = data.m_Vip;
        m_Gold = data.m_Gold;
        m_BombNum = data.m_Bomb;
        m_RadomNum = data.m_Radom;
        m_UseSceneID = data.m_Scene;

        // Saved skins are matched by ID. Table skins that are missing from the save keep the
        // values they loaded with.
        foreach (Data_Skin save in data.m_Unlock)
        {
            Data_Skin skin = GetSkin(save.ID);
            if (skin != null)
            {
                skin.bLock = save.bLock;
                skin.CurCnt = save.CurCnt;
            }
        }
    }

    public void GetSaveData(ref Data_PlayerSaveData data)
    {
        data.m_ShotNum = m_Shot;
        data.m_Exp = m_CurExp;
        data.m_Lv = m_Lv;
        data.m_Score = m_CurScore;
        data.m_Top = m_MaxScore;
        data.m_Skin = m_UseSkinID;
        data.m_Back = m_UseBackID;
        data.m_Vip = m_UseVipID;
        data.m_Gold = m_Gold;
        data.m_Bomb = m_BombNum;
        data.m_Radom = m_RadomNum;
        data.m_Scene = m_UseSceneID;
        // The new list holds the same Data_Skin objects as the table, not copies.
        data.m_Unlock = new List<Data_Skin>(m_SkinList.Values);
    }
}
