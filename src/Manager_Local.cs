/*
 * Saves the player and every ball to a newline-separated text file and restores them. A background
 * thread started by StartThread_AutoSave calls AutoSave every two seconds; each pass writes the
 * player's JSON as the first line and one JSON line per ball. LoadLocaldata reads the file at
 * persistentDataPath/user, applies the first line to Manager_Game and keeps all split lines in
 * strData. RestoreGame then replays those lines ball by ball in a coroutine. Load_By_GameInit
 * separately passes the skin config text to the player, and OnDestroy stops and joins the save
 * thread.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Threading;
using System;

public class Manager_Local : MonoBehaviour {
	/// <summary>
	/// Set in Awake; _Instance returns null until an instance has woken.
	/// </summary>
	private static Manager_Local _meInstance;
	public static Manager_Local _Instance
	{
		get { return _meInstance; }
	}

	StringBuilder m_strBuild = new StringBuilder();
	string[] strName = new string[13] {"Run",
			"ShotNum",
			"Exp",
			"Lv",
			"Score",
			"Top",
			"Skin",
			"Back",
			"Vip",
			"Gold",
			"Unlock",
            "Bomb",
            "Radom"};
	

	/// <summary>
	/// Lines of the last file read by LoadLocaldata: index 0 is the player record and the rest are
	/// balls. RestoreGame replays this, so it has nothing to read before a load.
	/// </summary>
	string[] strData;
	public string strSavePath = "";

	/// <summary>
	/// Pool of ball records; in this file only AutoSave takes from it and returns to it, on the
	/// save thread.
	/// </summary>
	Queue<Data_SaveData> FreeList = new Queue<Data_SaveData>();
	Thread childThread;
	bool bRunTread = true;

	/// <summary>
	/// Single player record that AutoSave overwrites under the player lock on every pass.
	/// </summary>
	Data_PlayerSaveData PlayData = new Data_PlayerSaveData();
	void Awake () {
		_meInstance = this;
	}
	
	// Use this for initialization
	void Start () {
		
	}

    public void Load_By_GameInit()
    {
        Data_Player Player = Manager_Game._Instance.MePlayer;
        LoadConfig_Skin(Player);
    }

    void LoadConfig_Skin(Data_Player MePlayer)
    {
        // Loads the TextAsset at Resources/Config/Skin; if it is missing, the error is logged and
        // LoadSkinData is not called.
        TextAsset config = Resources.Load("Config/Skin") as TextAsset;
        if(config == null)
        {
            Debug.Log("Skin config is error");
            return;
        }

        //从资源获取文本
        string fileString = Encoding.UTF8.GetString(config.bytes);

        MePlayer.LoadSkinData(fileString);
        
    }

    Data_SaveData GetFreeData()
	{
		Data_SaveData data = null;
		// Reuses a queued record when there is one, otherwise allocates a new one; the caller
		// hands it back through CollectData.
		if(FreeList.Count > 0)
			data = FreeList.Dequeue();

		if(data == null)
			data = new Data_SaveData();
		
		return data;
	}

	///加载本地数据
	public bool LoadLocaldata () {
		//路径
		string PlayerPath = Application.persistentDataPath + "/user";
		//判断是否存在文件
		if(!System.IO.File.Exists(PlayerPath))
		{
			//创建数据
			Manager_Game._Instance.MePlayer.CheckInitData();

			// With no save file, the player gets fresh defaults and false tells the caller nothing
			// was loaded.
			return false;
		}

		//读取文件
		System.IO.FileStream fs = new System.IO.FileStream(PlayerPath, System.IO.FileMode.Open);
		//获取文件数据流的长度
		byte[] bytes = new byte[fs.Length];
		//把文件数据读到bytes中
		fs.Read(bytes, 0, bytes.Length);
		//关闭文件流
		fs.Close();
		//释放文件内存
		fs.Dispose();
		//文件数据转换为文本
		string strStep = System.Text.Encoding.UTF8.GetString(bytes);

		strData = strStep.Split('\n');

		Data_PlayerSaveData data = JsonUtility.FromJson<Data_PlayerSaveData>(strData[0]);

		// A version mismatch discards the save: false is returned before any state is applied and
		// CheckInitData is not run, though strData already holds the lines.
		if(data.m_Ver != Const_Data.strVer)
		{			
			return false;
		}

		Manager_Game._Instance.MePlayer.InitFromSaveData(data);
		Manager_Game._Instance.GameRunning = data.m_bGameRun;
		Manager_Game._Instance.m_nMinPower = data.m_nMinPower;
		Manager_Game._Instance.m_nMaxPower = data.m_nMaxPower;
		// Keeps the power range ordered: when the saved maximum is not above the minimum, it
		// becomes the minimum plus Const_Data.Power_MinToMax. For example, min 5 and max 3 give 5
		// plus that constant.
		Manager_Game._Instance.m_nMaxPower = Manager_Game._Instance.m_nMaxPower <= Manager_Game._Instance.m_nMinPower ?
			(Manager_Game._Instance.m_nMinPower + Const_Data.Power_MinToMax) : Manager_Game._Instance.m_nMaxPower;
		//创建数据
		Manager_Game._Instance.MePlayer.CheckInitData();
		
		return true;
	}

	//从本地数据中恢复游戏
	public void RestoreGame () {
		// Only meaningful after a LoadLocaldata call that reached the file read, since it replays
		// strData.
		StartCoroutine(RestoreBall(strData));
	}

	IEnumerator RestoreBall(string[] strArray)
	{
		bool bHaveBorn = false;
		//移除界面上所有球
		Manager_Game._Instance.ClearAll();

		// Starts at 1 to skip the player line.
		for(int i = 1; i < strArray.Length; i++)
		{
			if(strArray[i].Equals(""))
				continue;

			Data_SaveData data = JsonUtility.FromJson<Data_SaveData>(strArray[i]);

			// Only one ball is restored in the Lay state: the first keeps it, and each later one
			// becomes Dead and moves 100 in PosY. That is one world unit, since positions are
			// stored in hundredths.
			if(data.BallState == (int)Type_BallState.Lay)
			{
				//有一个为存活状态
				if(!bHaveBorn)
					bHaveBorn = true;
				else{
					
					//把其余存活球设置为死亡
					data.BallState = (int)Type_BallState.Dead;
					//偏移避免重合
					data.PosY += 100;
				} 
			}
			
			Manager_Game._Instance.RestoreBall(data);
			// Restores one ball per frame rather than all in a single frame.
			yield return new WaitForEndOfFrame();
		}
		//检查是否需要召唤新球
		Manager_Game._Instance.CheckIsBorn();
	}


	public void StartThread_AutoSave(string strPath) {
		strSavePath = strPath;
		// The path is updated on every call, but only the first call starts a thread; later calls
		// just change where the running loop saves.
		if(this.childThread != null) return;
		ThreadStart childRef = new ThreadStart(Run_In_Thread);
		//此线程是前台线程。当进程中的所有线程停止运行时，由公共语言运行时 (CLR) 控制的执行环境即自动结束进程
		this.childThread = new Thread(childRef);
		this.childThread.Start();
	}

	void Run_In_Thread () {
		while(true) {
			// OnDestroy clears this flag; the loop sees it only after its current save and sleep,
			// so at most about two seconds later.
			if(!bRunTread)
			{
				return;
			}
			AutoSave();
			Thread.Sleep(2000);
		}
		
	}

	void CollectData(Data_SaveData data)
	{
		FreeList.Enqueue(data);
	}

	//定时自动保存文件
	void AutoSave()
	{
		// Resetting Length reuses the builder's buffer for this pass's text.
		m_strBuild.Length = 0;

		Data_Player Player = Manager_Game._Instance.MePlayer;
		
		// The player data is copied under a lock on the player object, and the balls under a lock
		// on the list. Any other code locking the same objects is kept out while each is read.
		lock(Player)
		{
			Manager_Game._Instance.MePlayer.GetSaveData(ref PlayData);
			PlayData.m_Ver = Const_Data.strVer;
			PlayData.m_bGameRun = Manager_Game._Instance.GameRunning;
			PlayData.m_nMinPower = Manager_Game._Instance.m_nMinPower;
			PlayData.m_nMaxPower = Manager_Game._Instance.m_nMaxPower;
			m_strBuild.Append(JsonUtility.ToJson(PlayData) + "\n");
		}

		List<Ctr_Ball> BallList = Manager_Game._Instance.BallList;

		lock(BallList)
		{
			// One pooled record serves all balls: each ball's values are written into it and
			// serialized at once before the next ball overwrites them, then it goes back to the
			// pool.
			Data_SaveData data = GetFreeData();
			
			for(int i = 0; i < BallList.Count; i++)
			{
				
				data.BallType = (int)BallList[i].BallType;
				data.BallState = (int)BallList[i].BallState;
				data.Step = BallList[i].PowerNum;

				Vector3 vPos = BallList[i].GetRecordPos();
				// x and z are stored as integers in hundredths, truncated toward zero, so x 1.237
				// becomes 123; z goes into PosY.
				data.PosX = (int)(vPos.x * 100);
				data.PosY = (int)(vPos.z * 100);

				vPos = BallList[i].GetRecordVelocity();
				data.MoveX = (int)(vPos.x * 100);
				data.MoveY = (int)(vPos.z * 100);
				
				m_strBuild.Append(JsonUtility.ToJson(data) + "\n");
			}
			CollectData(data);

			// Writes while still holding the ball list lock, so the file matches the same ball
			// snapshot.
			SaveToLocal(m_strBuild.ToString(), strSavePath);
		}
	}

	void SaveToLocal(string str, string strPath) {
		//文件路径
		string PlayerPath = strPath;
		//是否存在文件
		if(System.IO.File.Exists(PlayerPath))
		{
			// The previous file is removed and rewritten whole, so the file only ever holds the
			// latest snapshot.
			System.IO.File.Delete(PlayerPath);
		}
		//写入文件
		System.IO.FileStream fs = new System.IO.FileStream(PlayerPath, System.IO.FileMode.Create);
		//数据文本转换为数组
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
		//写入数据
		fs.Write(bytes, 0, bytes.Length);
		//关闭文件流
		fs.Close();
		//释放文件内存
		fs.Dispose();
	}
	

	void OnDestroy()
	{
		bRunTread = false;

		if(this.childThread != null)
		{
			// Blocks until the save thread finishes its current sleep and, if one is under way,
			// its save pass.
			this.childThread.Join();
		}
	}

}
