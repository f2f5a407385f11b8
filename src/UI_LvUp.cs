/*
 * Shows the level-up reward panel with the player's level and score. Any of three choice buttons
 * grants gold, and timed delays then reveal a rewarded-ad button and a close button. OpenUI must
 * run first; it calls the idempotent Init, which looks up children and wires the buttons. Closing
 * goes through a shrink tween that ends in CloseUI, which starts a new task and lets the main
 * screen show its target ball again.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_LvUp : UI_Base
{
    private static UI_LvUp _meInstance;

    Format_Num m_LvNum;
    Format_Num m_ScoreNum;
    Format_Num m_GoldNum;

    GameObject m_BtnObj;
    GameObject m_FreeObj;

    GameObject m_CloseObj;

    GameObject m_BackObj;

    GameObject m_EffectObj;

    public static UI_LvUp _Instance
    {
        // On first access this loads the Pre/UI_LvUp prefab and parents it under the game's UI
        // root. It resets rotation and scale and zeroes the rect offsets so the panel stretches
        // over its parent; later accesses return the same component.
        get
        {
            if (_meInstance == null)
            {
                #region prefabs
                GameObject obj = Instantiate(Resources.Load("Pre/UI_LvUp") as GameObject);
                obj.transform.SetParent(Manager_Game._Instance.Root_UI);

                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                RectTransform recTrans = obj.GetComponent<RectTransform>();
                recTrans.offsetMin = Vector2.zero;
                recTrans.offsetMax = Vector2.zero;
              #endregion

                _meInstance = obj.GetComponent<UI_LvUp>();
            }
            return _meInstance;
        }
    }




    private void Awake()
    {

    }


    void Init()
    {
        // m_BackObj is the first field assigned, so non-null means the lookups and added
        // Anima_Scale components already exist; without this return each OpenUI would add another
        // animation component per button.
        if (m_BackObj != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;
        m_EffectObj = transform.Find("Back/Type_Succes").gameObject;
        m_EffectObj.SetActive(false);

        m_LvNum = transform.Find("Back/Num_LV").GetComponent<Format_Num>();
        m_ScoreNum = transform.Find("Back/Num_Score").GetComponent<Format_Num>();
        m_GoldNum = transform.Find("Back/Num_Gold").GetComponent<Format_Num>();

        m_BtnObj = transform.Find("Back/BtnObj").gameObject;

        UI_Button _btn = transform.Find("Back/Btn_Free").GetComponent<UI_Button>();

        m_FreeObj = _btn.gameObject;
        Anima_Scale _anima = _btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);
        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");

        _btn.SetBtnCall(null, Btn_Free_Click, null);




        _btn = transform.Find("Back/Btn_Close").GetComponent<UI_Button>();

        _anima = _btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);
        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");

        _btn.SetBtnCall(null, Btn_Close, null);


        m_CloseObj = _btn.gameObject;


        // All three choice buttons call Btn1_Click, so they give the same reward.
        _btn = m_BtnObj.transform.Find("Btn_1").GetComponent<UI_Button>();

        _anima = _btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);
        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");

        _btn.SetBtnCall(null, Btn1_Click, null);

        _btn = m_BtnObj.transform.Find("Btn_2").GetComponent<UI_Button>();

        _anima = _btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);
        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");

        _btn.SetBtnCall(null, Btn1_Click, null);

        _btn = m_BtnObj.transform.Find("Btn_3").GetComponent<UI_Button>();

        _anima = _btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);
        _btn.SetAnimaCompent(_anima);
        _btn.SetAnima("down", "up");

        _btn.SetBtnCall(null, Btn1_Click, null);

    }

    public void OpenUI()
    {
        Init();

        Manager_Game._Instance.AddUI(this);

        // Hides the main screen's target ball while this panel is up; CloseUI turns it back on.
        UI_Main._Instance.ActDestObj(false);

        // Scale is reset to one because the close tween leaves Back at 0.2 scale.
        m_BackObj.transform.localScale = Vector3.one;
        gameObject.SetActive(true);

        m_LvNum.ShowNum(Manager_Game._Instance.MePlayer.m_Lv, "Num_BW");
        m_ScoreNum.ShowNum(Manager_Game._Instance.MePlayer.m_CurScore, "Num_BW");

        m_GoldNum.gameObject.SetActive(false);
        m_BtnObj.SetActive(true);

        m_FreeObj.SetActive(false);
        m_CloseObj.SetActive(false);

        // The tween is handed this object and the name ActObj, the method that turns on the
        // success effect.
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero, 0.50f, gameObject, "ActObj", iTween.EaseType.easeOutBounce);


        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_LvUp);
    }


    public void ActObj()
    {
        m_EffectObj.SetActive(true);
    }

    void Btn1_Click()
    {
        int win_gold = Const_Data.GetLVUPGold();

        // The choice group is hidden before gold is added, so a second press cannot pay twice.
        m_BtnObj.SetActive(false);
        m_GoldNum.gameObject.SetActive(true);

        m_GoldNum.ShowNum_X(win_gold, "Num_BY", "/money", true);

        Manager_Game._Instance.MePlayer.m_Gold += win_gold;

        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);

        // A repeating invoke with a 1 s period acts as a one-shot delay because ShowBtnFree
        // cancels itself on its first run and schedules ShowBtnClose the same way. The ad button
        // therefore appears about 1 s after the reward and the close button about 2 s after it.
        InvokeRepeating("ShowBtnFree", 1.0f, 1.0f);
    }


    void ShowBtnFree()
    {
        m_FreeObj.SetActive(true);
        CancelInvoke("ShowBtnFree");

        InvokeRepeating("ShowBtnClose", 1.0f, 1.0f);
    }


    void ShowBtnClose()
    {
        m_CloseObj.SetActive(true);

        CancelInvoke("ShowBtnClose");
    }

    void Btn_Free_Click()
    {
        // The panel closes right away whether or not the ad finishes; the extra nViewGold is
        // granted only inside the completion callback, which also disposes the ad.
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_LvUP);

        Manager_SDK._Instance.SetCompleteCall(() =>
        {
            Manager_Game._Instance.MePlayer.m_Gold += Const_Data.nViewGold;
            UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);

            UI_Reward._Instance.OpenUI("金币+" + Const_Data.nViewGold, false);
            Manager_SDK._Instance.DisposeRewardAds(Type_AD.AD_LvUP);
        });

        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one *0.2f, 0.50f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
        // CancelInvoke with no arguments stops every pending invoke on this component, so a
        // scheduled ShowBtnFree or ShowBtnClose cannot reappear after dismissal.
        CancelInvoke();
    }

    void Btn_Close()
    {
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.50f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
        CancelInvoke();
    }


    public void CloseUI()
    {
        // The effect is turned off so the next OpenUI starts without it. The new task is created
        // only once the panel is gone.
        gameObject.SetActive(false);
        m_EffectObj.SetActive(false);
        Manager_Task._Instance.CreateNewTask();
        UI_Main._Instance.ActDestObj(true);
    }

    
}
