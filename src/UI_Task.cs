/*
 * Shows one panel in two modes: ShowTask displays a task description with a ready button, and
 * ShowTaskComplete shows progress marks and a skin picture with a get button. bShowTask records
 * the mode, so Btn_Ok_Click either starts the task or adds unlock progress for the saved skin. It
 * then shrinks the back panel and has CloseUI invoked by name. Init caches the child widgets on
 * first use, and _Instance creates the panel under the game's UI root when none exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UI_Task : UI_Base {
    private static UI_Task _meInstance;

    GameObject m_BackObj;
    Text m_TaskInfo;
    GameObject m_ProGressObj;
    Image m_Title;
    Image m_BtnPic;
    Image m_SkinPic;

    RectTransform m_TitleRect;

    /// <summary>
    /// True in description mode and false in completion mode; each Show method sets it.
    /// </summary>
    bool bShowTask = true;
    UI_Button m_Btn_OK;
    Vector2 m_vSize;
    GameObject[] m_OKObj;
    /// <summary>
    /// Skin ID and progress count saved by ShowTaskComplete for Btn_Ok_Click to apply.
    /// </summary>
    int m_nSkinID;
    int m_UnLockNum;

    public static UI_Task _Instance {
        get {
            if (_meInstance == null) {
                GameObject Ui_temp = GameObject.Instantiate(Resources.Load("Pre/UI_Task") as GameObject);
                Ui_temp.transform.SetParent(Manager_Game._Instance.Root_UI);
                Ui_temp.transform.localEulerAngles = Vector3.zero;
                Ui_temp.transform.localScale = Vector3.one;
                RectTransform temp_RecTransform = Ui_temp.GetComponent<RectTransform>();
                temp_RecTransform.offsetMin = Vector2.zero;
                temp_RecTransform.offsetMax = Vector2.zero;
                _meInstance = Ui_temp.GetComponent<UI_Task>();
            }
            return _meInstance;
        }
    }

    void Awake() {
        _meInstance = this;
    }

    void Init() {
        // m_TaskInfo is set only here, so later calls skip the lookups.
        if (m_TaskInfo != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;
        m_TaskInfo = transform.Find("Back/TaskInfo").GetComponent<Text>();
        m_ProGressObj = transform.Find("Back/Progress").gameObject;
        m_Title = transform.Find("Back/Title").GetComponent<Image>();
        m_Btn_OK = transform.Find("Back/Btn_OK").GetComponent<UI_Button>();
        m_BtnPic = transform.Find("Back/Btn_OK").GetComponent<Image>();
        m_Btn_OK.SetBtnCall(null, Btn_Ok_Click);

        Anima_Scale temAnim = m_Btn_OK.gameObject.AddComponent<Anima_Scale>();
        temAnim.AddAnima("down", Const_Data.BtnDownAnima, 1);
        temAnim.AddAnima("up", Const_Data.BtnUpAnima, -1);
        m_Btn_OK.SetAnimaCompent(temAnim);
        m_Btn_OK.SetAnima("down", "up");
        // Five progress marks are found at children "1/Ok" to "5/Ok" under Progress and start
        // hidden; the fifth holds the skin picture and is switched back on, and no later code
        // hides it.
        m_OKObj = new GameObject[5];
        for (int i = 0; i < 5; i++) {
            m_OKObj[i] = m_ProGressObj.transform.Find((i + 1) + "/Ok").gameObject;
            m_OKObj[i].SetActive(false);
        }
        m_SkinPic = m_OKObj[4].GetComponent<Image>();
        m_OKObj[4].SetActive(true);
    }

    public void ShowTask(string str) {
        Init();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_TaskUI);
        Manager_Game._Instance.AddUI(this);
        UI_Main._Instance.ActDestObj(false);
        this.gameObject.SetActive(true);
        m_BackObj.transform.localScale = Vector3.one;
        // The scale is reset to one before the tween so repeated opens start from the same state.
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero);
        m_Title.sprite = Manager_Asset._Instance.GetImage("title_task");
        m_Title.SetNativeSize();
        m_TaskInfo.text = str;
        m_TaskInfo.gameObject.SetActive(true);
        m_ProGressObj.SetActive(false);
        m_BtnPic.sprite = Manager_Asset._Instance.GetImage("Btn_Ready");
        m_BtnPic.SetNativeSize();
        bShowTask = true;
    }

    public void ShowTaskComplete(int nNum, string strBall, int SkinID) {
        Init();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_TaskUI);
        Manager_Game._Instance.AddUI(this);
        UI_Main._Instance.ActDestObj(false);
        this.gameObject.SetActive(true);
        m_BackObj.transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero);
        m_TaskInfo.gameObject.SetActive(false);
        m_ProGressObj.SetActive(true);
        m_Title.sprite = Manager_Asset._Instance.GetImage("title_complete");
        m_Title.SetNativeSize();
        m_BtnPic.sprite = Manager_Asset._Instance.GetImage("Btn_Get");
        m_BtnPic.SetNativeSize();

        // Marks below nNum are shown, capped at five, and marks from nNum up to index 3 are
        // hidden; with nNum 2, marks 0 and 1 show, 2 and 3 hide, and mark 4 keeps the skin
        // picture.
        for (int i = 0; i < nNum && i < 5; i++) {
            m_OKObj[i].SetActive(true);
        }
        for (int j = nNum; j < 4; j++) {
            m_OKObj[j].SetActive(false);
        }
        m_SkinPic.sprite = Manager_Asset._Instance.GetImage(strBall);
        bShowTask = false;
        m_nSkinID = SkinID;
        m_UnLockNum = nNum;
    }
    private void Btn_Ok_Click() {
        if (bShowTask == true) {
            Manager_Task._Instance.StartTask();
        } else {
            // Adds the count shown in the panel to the saved skin's unlock progress.
            Manager_Game._Instance.MePlayer.AddUnLockProgress(m_nSkinID, m_UnLockNum);
        }

        // CloseUI is passed by name as a string, so it must keep that name to be called when the
        // shrink tween ends.
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, this.gameObject, "CloseUI");
    }

    public void CloseUI() {
        this.gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
    }
}
