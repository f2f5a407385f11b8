/*
 * Runs a skin shop panel that pages through skin groups, with each group index mapped to a
 * Pre_SkinGroup that is built on first use and cached in m_GroupList. OpenUI wires the widgets
 * once through Init, shows group 0 and plays the opening animation. The left and right buttons
 * cycle m_CurGroup with wraparound, and RefreshTile updates the title and buttons for the current
 * group. The gold button buys the cheapest skin in groups 0 and 1, and the notice button requests
 * a reward ad whose completion grants gold or, in group 2, a skin. Closing plays an animation, and
 * Anima_CloseEnd then hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Skin : UI_Base {
    private static UI_Skin _meInstance;
    GameObject m_Pre_Group;
    GameObject m_Pre_Skin;

    Transform m_Root_List;
    /// <summary>
    /// One group object per group index, created by GetSkinGroup on first visit and reused
    /// afterwards; CloseUI deactivates them but never removes them.
    /// </summary>
    Dictionary<int, Pre_SkinGroup> m_GroupList = new Dictionary<int, Pre_SkinGroup>();
    int m_CurGroup;
    /// <summary>
    /// Number of groups, taken from Const_Data.MaxSkinType in Init; valid indices run from 0 to
    /// m_MaxGroup minus one.
    /// </summary>
    int m_MaxGroup;
    Pre_Skin m_SelSkin;
    Pre_SkinGroup m_Group;

    /// <summary>
    /// Price and skin ID of the cheapest skin in the current group, recomputed by RefreshTile and
    /// read by the gold and notice buttons.
    /// </summary>
    int m_nUnlockGold;
    int m_nUnlockID;

    GameObject m_TaskObj;
    Image m_Tilte;
    Format_Num m_Btn1_Num;
    Format_Num m_Btn2_Num;

    Animator m_Anima;
    RectTransform m_UIRect;
    /// <summary>
    /// Time of the last group switch; another switch is ignored until m_InvokeTime seconds (one
    /// second) have passed since it.
    /// </summary>
    float m_fClickTime = 0;
    float m_InvokeTime = 1.0f;

    bool bSyncToScene = false;
    bool bCheckOrigin = false;
    Image m_NoticeBtn;
    GameObject m_NoticeIcon;

    /// <summary>
    /// Returns the existing panel or instantiates the prefab under the game's UI root; zeroing both
    /// offsets makes its rect fill exactly the area its anchors span.
    /// </summary>
    public static UI_Skin _Instance {
        get {
            if (_meInstance == null) {
                GameObject Ui_temp = GameObject.Instantiate(Resources.Load("Pre/UI_Skin") as GameObject);
                Ui_temp.transform.SetParent(Manager_Game._Instance.Root_UI);
                Ui_temp.transform.localEulerAngles = Vector3.zero;
                Ui_temp.transform.localScale = Vector3.one;
                RectTransform temp_RecTransform = Ui_temp.GetComponent<RectTransform>();
                temp_RecTransform.offsetMin = Vector2.zero;
                temp_RecTransform.offsetMax = Vector2.zero;
                _meInstance = Ui_temp.GetComponent<UI_Skin>();
            }
            return _meInstance;
        }
    }

    public GameObject Pre_Skin {
        get {
            if (m_Pre_Skin == null) {
                m_Pre_Skin = Resources.Load("Pre/Pre_Skin") as GameObject;
            }
            return m_Pre_Skin;
        }
    }

    void Awake() {
        // Registers any instance as soon as it wakes, so _Instance returns it instead of
        // instantiating a second panel.
        _meInstance = this;
    }

    void Init() {
        // m_Pre_Group is set only here, so a non-null value means the lookups below already ran
        // and later opens skip them.
        if (m_Pre_Group != null)
            return;
        m_Anima = transform.Find("UI").GetComponent<Animator>();
        m_UIRect = transform.Find("UI").GetComponent<RectTransform>();
        m_Pre_Group = Resources.Load("Pre/Child_Group") as GameObject;
        m_Root_List = transform.Find("UI/List_Skin");
        m_Tilte = transform.Find("UI/Title").GetComponent<Image>();

        // The left, right and close buttons get identical press and release scale animations; the
        // gold and notice buttons below pass extra arguments 1 and -1 to AddAnima.
        UI_Button tempBtn = transform.Find("UI/Btn_Left").GetComponent<UI_Button>();
        Anima_Scale ta = tempBtn.gameObject.AddComponent<Anima_Scale>();
        ta.AddAnima("down", Const_Data.BtnDownAnima);
        ta.AddAnima("up", Const_Data.BtnUpAnima);
        tempBtn.SetAnimaCompent(ta);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Btn_Left_Click);

        tempBtn = transform.Find("UI/Btn_Right").GetComponent<UI_Button>();
        ta = tempBtn.gameObject.AddComponent<Anima_Scale>();
        ta.AddAnima("down", Const_Data.BtnDownAnima);
        ta.AddAnima("up", Const_Data.BtnUpAnima);
        tempBtn.SetAnimaCompent(ta);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Btn_Right_Click);

        tempBtn = transform.Find("UI/Btn_Close").GetComponent<UI_Button>();
        ta = tempBtn.gameObject.AddComponent<Anima_Scale>();
        ta.AddAnima("down", Const_Data.BtnDownAnima);
        ta.AddAnima("up", Const_Data.BtnUpAnima);
        tempBtn.SetAnimaCompent(ta);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Btn_Close_Click);

        tempBtn = transform.Find("UI/Btn_Gold").GetComponent<UI_Button>();
        m_Btn1_Num = tempBtn.transform.Find("Num").GetComponent<Format_Num>();
        m_TaskObj = tempBtn.transform.Find("Task").gameObject;
        // The task marker starts hidden; RefreshTile shows it only for group 2.
        m_TaskObj.SetActive(false);
        Anima_Scale taa = tempBtn.gameObject.AddComponent<Anima_Scale>();
        taa.AddAnima("down", Const_Data.BtnDownAnima, 1);
        taa.AddAnima("up", Const_Data.BtnUpAnima, -1);
        tempBtn.SetAnimaCompent(taa);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Btn_Gold_Click);

        tempBtn = transform.Find("UI/Btn_Notice").GetComponent<UI_Button>();
        m_NoticeBtn = tempBtn.transform.GetComponent<Image>();
        m_NoticeIcon = tempBtn.transform.Find("Notice").gameObject;
        m_Btn2_Num = tempBtn.transform.Find("Num").GetComponent<Format_Num>();
        tempBtn.SetBtnCall(null, Btn_NotickClick);
        taa = tempBtn.gameObject.AddComponent<Anima_Scale>();
        taa.AddAnima("down", Const_Data.BtnDownAnima, 1);
        taa.AddAnima("up", Const_Data.BtnUpAnima, -1);
        tempBtn.SetAnimaCompent(taa);
        tempBtn.SetAnima("down", "up");

        m_MaxGroup = Const_Data.MaxSkinType;
    }

    public void OpenUI() {
        Init();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);
        Manager_Game._Instance.AddUI(this);
        UI_Main._Instance.ActDestObj(false);
        // Every open starts at group 0, whatever group was shown when the panel was last closed.
        m_CurGroup = 0;
        m_Group = GetSkinGroup(m_CurGroup);
        m_Group.InitData(m_CurGroup);
        m_Group.SetAct(true);
        m_Group.PlayAnima(Anima_Name.Group_C);
        RefreshTile();
        this.gameObject.SetActive(true);
        m_Anima.Play(Manager_Anima._Instance.GetAnimaHash(Anima_Name.Skin_Open), 0);
    }

    public void Anima_OpenEnd() {
        // Both end handlers turn position syncing off; only Btn_Close_Click turns it on.
        bSyncToScene = false;
        UI_Main._Instance.SetIsSyncPos(bSyncToScene);
    }

    public void Anima_CloseEnd() {
        bSyncToScene = false;
        // Restores the scene root before hiding, which pairs with the SetBeginPos call in
        // Btn_Close_Click.
        Ctr_SceneRoot._Instance.ResetPos();
        CloseUI();
        UI_Main._Instance.SetIsSyncPos(bSyncToScene);
    }

    Pre_SkinGroup GetSkinGroup(int nIndex) {
        // The first request for an index builds the group under the list root with an identity
        // local transform; later requests return the cached component.
        if (!m_GroupList.ContainsKey(nIndex)) {
            GameObject Skin_Group = GameObject.Instantiate(m_Pre_Group);
            Skin_Group.transform.SetParent(m_Root_List);
            Skin_Group.transform.localScale = Vector3.one;
            Skin_Group.transform.localPosition = Vector3.zero;
            Skin_Group.transform.localEulerAngles = Vector3.zero;
            m_GroupList.Add(nIndex, Skin_Group.GetComponent<Pre_SkinGroup>());
        }
        return m_GroupList[nIndex];
    }

    void RefreshTile() {
        // Groups 0 and 1 show the unlock price and ad reward; group 2 hides both numbers, shows
        // the task marker and switches the notice button to the free sprite. Any other index
        // leaves the panel unchanged.
        switch (m_CurGroup) {
            case 0:
                m_Tilte.sprite = Manager_Asset._Instance.GetImage("title_ball");
                m_Tilte.SetNativeSize();
                m_nUnlockGold = Manager_Game._Instance.MePlayer.GetCheapestSkinGold(0);
                m_nUnlockID = Manager_Game._Instance.MePlayer.GetCheapestSkinID(0);
                m_Btn1_Num.ShowNum(m_nUnlockGold, "Num_Y");
                m_Btn2_Num.ShowNum(Const_Data.nViewGold, "Num_Y");
                m_Btn1_Num.gameObject.SetActive(true);
                m_Btn2_Num.gameObject.SetActive(true);
                m_TaskObj.SetActive(false);

                m_NoticeBtn.sprite = Manager_Asset._Instance.GetImage("btn_gold");
                m_NoticeIcon.SetActive(true);
                break;
            case 1:
                m_Tilte.sprite = Manager_Asset._Instance.GetImage("title_table");
                m_Tilte.SetNativeSize();
                m_nUnlockGold = Manager_Game._Instance.MePlayer.GetCheapestSkinGold(1);
                m_nUnlockID = Manager_Game._Instance.MePlayer.GetCheapestSkinID(1);
                m_Btn1_Num.ShowNum(m_nUnlockGold, "Num_Y");
                m_Btn2_Num.ShowNum(Const_Data.nViewGold, "Num_Y");
                m_Btn1_Num.gameObject.SetActive(true);
                m_Btn2_Num.gameObject.SetActive(true);
                m_TaskObj.SetActive(false);

                m_NoticeBtn.sprite = Manager_Asset._Instance.GetImage("btn_gold");
                m_NoticeIcon.SetActive(true);
                break;
            case 2:
                m_nUnlockGold = Manager_Game._Instance.MePlayer.GetCheapestSkinGold(2);
                m_nUnlockID = Manager_Game._Instance.MePlayer.GetCheapestSkinID(2);
                m_Tilte.sprite = Manager_Asset._Instance.GetImage("title_vipball");
                m_Tilte.SetNativeSize();
                m_Btn1_Num.gameObject.SetActive(false);
                m_Btn2_Num.gameObject.SetActive(false);
                m_TaskObj.SetActive(true);

                m_NoticeBtn.sprite = Manager_Asset._Instance.GetImage("btn_free");
                m_NoticeIcon.SetActive(false);
                break;
            default:
                break;

        }
    }

    void CloseUI() {
        foreach (var temp in m_GroupList) {
            temp.Value.SetAct(false);
        }
        m_Group = null;
        this.gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
    }

    private void Btn_Right_Click() {
        // Debounce: with m_InvokeTime at 1.0, a click at 5.4 seconds after a switch at 5.0 is
        // dropped, and a click at 6.1 seconds goes through.
        if ((Time.time - m_fClickTime) < m_InvokeTime) {
            return;
        }

        // Decrements with wraparound: at 0 the index is first set to m_MaxGroup, so with three
        // groups the sequence runs 0, 2, 1, 0.
        if (m_CurGroup == 0) {
            m_CurGroup = m_MaxGroup;
        }
        m_CurGroup--;
        // The outgoing group plays its exit-right animation before the new group is fetched and
        // enters from the left.
        if (m_Group != null) {
            m_Group.PlayAnima(Anima_Name.Group_ToRight);
        }
        m_Group = GetSkinGroup(m_CurGroup);
        m_Group.InitData(m_CurGroup);
        m_Group.SetAct(true);
        m_Group.PlayAnima(Anima_Name.Group_LTC);
        RefreshTile();
        m_fClickTime = Time.time;
    }

    private void Btn_Left_Click() {
        if ((Time.time - m_fClickTime) < m_InvokeTime) {
            return;
        }

        // Increments with wraparound: at the last index it is first set to -1, so with three
        // groups the sequence runs 0, 1, 2, 0.
        if (m_CurGroup >= (m_MaxGroup - 1)) {
            m_CurGroup = -1;
        }
        m_CurGroup++;
        if (m_Group != null) {
            m_Group.PlayAnima(Anima_Name.Group_ToLeft);
        }
        m_Group = GetSkinGroup(m_CurGroup);
        m_Group.InitData(m_CurGroup);
        m_Group.SetAct(true);
        m_Group.PlayAnima(Anima_Name.Group_RTC);
        RefreshTile();
        m_fClickTime = Time.time;
    }

    private void Btn_Gold_Click() {
        // Only groups 0 and 1 can be bought with gold, and group 2 ignores the click; if the
        // player has less gold than m_nUnlockGold, nothing changes.
        switch (m_CurGroup) {
            case 0:
                if (Manager_Game._Instance.MePlayer.m_Gold < m_nUnlockGold) {
                    return;
                }

                // Gold is deducted and the gold display refreshed before the skin is added;
                // InitData and RefreshTile then redraw the group and pick up the next cheapest
                // price.
                Manager_Game._Instance.MePlayer.m_Gold -= m_nUnlockGold;
                UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
                Manager_Game._Instance.MePlayer.AddOneToSkin(m_nUnlockID, true);
                m_Group.InitData(m_CurGroup);
                RefreshTile();
                break;
            case 1:
                if (Manager_Game._Instance.MePlayer.m_Gold < m_nUnlockGold) {
                    return;
                }

                Manager_Game._Instance.MePlayer.m_Gold -= m_nUnlockGold;
                UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
                Manager_Game._Instance.MePlayer.AddOneToSkin(m_nUnlockID, true);
                m_Group.InitData(m_CurGroup);
                RefreshTile();
                break;

            default:
                break;

        }
    }

    private void Btn_NotickClick() {

        // Type_AD.Max remains the ad type when m_CurGroup is outside 0 to 2.
        Type_AD adType = Type_AD.Max;
        switch (m_CurGroup) {
            case 0:
                adType = Type_AD.AD_N_Skin;
                break;
            case 1:
                adType = Type_AD.AD_T_Skin;
                break;
            case 2:
                adType = Type_AD.AD_V_Skin;
                break;
            default:
                break;
        }

        Manager_SDK._Instance.ShowRewardAd(adType);
        // The callback reads m_CurGroup when the ad completes, not when it was requested. adType
        // is captured as the local value from this call.
        Manager_SDK._Instance.SetCompleteCall(() => {
            switch (m_CurGroup) {
                // Groups 0 and 1 grant Const_Data.nViewGold gold and show the amount in the reward
                // popup.
                case 0: {
                        UI_Reward._Instance.OpenUI("金币+" + Const_Data.nViewGold, false);
                        Manager_Game._Instance.MePlayer.m_Gold += Const_Data.nViewGold;
                        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
                        break;
                    }
                case 1: {
                        UI_Reward._Instance.OpenUI("金币+" + Const_Data.nViewGold, false);
                        Manager_Game._Instance.MePlayer.m_Gold += Const_Data.nViewGold;
                        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
                        break;
                    }
                case 2: {
                        // Group 2 grants skin m_nUnlockID as set by the last RefreshTile; if
                        // GetSkin returns null, the callback returns before DisposeRewardAds is
                        // reached.
                        Data_Skin skin = Manager_Game._Instance.MePlayer.GetSkin(m_nUnlockID);
                        if (skin == null) {
                            return;
                        }
                        UI_Reward._Instance.OpenUI(skin.ID + "/" + skin.SkinName, true);
                        Manager_Game._Instance.MePlayer.AddOneToSkin(m_nUnlockID, true);
                        m_Group.InitData(m_CurGroup);
                        RefreshTile();
                        break;
                    }
                default:
                    break;
            }
            Manager_SDK._Instance.DisposeRewardAds(adType);

        });
    }

    private void Btn_Close_Click() {
        // Position syncing stays on while the close animation runs, and the panel's anchored
        // position becomes the scene root's start point; Anima_CloseEnd resets both.
        bSyncToScene = true;
        UI_Main._Instance.SetIsSyncPos(bSyncToScene);
        bCheckOrigin = true;
        Ctr_SceneRoot._Instance.SetBeginPos(m_UIRect.anchoredPosition);
        m_Anima.Play(Manager_Anima._Instance.GetAnimaHash(Anima_Name.Skin_Close));
    }
}
