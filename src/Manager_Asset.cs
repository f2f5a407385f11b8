/*
 * Loads ball materials, sprites and textures from Resources once at startup into three
 * string-keyed dictionaries, then hands them out by key through the static _Instance set in Awake.
 * Getters only read these dictionaries, so they find nothing before Awake has run. Name lookups
 * return null or false for an unknown key rather than throwing, and material lookups by skin ID
 * resolve their key through Manager_Game's current player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Asset : MonoBehaviour {
    private static Manager_Asset _meInstance;
    public static Manager_Asset _Instance;

    //资源加载---------------------------------------------------------------
    Dictionary<string, List<Material>> m_MaterList = new Dictionary<string, List<Material>>();
    Dictionary<string, Sprite> m_ImageList = new Dictionary<string, Sprite>();
    Dictionary<string, Texture> m_TexList = new Dictionary<string, Texture>();

    void Awake()
    {
        _Instance = this;
        // Dictionary.Add below throws on an existing key, so the map is emptied first.
        m_MaterList.Clear();
        //球纹理
        for (int nIndex = 1; nIndex < 7; nIndex++)
        {
            // For nIndex 3 the inner loop loads ball/3/M-BB-1-1 to M-BB-1-10 into positions 0 to
            // 9; a missing asset loads as null but still takes its slot, keeping positions
            // aligned.
            string name = "ball_" + nIndex;
            m_MaterList.Add(name, new List<Material>());
            for (int i = 1; i < 11; i++)
            {
                //球的材质纹理
                m_MaterList[name].Add(Resources.Load("ball/" + nIndex + "/M-BB-1-" + i) as Material);
            }
        }
        //技能球纹理
        m_MaterList.Add("Special", new List<Material>());
        // Fixed order matters here: position 0 is the bomb material and position 1 the random one.
        m_MaterList["Special"].Add(Resources.Load("ball/Special/Ball_Bomb") as Material);
        m_MaterList["Special"].Add(Resources.Load("ball/Special/Ball_Random") as Material);

        //公用2d素材
        Sprite[] temList = Resources.LoadAll<Sprite>("Image/UI");
        for (int i = 0; i < temList.Length; i++)
        {
            // UI sprites use bare names, while each number set below gets a folder prefix such as
            // Num_P/, so same-named digits from different sets don't collide.
            AddToImage(temList[i].name, temList[i]);
        }
        //2d图片
        temList = Resources.LoadAll<Sprite>("Image/Num_P");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_P/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_S");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_S/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_T");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_T/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_W");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_W/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_Y");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_Y/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_BY");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_BY/" + temList[i].name, temList[i]);
        }
        temList = Resources.LoadAll<Sprite>("Image/Num_BW");
        for (int i = 0; i < temList.Length; i++)
        {
            AddToImage("Num_BW/" + temList[i].name, temList[i]);
        }

        //公用tex素材
        Texture[] temListTex = Resources.LoadAll<Texture>("Tex");
        for (int i = 0; i < temListTex.Length; i++)
        {
            // Tex and tableskin share bare names in one dictionary, so on a name clash the texture
            // from Tex is kept because AddToTex ignores later duplicates.
            AddToTex(temListTex[i].name, temListTex[i]);
        }
        //球编号贴图
        temListTex = Resources.LoadAll<Texture>("Image/Num_Ball");
        for (int i = 0; i < temListTex.Length; i++)
        {
            AddToTex("Num_Ball/" + temListTex[i].name, temListTex[i]);
        }
        temListTex = Resources.LoadAll<Texture>("Common/tableskin");
        for (int i = 0; i < temListTex.Length; i++)
        {
            AddToTex(temListTex[i].name, temListTex[i]);
        }

        //载入周
        for (int i = 1; i <= 6; i++)
        {
            // Folders Common/1 to 6, and 201 to 206 below, are keyed with their number as prefix,
            // e.g. a texture bg in Common/3 becomes 3/bg.
            temListTex = Resources.LoadAll<Texture>("Common/" + i);
            for (int j = 0; j < temListTex.Length; j++)
            {
                AddToTex(i + "/" + temListTex[j].name, temListTex[j]);
            }
        }
        //载入世界
        for (int i = 201; i <= 206; i++)
        {
            temListTex = Resources.LoadAll<Texture>("Common/" + i);
            for (int j = 0; j < temListTex.Length; j++)
            {
                AddToTex(i + "/" + temListTex[j].name, temListTex[j]);
            }
        }

        //载入周
        for (int i = 1; i <= 6; i++)
        {
            // The same folders are loaded again as sprites into the separate sprite dictionary, so
            // a sprite and a texture can share a key like 3/bg.
            temList = Resources.LoadAll<Sprite>("Common/" + i);
            for (int j = 0; j < temList.Length; j++)
            {
                AddToImage(i + "/" + temList[j].name, temList[j]);
            }
        }
        //载入世界
        for (int i = 201; i <= 206; i++)
        {
            temList = Resources.LoadAll<Sprite>("Common/" + i);
            for (int j = 0; j < temList.Length; j++)
            {
                AddToImage(i + "/" + temList[j].name, temList[j]);
            }
        }
    }
    //资源管理-----------------------------------------------------
    public void AddToImage(string strKey,Sprite Pic)
    {
        // The first asset registered under a key wins; later ones are dropped instead of replacing
        // it or throwing.
        if(!m_ImageList.ContainsKey(strKey))
            m_ImageList.Add(strKey, Pic);
    }
    public void AddToTex(string strKey, Texture Tex)
    {
        if(!m_TexList.ContainsKey(strKey))
            m_TexList.Add(strKey, Tex);
    }

    //材质-------------------------------
    public Material GetMaterByID(int ID,int nIndex)
    {
        // GetSkin is called for every ID, but above 200 its name is replaced by ball_ plus ID
        // modulo 200, so ID 203 resolves to ball_3.
        string strName = Manager_Game._Instance.MePlayer.GetSkin(ID).PicName;
        if (ID > 200)
        {
            strName = "ball_" + ID % 200;
        }

        return GetMaterByName(strName,nIndex);
    }
    public Material GetMaterByName(string strName, int nIndex)
    {
        if (!m_MaterList.ContainsKey(strName))
            return null;

        // An index past the end gives null: with ten materials, nIndex 9 returns the last one and
        // 10 returns null.
        if (m_MaterList[strName].Count - 1 < nIndex)
            return null;
        else
            return m_MaterList[strName][nIndex];
    }
    //图片
    public Sprite GetImage(string strName)
    {
        if (m_ImageList.ContainsKey(strName))
            return m_ImageList[strName];
        else
            return null;
    }
    public bool IsHaveImage(string strName)
    {
        return m_ImageList.ContainsKey(strName);
    }
    //纹理
    public Texture GetTex(string strName)
    {
        if (m_TexList.ContainsKey(strName))
            return m_TexList[strName];
        else
            return null;
    }
    public bool IsHaveTex(string strName)
    {
        return m_TexList.ContainsKey(strName);
    }
}
