/*
 * Drives the main gameplay HUD: gold, scores, level and experience, the bomb and random-ball
 * items, shot count, a task bar and the target ball preview. Init looks up every child once and
 * fills a table of refresh actions indexed by Type_MainUI. OpenUI caches the player data and runs
 * each table entry, and other code calls RefreshUI with one type when a value changes. Two panels
 * are pinned to world positions by projecting through the world camera, recomputed on request in
 * FixedUpdate. Item buttons spend a stored item or, at zero, start a rewarded ad that grants one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Main : UI_Base
{
    private static UI_Main _meInstance;

    public Text InfoText;

    Animator m_DHitAnima;
    Format_Num m_DHit;

    Format_Num m_Gold;
    Format_Num m_CurScore;
    Format_Num m_TopScore;
    Format_Num m_LVText;
    Image m_LvExp;

    Format_Num m_RadomBall_Num;
    Format_Num m_BombBall_Num;

    Format_Num m_shotNum;

    Image m_TaskFill;
    Text m_TaskText;

    Image m_BombPic;
    Image m_RandomPic;


    GameObject m_Obj_Skin;
    GameObject m_Obj_System;
    GameObject m_Obj_Scene;

    GameObject m_TaskObj;       //任务

    GameObject m_Notice_Random;
    GameObject m_Notice_Bomb;

    Transform m_ShotObj;

    RectTransform m_LockUPTrans;
    RectTransform m_LockDownTrans;

    /// <summary>
    /// One-shot request: FixedUpdate repositions the lock panels once and clears it.
    /// </summary>
    public bool m_bSyncPos;     //标志位 检查是否需要更新

    /// <summary>
    /// Cached in OpenUI; every Refresh method reads it, so they need OpenUI to have run.
    /// </summary>
    Data_Player MePlayer;


    System.Text.StringBuilder strBuild = new System.Text.StringBuilder();

    UI_Guide m_GuideScr;
    

    /// <summary>
    /// Sized by Type_MainUI.Max so each enum value below Max has a slot; entries not assigned in
    /// Init stay null.
    /// </summary>
    System.Action[] m_RefreshList = new System.Action[(int)Type_MainUI.Max];     //刷新



    MeshRenderer m_BallRender;
    Format_Num m_BallLVText;

    GameObject m_DestObj;
    Ball_LvUP m_LvUpAnima;
    GameObject m_BombEffect;
    /// <summary>
    /// Continuous request: while true, FixedUpdate repositions on every step until AnimaEnd clears
    /// it.
    /// </summary>
    public bool bUPdateSync;

    public static UI_Main _Instance
    {
        get
        {
            // Awake stores this as the instance, so a copy already in the scene is returned.
            // Otherwise Pre/UI_Main is instantiated under the UI root with zeroed offsets so it
            // fills the parent.
            if (_meInstance == null)
            {
                #region prefabs
                GameObject obj = Instantiate(Resources.Load("Pre/UI_Main") as GameObject);
                obj.transform.SetParent(Manager_Game._Instance.Root_UI);

                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                RectTransform recTrans = obj.GetComponent<RectTransform>();
                recTrans.offsetMin = Vector2.zero;
                recTrans.offsetMax = Vector2.zero;
                #endregion

                _meInstance = obj.GetComponent<UI_Main>();
            }
            return _meInstance;
        }
    }

    
    public void AddOtherInfo(string str)
    {
        InfoText.text = str;
    }

    public void AddInfo(string str,bool bClear = false)
    {
    }


    public GameObject UPObj
    {
        // Valid only after Init has assigned m_LockUPTrans.
        get { return m_LockUPTrans.gameObject; }
    }

    public GameObject DownObj
    {
        get { return m_LockDownTrans.gameObject; }
    }

    private void Awake()
    {
       // Registers the instance when the component wakes, so the getter finds a scene copy without
       // loading the prefab.
       _meInstance = this;        
    }


    void Init()
    {
        // m_LockUPTrans doubles as the initialized flag; SetShowGuide and DestroyGuide also call
        // Init, so it can run before OpenUI.
        if (m_LockUPTrans != null)
            return;

        m_DestObj = transform.Find("lock_Up/Back/DestBall").gameObject;
        m_LvUpAnima = m_DestObj.GetComponent<Ball_LvUP>();

        m_BallRender = transform.Find("lock_Up/Back/DestBall/BallPic").GetComponent<MeshRenderer>();
        m_BallLVText = transform.Find("lock_Up/Back/DestBall/Num").GetComponent<Format_Num>();

        m_GuideScr = transform.Find("UI_Guide").GetComponent<UI_Guide>();
        // The guide starts hidden; SetShowGuide turns it on.
        m_GuideScr.Init();
        m_GuideScr.SetAct(false);

        m_DHitAnima = transform.Find("D_Hit").GetComponent<Animator>();
        m_Gold = transform.Find("Gold/GoldNum").GetComponent<Format_Num>();

        m_LockUPTrans = transform.Find("lock_Up").GetComponent<RectTransform>();
        m_LockDownTrans = transform.Find("lock_Down").GetComponent<RectTransform>();

        m_DHit = m_DHitAnima.transform.Find("Num").GetComponent<Format_Num>();
        m_CurScore = transform.Find("lock_Up/Back/Score_Cur").GetComponent<Format_Num>();
        m_TopScore = transform.Find("lock_Up/Back/Score_Top").GetComponent<Format_Num>();

        m_LVText = transform.Find("lock_Up/Back/Lv_Num/LvNum").GetComponent<Format_Num>();
        m_shotNum = transform.Find("lock_Down/shotnum").GetComponent<Format_Num>();
        m_ShotObj = transform.Find("lock_Down/shot");
        // Shot aim starts at zero rotation; RotateShotObj changes it later.
        m_ShotObj.localEulerAngles = Vector3.zero;

        m_LvExp = transform.Find("lock_Up/Back/Lv_Exp").GetComponent<Image>();



        UI_Button _btn = transform.Find("btn_skin").GetComponent<UI_Button>();

        m_Obj_Skin = _btn.gameObject;
        Anima_Scale _anima = m_Obj_Skin.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);

        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");
        _btn.SetBtnCall(null, Btn_Skin_Click, null);




        _btn = transform.Find("btn_system").GetComponent<UI_Button>();

        m_Obj_System = _btn.gameObject;
        _anima = m_Obj_System.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);

        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");
        _btn.SetBtnCall(null, Btn_System_Click, null);


        _btn = transform.Find("btn_Scene").GetComponent<UI_Button>();

        m_Obj_Scene = _btn.gameObject;
        _anima = m_Obj_Scene.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);

        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");
        _btn.SetBtnCall(null, Btn_Scene_Click, null);






        _btn = transform.Find("lock_Down/btn_Bomb").GetComponent<UI_Button>();


        // Bomb and random buttons take a press and a release handler and get no scale animation;
        // their handlers swap the button sprite between ball_down and ball_up instead.
        _btn.SetBtnCall(Btn_Bomb_Down, Btn_Bomb_Click);

        m_BombPic = _btn.transform.GetComponent<Image>();

        m_Notice_Bomb = _btn.transform.Find("ToNotice").gameObject;
        m_BombBall_Num = _btn.transform.Find("Num").GetComponent<Format_Num>();
        m_BombEffect = _btn.transform.Find("BombFire").gameObject;

        _btn = transform.Find("lock_Down/btn_Random").GetComponent<UI_Button>();


        _btn.SetBtnCall(Btn_Random_Down, Btn_Random_Click);
        m_RandomPic = _btn.transform.GetComponent<Image>();


        m_Notice_Random = _btn.transform.Find("ToNotice").gameObject;
        m_RadomBall_Num = _btn.transform.Find("Num").GetComponent<Format_Num>();






        Button btn = transform.Find("Collect/btn_collect").GetComponent<Button>();
        btn.onClick.AddListener(Btn_Task_Click);
        m_TaskObj = transform.Find("Collect").gameObject;
        m_TaskFill = btn.transform.Find("fill").GetComponent<Image>();
        m_TaskText = transform.Find("Collect/Desc/Desc").GetComponent<Text>();
        m_TaskObj.SetActive(false);


        // Eight of the Type_MainUI slots get a handler; OpenUI skips any null slot.
        m_RefreshList[(int)Type_MainUI.Type_Lv] = RefreshLV;
        m_RefreshList[(int)Type_MainUI.Type_Exp] = RefreshExp;
        m_RefreshList[(int)Type_MainUI.Type_Gold] = RefreshGold;
        m_RefreshList[(int)Type_MainUI.Type_Score] = RefreshScore;
        m_RefreshList[(int)Type_MainUI.Type_TopScore] = RefreshTopScore;

        m_RefreshList[(int)Type_MainUI.Type_Bomb] = RefreshBomb;
        m_RefreshList[(int)Type_MainUI.Type_Random] = RefreshRadom;
        m_RefreshList[(int)Type_MainUI.Type_Shot] = RefreshShotNum;
    }

    
    public void OpenUI()
    {
        Init();        
        // Player data is cached before the refresh loop because each handler reads MePlayer.
        MePlayer = Manager_Game._Instance.MePlayer;

        for (int i = 0; i < m_RefreshList.Length; ++i)
        {
            if (m_RefreshList[i] != null)
            {
                m_RefreshList[i]();
            }
        }       


        m_TaskObj.SetActive(false);

     
        gameObject.SetActive(true);
        // Lock panels are placed after activation, at the current dest and born root positions.
        RefreshLockPos();

    }

    public void ActDestObj(bool bact)
    {
        // Showing is refused while Manager_Game reports an active UI, but hiding always proceeds.
        // A popup that closes while another is open therefore does not bring back the target ball
        // and bomb effect.
        if (bact && Manager_Game._Instance.IsUIAct())
            return;

        m_DestObj.SetActive(bact);
        m_BombEffect.SetActive(bact);
    }

    public bool IsDestBallAct()
    {
       return m_DestObj.activeSelf;
    }

    public void SetShowGuide(bool bAct)
    {
        Init();

        m_GuideScr.SetAct(bAct);
        ActDestObj(!bAct);
    }

    public void DestroyGuide()
    {
        Init();
        m_GuideScr.DestroyMe();
        ActDestObj(true);
    }

    public void ActShot(bool bAct)
    {
        m_shotNum.gameObject.SetActive(bAct);
    }

    public void RotateShotObj(Vector3 vAngle)
    {
        m_ShotObj.localEulerAngles = vAngle;
    }

    public void ChangeDestBallSkin(int nPower)
    {
        int lv = Manager_Math._Instance.GetBallLV(nPower);
        Data_Skin skinData = Manager_Game._Instance.MePlayer.GetBallSkinData();
        // The texture key is the skin ID, a slash and the ball level from GetBallLV, e.g. skin ID
        // 3 at level 5 gives "3/5".
        m_BallRender.material.SetTexture("_MainTex", Manager_Asset._Instance.GetTex(skinData.ID + "/" + lv));
    }

    public void ShowDestBall(int nPower,bool bLvUP = false)
    {
        if (bLvUP)
        {
            // The level-up case hands off to the Ball_LvUP animation and leaves texture and number
            // untouched here.
            m_LvUpAnima.StartAnima(nPower);
            return;
        }

        int lv = Manager_Math._Instance.GetBallLV(nPower);
        Data_Skin skinData = Manager_Game._Instance.MePlayer.GetBallSkinData();
        m_BallRender.material.SetTexture("_MainTex", Manager_Asset._Instance.GetTex(skinData.ID + "/" + lv));
        m_BallLVText.ShowNum_Ball(nPower, "Num_Ball");
    }

    public void SetTask(float fProgress,string strInfo)
    {
        m_TaskObj.SetActive(true);

        // Image.fillAmount clamps to 0..1, so progress outside that range shows an empty or full
        // bar.
        m_TaskFill.fillAmount = fProgress;
        m_TaskText.text = strInfo;
    }

    public void HideTask()
    {
        m_TaskObj.SetActive(false);
    }

    public void RefreshUI(Type_MainUI TypeUi)
    {
        // Only Max is filtered; any other value calls its table slot directly, so Init must have
        // filled that slot and OpenUI must have set MePlayer first.
        if (TypeUi == Type_MainUI.Max)
            return;


        m_RefreshList[(int)TypeUi]();
    }

    public void RefreshLV()
    {
        m_LVText.ShowNum_Center(MePlayer.m_Lv, "Num_W");
    }


    public void RefreshBomb()
    {
        // Exactly one of count and notice is shown: the count for one or more bombs, the notice
        // for zero or less.
        m_BombBall_Num.gameObject.SetActive(MePlayer.m_BombNum > 0);

        m_BombBall_Num.ShowNum_X(MePlayer.m_BombNum, "Num_W");

        m_Notice_Bomb.SetActive(MePlayer.m_BombNum <= 0);
    }


    public void RefreshRadom()
    {
        m_RadomBall_Num.gameObject.SetActive(MePlayer.m_RadomNum > 0);

        m_RadomBall_Num.ShowNum_X(MePlayer.m_RadomNum, "Num_W");

        m_Notice_Random.SetActive(MePlayer.m_RadomNum <= 0);
    }



    public void RefreshShotNum()
    {
        m_shotNum.ShowNum_X(MePlayer.m_Shot, "Num_W");
    }


    public void RefreshGold()
    {
        m_Gold.ShowNumByStep(MePlayer.m_Gold, "Num_W");
    }

    public void RefreshExp()
    {
        // The float cast makes the division fractional, e.g. 30 of 120 experience fills a quarter
        // of the bar.
        m_LvExp.fillAmount = (float)MePlayer.m_CurExp / MePlayer.m_MaxExp;
    }

    public void RefreshScore()
    {
        m_CurScore.ShowNum(MePlayer.m_CurScore, "Num_S");

    }

    public void RefreshTopScore()
    {        
        m_TopScore.ShowNum(MePlayer.m_MaxScore, "Num_T");
    }



    public void SetLockDownPos(Vector3 vPos)
    {
        // Viewport coordinates run 0..1 across the camera view, and scaling by the canvas size
        // turns them into canvas units, e.g. (0.5, 0.25) on a 1080x1920 canvas becomes (540, 480).
        // The z depth is dropped when assigned to the 2D anchoredPosition. The result lands on the
        // world point only when the panel is anchored at the canvas's lower-left corner.
        Vector3 pos = Manager_Touch._Instance.WolrdCamera.WorldToViewportPoint(vPos);

        pos.x = pos.x * Manager_Touch._Instance.CanvasRect.sizeDelta.x;
        pos.y = pos.y * Manager_Touch._Instance.CanvasRect.sizeDelta.y;
        m_LockDownTrans.anchoredPosition = pos;
    }

    public void SetLockUpPos(Vector3 vPos)
    {
        Vector3 pos = Manager_Touch._Instance.WolrdCamera.WorldToViewportPoint(vPos);

        pos.x = pos.x * Manager_Touch._Instance.CanvasRect.sizeDelta.x;
        pos.y = pos.y * Manager_Touch._Instance.CanvasRect.sizeDelta.y;
        m_LockUPTrans.anchoredPosition = pos;
    }

    public void RefreshLockPos()
    {
        SetLockUpPos(Manager_Game._Instance.Root_Dest.position);
        SetLockDownPos(Manager_Game._Instance.Root_Born.position);
    }

    public void PlayDHit(int nNum)
    {
       
        // Activated before Play so the Animator is running when the clip starts.
        m_DHitAnima.gameObject.SetActive(true);
        m_DHit.ShowNum_X(nNum, "Num_BW");

        m_DHitAnima.Play(Manager_Anima._Instance.GetAnimaHash(Anima_Name.DHit_Show));
    }


    void Btn_Skin_Click()
    {
        UI_Skin._Instance.OpenUI();
    }

    void Btn_System_Click()
    {
        UI_System._Instance.OpenUI();
    }

    void Btn_Scene_Click()
    {
        UI_Scene._Instance.OpenUI();
    }

    public void ChangeTableSkin()
    {
    }


    void Btn_Random_Down()
    {
        m_RandomPic.sprite = Manager_Asset._Instance.GetImage("ball_down");
    }

    void Btn_Random_Click()
    {
        // The sprite is restored before the running check so the button never stays in its pressed
        // look.
        m_RandomPic.sprite = Manager_Asset._Instance.GetImage("ball_up");

        if (!Manager_Game._Instance.GameRunning)
            return;

        if (Manager_Game._Instance.MePlayer.m_RadomNum > 0)
        {
            // The item is spent only when CreateRandomBall reports success, so a refused spawn
            // keeps the count.
            if (Manager_Game._Instance.CreateRandomBall())
            {
                Manager_Game._Instance.MePlayer.m_RadomNum--;
                RefreshUI(Type_MainUI.Type_Random);
            }
                
        }
        else
        {
            // With none left, the press becomes an offer to watch a rewarded ad for one more.
            Btn_Radom_Notice_Click();
        }
    }


    void Btn_Bomb_Down()
    {
        m_BombPic.sprite = Manager_Asset._Instance.GetImage("ball_down");
    }

    void Btn_Bomb_Click()
    {
        m_BombPic.sprite = Manager_Asset._Instance.GetImage("ball_up");

        if (!Manager_Game._Instance.GameRunning)
            return;

     

        if (Manager_Game._Instance.MePlayer.m_BombNum > 0)
        {
            if (Manager_Game._Instance.CreateBombBall())
            {
                Manager_Game._Instance.MePlayer.m_BombNum--;
                RefreshUI(Type_MainUI.Type_Bomb);
            }
          
        }
        else
        {
            Btn_Bomb_Notcie_Click();
        }
    }

    void Btn_Task_Click()
    {
        UI_Task._Instance.ShowTask(Manager_Task._Instance.ActTask.strDesc);
    }


    void Btn_Bomb_Notcie_Click()
    {
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_Bomb);
 
        // The callback adds one bomb, refreshes its display, shows the reward popup and disposes
        // the ad; nothing is granted unless it runs.
        Manager_SDK._Instance.SetCompleteCall(() =>
        {
            MePlayer.m_BombNum += 1;
            RefreshUI(Type_MainUI.Type_Bomb);

            UI_Reward._Instance.OpenUI("ball_bomb", true);
            Manager_SDK._Instance.DisposeRewardAds(Type_AD.AD_Bomb);
        });
    }

    void Btn_Radom_Notice_Click()
    {
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_Random);

        Manager_SDK._Instance.SetCompleteCall(() =>
        {
            MePlayer.m_RadomNum += 1;
            RefreshUI(Type_MainUI.Type_Random);

            UI_Reward._Instance.OpenUI("ball_random", true);
            Manager_SDK._Instance.DisposeRewardAds(Type_AD.AD_Random);
        });
    }

    public void ActObj_WhenSceneOpen(bool bAct)
    {
        // Hides or shows the three menu buttons and the whole lower lock panel together.
        m_Obj_Scene.SetActive(bAct);
        m_Obj_Skin.SetActive(bAct);
        m_Obj_System.SetActive(bAct);

        DownObj.SetActive(bAct);
    }

    public void SetIsSyncPos(bool bAct)
    {
        m_bSyncPos = bAct;
    }

    public void AnimaEnd()
    {
        bUPdateSync = false;
    }

    private void FixedUpdate()
    {
        // m_bSyncPos is cleared after one refresh, while bUPdateSync keeps the refresh running
        // each fixed step until AnimaEnd.
        if (m_bSyncPos || bUPdateSync)
        {
            RefreshLockPos();
            m_bSyncPos = false;
        }
    }
}
