/*
 * Runs the game session. Awake finds the scene roots by name. Start restores a saved game or
 * begins a new one, then starts autosave. The other methods create, swap and clear balls and track
 * open panels. BallList is shared with the save thread, so each access here takes its lock. A new
 * waiting ball is made only when no ball in the list is in the Lay state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Game : MonoBehaviour
{
    private static Manager_Game _meInstance;
    public static Manager_Game _Instance
    {
        get { return _meInstance; }
    }

    public Data_Player MePlayer = new Data_Player();
    public bool GameRunning;
    public int m_nMinPower = 1;
    public int m_nMaxPower = 1 + Const_Data.Power_MinToMax;

    public Transform Root_UI;
    public Transform Root_Scene;
    public Transform Root_Ball;
    public Transform Root_Text;
    public Transform Root_Born;
    public Transform Root_Dest;

    //存档线程会读取，修改时加锁
    public List<Ctr_Ball> BallList = new List<Ctr_Ball>();

    List<UI_Base> m_UIList = new List<UI_Base>();
    bool m_bPause;

    public bool IsPause
    {
        get { return m_bPause; }
    }

    void Awake()
    {
        _meInstance = this;
        Root_UI = GameObject.Find("GUIRoot/Canvas_UI/Root_UI").transform;
        Root_Scene = GameObject.Find("Root_Scene").transform;
        Root_Ball = GameObject.Find("Root_Ball").transform;
        Root_Text = GameObject.Find("Root_Text").transform;
        Root_Born = GameObject.Find("Root_Born").transform;
        Root_Dest = GameObject.Find("Root_Dest").transform;
    }

    //游戏入口
    void Start()
    {
        Manager_Local._Instance.Load_By_GameInit();

        if (Manager_Local._Instance.LoadLocaldata())
        {
            Manager_Local._Instance.RestoreGame();
            UI_Main._Instance.OpenUI();
        }
        else
        {
            StartNewGame();
        }

        Manager_Scene._Instance.RestoreScene();
        // Autosave starts last, after either path has built the balls and the scene.
        Manager_Local._Instance.StartThread_AutoSave(Application.persistentDataPath + "/user");
    }

    public void StartNewGame()
    {
        ClearAll();
        // CheckInitData must run before CheckIsBorn, because the new ball's material is looked up
        // from the in-use ball skin.
        MePlayer.CheckInitData();
        MePlayer.m_CurScore = 0;
        MePlayer.m_Shot = Const_Data.InitShotNum;
        m_nMinPower = 1;
        m_nMaxPower = m_nMinPower + Const_Data.Power_MinToMax;
        GameRunning = true;

        CheckIsBorn();
        UI_Main._Instance.OpenUI();
    }

    //复活
    public void ContinueGame(int nShot)
    {
        MePlayer.m_Shot = nShot;
        GameRunning = true;
        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Shot);
        // Spawns a ball only if none is waiting, so calling this again does not add a second
        // waiting ball.
        CheckIsBorn();
    }

    public void ClearAll()
    {
        lock (BallList)
        {
            for (int i = 0; i < BallList.Count; i++)
            {
                // Unity destroys the objects at the end of the frame, but the list is emptied now,
                // so the save thread stops seeing the old balls at once.
                Destroy(BallList[i].gameObject);
            }
            BallList.Clear();
        }
    }

    public void RestoreBall(Data_SaveData data)
    {
        // Saved values are hundredths, so PosX 250 becomes x 2.5, and y is set to 0. The saved
        // Step becomes the ball's power.
        Vector3 vPos = new Vector3(data.PosX / 100f, 0, data.PosY / 100f);
        Vector3 vMove = new Vector3(data.MoveX / 100f, 0, data.MoveY / 100f);
        CreateBall((Type_Ball)data.BallType, (Type_BallState)data.BallState, data.Step, vPos, vMove);
    }

    //没有待发射的球时召唤新球
    public void CheckIsBorn()
    {
        if (GetLayBall() != null)
            return;

        // Random.Range with integers excludes the maximum, so the default range of 1 to 6 gives
        // powers 1 to 5.
        CreateBall(Type_Ball.Normal, Type_BallState.Lay, Random.Range(m_nMinPower, m_nMaxPower), Root_Born.position, Vector3.zero);
    }

    public bool CreateBombBall()
    {
        return ChangeLayBall(Type_Ball.Bomb);
    }

    public bool CreateRandomBall()
    {
        return ChangeLayBall(Type_Ball.Random);
    }

    bool ChangeLayBall(Type_Ball BallType)
    {
        Ctr_Ball ball = GetLayBall();
        // Returns false when no ball is waiting or it already has this type. That result tells the
        // caller whether the bomb or random ball was applied.
        if (ball == null || ball.BallType == BallType)
            return false;

        ball.SetType(BallType);
        return true;
    }

    Ctr_Ball GetLayBall()
    {
        lock (BallList)
        {
            for (int i = 0; i < BallList.Count; i++)
            {
                // Returns the first Lay ball in list order.
                if (BallList[i].BallState == Type_BallState.Lay)
                    return BallList[i];
            }
        }
        return null;
    }

    Ctr_Ball CreateBall(Type_Ball BallType, Type_BallState BallState, int nPower, Vector3 vPos, Vector3 vMove)
    {
        GameObject obj = new GameObject("Ball");
        obj.transform.SetParent(Root_Ball);
        obj.transform.position = vPos;
        obj.AddComponent<MeshRenderer>();

        Ctr_Ball ball = obj.AddComponent<Ctr_Ball>();
        ball.Init(BallType, BallState, nPower, vMove);

        // Only the Add is locked. The ball is fully set up before the save thread can see it.
        lock (BallList)
        {
            BallList.Add(ball);
        }
        return ball;
    }

    public void PauseGame()
    {
        // Ctr_Ball stops recording its snapshot while this flag is set.
        m_bPause = true;
    }

    public void ResumeGame()
    {
        m_bPause = false;
    }

    public void AddUI(UI_Base ui)
    {
        if (!m_UIList.Contains(ui))
            m_UIList.Add(ui);
    }

    //是否有打开的界面
    public bool IsUIAct()
    {
        for (int i = 0; i < m_UIList.Count; i++)
        {
            // Unity's null check also skips panels whose objects were destroyed.
            if (m_UIList[i] != null && m_UIList[i].IsAct())
                return true;
        }
        return false;
    }
}
