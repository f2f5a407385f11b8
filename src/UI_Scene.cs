/*
 * Shows a scene-skin browser. Opening it pauses the game, shrinks the scene root and the main UI's
 * top object to 0.8, and hides the ball, text and born roots. On the first open it builds a skin
 * list from GetSkinList(3) and clones or trims page indicators to match the skin count.
 * RefreshChild shows the current skin's title, progress and the buttons that apply to it, and
 * previews its plane texture. Left and right wrap the index, and CloseUI reverses the opening and
 * restores the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_Scene : UI_Base
{
    static UI_Scene _meInstance;
    public static UI_Scene _Instance
    {
        get
        {
            if (_meInstance == null)
            {
                GameObject newObj = Instantiate(Resources.Load("Pre/UI_Scene") as GameObject);
                newObj.transform.SetParent(Manager_Game._Instance.Root_UI);

                newObj.transform.localEulerAngles = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                RectTransform rect = newObj.GetComponent<RectTransform>();
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                _meInstance = newObj.GetComponent<UI_Scene>();
            }
            return _meInstance;
        }
    }

    /// <summary>
    /// m_FillPic also marks Init as done, so buttons are wired only once.
    /// </summary>
    Image m_FillPic;
    Image m_Title;
    Format_Num m_NumScr;

    Format_Num m_GoldNum;
    /// <summary>
    /// Holds the pt child of each page indicator rather than the page object itself; entry i
    /// matches skin i.
    /// </summary>
    List<GameObject> m_PageList = new List<GameObject>();

    List<Data_Skin> m_SceneList;

    int m_CurIndex = 0;
    /// <summary>
    /// m_MaxIndex is the skin count, so valid indices run from 0 to m_MaxIndex - 1.
    /// </summary>
    int m_MaxIndex = 0;

    GameObject m_UnLockObj;
    GameObject m_GoldObj;
    GameObject m_FreeObj;
    GameObject m_ProgressObj;
    GameObject m_UseBtn;
    GameObject m_PtObj;

    void Awake()
    {
    }

    void Init()
    {
        
        if (m_FillPic != null)
            return;


        m_FillPic = transform.Find("ProGress/Fill").GetComponent<Image>();
        m_NumScr = transform.Find("ProGress/Num").GetComponent<Format_Num>();
        m_FillPic.fillAmount = 1;

        m_Title = transform.Find("Title").GetComponent<Image>();
        
        m_PtObj = transform.Find("Back/0").gameObject;
        m_PageList.Clear();
        // The prefab supplies the first indicator; OpenUI clones m_PtObj for the rest.
        m_PageList.Add(m_PtObj.transform.Find("pt").gameObject);
        m_PageList[0].SetActive(false);

        m_UseBtn = transform.Find("Btn_Use").gameObject;
        m_UseBtn.SetActive(false);

        m_ProgressObj = transform.Find("ProGress").gameObject;

        UI_Button btn = transform.Find("Btn_Unlock").GetComponent<UI_Button>();
        m_UnLockObj = btn.gameObject;
        Anima_Scale btnScale = m_UnLockObj.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, UnLock_Click);

        btn = transform.Find("Btn_Gold").GetComponent<UI_Button>();
        m_GoldObj = btn.gameObject;
        m_GoldNum= m_GoldObj.transform.Find("Gold").GetComponent<Format_Num>();
        btnScale = m_GoldObj.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, Gold_Click);

        btn = transform.Find("Btn_Free").GetComponent<UI_Button>();
        m_FreeObj = btn.gameObject;
        btnScale = m_FreeObj.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, Free_Click);

        btn = m_UseBtn.GetComponent<UI_Button>();
        btnScale = m_UseBtn.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, Use_Click);


        btn = transform.Find("Btn_Left").GetComponent<UI_Button>();
        btnScale = btn.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, Left_Click);

        btn = transform.Find("Btn_Right").GetComponent<UI_Button>();
        btnScale = btn.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, Right_Click);

        btn = transform.Find("Btn_Close").GetComponent<UI_Button>();
        btnScale = btn.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btn.SetAnimaCompent(btnScale);
        btn.SetAnima("down", "up");
        btn.SetBtnCall(null, CloseUI);
    }

    /// <summary>
    /// Only the x scale of the scene root is captured, and it is restored on all three axes on
    /// close, so a uniform scale is assumed.
    /// </summary>
    float fOrignalValue;

    public void OpenUI()
    {
        Init();
        Manager_Game._Instance.AddUI(this);

        Manager_Game._Instance.PauseGame();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);
        // For example, a root scale of 1.25 tweens to 1.0 here and back to 1.25 in CloseUI.
        fOrignalValue = Manager_Game._Instance.Root_Scene.localScale.x;

        float fNewValue = fOrignalValue * 0.8f;
        iTween.ScaleTo(Manager_Game._Instance.Root_Scene.gameObject, iTween.Hash("x", fNewValue, "y", fNewValue, "z", fNewValue, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
        UI_Main._Instance.ActObj_WhenSceneOpen(false);
        UI_Main._Instance.bUPdateSync = true;
        // UI_Main's AnimaEnd is the completion target of this tween; bUPdateSync is set just
        // before it, and CloseUI sets it again.
        iTween.ScaleTo(UI_Main._Instance.UPObj, iTween.Hash("x",0.8f,"y",0.8f,"z",0.8f,"time",0.5f,"easeType",iTween.EaseType.easeOutBounce,"oncompletetarget",UI_Main._Instance.gameObject,"oncomplete","AnimaEnd"));
        gameObject.SetActive(true);
        Manager_Game._Instance.Root_Ball.gameObject.SetActive(false);
        Manager_Game._Instance.Root_Text.gameObject.SetActive(false);
        Manager_Game._Instance.Root_Born.gameObject.SetActive(false);
        // The list is built only once, so later opens reuse the same skins and indicators.
        if (m_SceneList == null)
        {
            m_SceneList = new List<Data_Skin>();
            foreach (KeyValuePair<int, Data_Skin> kv in Manager_Game._Instance.MePlayer.GetSkinList( 3))
            {
                m_SceneList.Add(kv.Value);
            }
            m_MaxIndex = m_SceneList.Count;
            // nD is the skin count minus the existing indicators. For example, 4 skins and 1
            // indicator gives nD = 3 clones named 1, 2 and 3, while a negative nD removes that
            // many entries from the end.
            int nD = m_MaxIndex - m_PageList.Count;
            if (nD > 0)
            {
                for (int i = 0; i < nD; i++)
                {
                    GameObject newObj = GameObject.Instantiate(m_PtObj);
                    newObj.transform.SetParent(m_PtObj.transform.parent);
                    newObj.transform.localScale = Vector3.one;
                    newObj.transform.localEulerAngles = Vector3.zero;
                    GameObject ptCreate = newObj.transform.Find("pt").gameObject;
                    ptCreate.SetActive(false);
                    m_PageList.Add(ptCreate);
                    // Naming each clone after its list index keeps the names in step with the skin
                    // order.
                    newObj.name = (m_PageList.Count - 1).ToString();
                }
            }
            else
            {
                nD = -nD;
                for(int i = 0 ; i <nD ; i++ )
                {
                    // Destroys the pt object held in the list and drops its entry.
                    GameObject.Destroy(m_PageList[m_PageList.Count - 1]);
                    m_PageList.RemoveAt(m_PageList.Count - 1);
                }
            }
        }
        

        // Every open starts at the first skin.
        m_CurIndex = 0;
        RefreshChild(m_CurIndex);

        
    }

    void RefreshChild(int nIndex)
    {
        for (int i = 0; i < m_PageList.Count; i++)
        {
            // Only the indicator at nIndex is shown.
            m_PageList[i].SetActive( i == nIndex);
        }

        Data_Skin tmpSkin = m_SceneList[nIndex];
        bool bUse = tmpSkin.ID == Manager_Game._Instance.MePlayer.m_UseSceneID;
        // The use button shows for an unlocked skin that is not in use. While the skin is locked,
        // gold and free show until CurCnt reaches MaxCnt, and then unlock replaces them. For
        // example, a locked skin at 2 of 5 shows progress, gold and free.
        m_UseBtn.SetActive(!tmpSkin.bLock && !bUse);
        m_ProgressObj.SetActive(tmpSkin.bLock);
        m_GoldObj.SetActive(tmpSkin.CurCnt < tmpSkin.MaxCnt && tmpSkin.bLock);
        m_FreeObj.SetActive(tmpSkin.CurCnt < tmpSkin.MaxCnt && tmpSkin.bLock);
        m_UnLockObj.SetActive(tmpSkin.CurCnt >= tmpSkin.MaxCnt && tmpSkin.bLock);


        m_Title.sprite = Manager_Asset._Instance.GetImage(tmpSkin.SkinName);
        m_Title.SetNativeSize();

        // The ratio is clamped to 1 and shown as a truncated percent: 2 of 5 gives 0.4 and 40, 2
        // of 3 gives 66, and 6 of 5 shows 100.
        float fV = (float)tmpSkin.CurCnt/tmpSkin.MaxCnt;
        fV = fV > 1.0f ? 1.0f : fV;
        m_FillPic.fillAmount = fV;
        int nV = (int) (fV * 100);
        m_NumScr.ShowNum_X(nV, "Num_P", "/P");
        m_GoldNum.ShowNum(tmpSkin.UnLockCost, "Num_Y");

        // Passes true here, while Use_Click passes false for the same skin.
        Manager_Scene._Instance.ChangePlaneTex(tmpSkin.ID, true);
    }

    void CloseUI()
    {

        // Reverses OpenUI: resumes the game, reactivates the three roots, and tweens the scene
        // root back to the captured scale and the top object back to 1.
        Manager_Game._Instance.ResumeGame();
        gameObject.SetActive(false);
        Manager_Game._Instance.Root_Ball.gameObject.SetActive(true);
        Manager_Game._Instance.Root_Text.gameObject.SetActive(true);
        Manager_Game._Instance.Root_Born.gameObject.SetActive(true);
        iTween.ScaleTo(Manager_Game._Instance.Root_Scene.gameObject, iTween.Hash("x", fOrignalValue, "y", fOrignalValue, "z", fOrignalValue, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce));
        iTween.ScaleTo(UI_Main._Instance.UPObj, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "time", 0.5f, "easeType", iTween.EaseType.easeOutBounce, "oncompletetarget", UI_Main._Instance.gameObject, "oncomplete", "AnimaEnd"));
        UI_Main._Instance.bUPdateSync = true;
        UI_Main._Instance.ActObj_WhenSceneOpen(true);
        // Restores the scene after any texture preview made while browsing.
        Manager_Scene._Instance.RestoreScene();
    }

    void UnLock_Click()
    {
        Data_Skin tmpSkin = m_SceneList[m_CurIndex];
        // Unlocking only clears the skin's lock flag, and only once its count has reached MaxCnt.
        if (tmpSkin.CurCnt >= tmpSkin.MaxCnt)
        {
            tmpSkin.bLock = false;
            RefreshChild(m_CurIndex);
        }
    }

    void Gold_Click()
    {
        Data_Skin tmpSkin = m_SceneList[m_CurIndex];
        // Returns unchanged when the player has less gold than the cost; otherwise it deducts the
        // cost, refreshes the gold display and adds one to the skin's count.
        if (tmpSkin.UnLockCost > Manager_Game._Instance.MePlayer.m_Gold)
        {
            return;
        }
        Manager_Game._Instance.MePlayer.m_Gold -= tmpSkin.UnLockCost;
        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
        Manager_Game._Instance.MePlayer.AddOneToSkin(tmpSkin.ID, true);
        RefreshChild(m_CurIndex);
    }

    void Free_Click()
    {
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_S_Skin);
        // The callback reads m_CurIndex when the ad completes, so it credits whichever skin is
        // current at that moment.
        Manager_SDK._Instance.SetCompleteCall( delegate()
        {
            Manager_SDK._Instance.DisposeRewardAds(Type_AD.AD_S_Skin);
            Data_Skin tmpSkin = m_SceneList[m_CurIndex];
            UI_Reward._Instance.OpenUI("解锁次数+1", false);
            Manager_Game._Instance.MePlayer.AddOneToSkin(tmpSkin.ID, false);
            RefreshChild(m_CurIndex);
        });
       
    }

    void Left_Click()
    {
        if (m_CurIndex <= 0)
        {
            // The index wraps around: with 3 skins, left from 0 goes to 2.
            m_CurIndex = m_MaxIndex - 1;
        }
        else
        {
            m_CurIndex--;
        }
        RefreshChild(m_CurIndex);
    }

    void Right_Click()
    {
        RefreshChild(m_CurIndex);
        // Going right from the last skin wraps to 0: with 3 skins, 2 goes to 0.
        if (m_CurIndex >= m_MaxIndex - 1)
        {
            m_CurIndex = 0;
        }
        else
        {
            m_CurIndex++;
        }
        RefreshChild(m_CurIndex);
    }

    void Use_Click()
    {
        Data_Skin tmpSkin = m_SceneList[m_CurIndex];
        // Records the chosen scene and applies its texture; the refresh then hides the use button
        // because the skin is now in use.
        Manager_Game._Instance.MePlayer.m_UseSceneID = tmpSkin.ID;
        Manager_Scene._Instance.ChangePlaneTex(tmpSkin.ID, false);
        RefreshChild(m_CurIndex);
    }
}
