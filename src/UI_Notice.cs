/*
 * Shows a popup shown before a rewarded ad. OpenUI stores the ad type, hides the go button and
 * sets a loading message; ShowGOBtn or the go button then closes the popup and shows the stored
 * ad. The close button shrinks the panel and ends in CloseUI without showing any ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Notice : UI_Base
{
    private static UI_Notice _meInstance;

    GameObject m_BackObj;

    GameObject BtnObj;

    /// <summary>
    /// Set by OpenUI and read by Ok_Click; it holds the type from the most recent open.
    /// </summary>
    Type_AD m_WaitType;       //待看广告

    Text m_Info;

    public static UI_Notice _Instance
    {
        get
        {
            if (_meInstance == null)
            {
                #region prefabs
                GameObject obj = Instantiate(Resources.Load("Pre/UI_Notice") as GameObject);
                obj.transform.SetParent(Manager_Game._Instance.Root_UI);

                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                RectTransform recTrans = obj.GetComponent<RectTransform>();
                recTrans.offsetMin = Vector2.zero;
                recTrans.offsetMax = Vector2.zero;
                #endregion

                _meInstance = obj.GetComponent<UI_Notice>();

                // The new instance starts inactive until OpenUI activates it.
                obj.SetActive(false);
            }
            return _meInstance;
        }
    }


 
    void Init()
    {
        if (m_BackObj != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;
        BtnObj = transform.Find("Back/Btn_GO").gameObject;

        m_Info = transform.Find("Back/InfoText").GetComponent<Text>();

        UI_Button _Btn = BtnObj.transform.GetComponent<UI_Button>();
        Anima_Scale _anima = _Btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);

        _Btn.SetAnimaCompent(_anima);
        _Btn.SetAnima("down", "up");

        _Btn.SetBtnCall(null, Ok_Click, null);


        _Btn = transform.Find("Back/Btn_Close").GetComponent<UI_Button>();
        _anima = _Btn.gameObject.AddComponent<Anima_Scale>();
        _anima.AddAnima("down", Const_Data.BtnDownAnima);
        _anima.AddAnima("up", Const_Data.BtnUpAnima);

        _Btn.SetAnimaCompent(_anima);
        _Btn.SetAnima("down", "up");

        _Btn.SetBtnCall(null, Close_Click, null);
    }

    public void OpenUI(Type_AD _Ad)
    {
        Init();

        m_WaitType = _Ad;

        BtnObj.SetActive(false);

        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);

        Manager_Game._Instance.AddUI(this);


        // Moved to the last sibling so it draws above the other panels under the UI root.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        m_BackObj.transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero, 0.50f, iTween.EaseType.easeOutBounce);
        UI_Main._Instance.ActDestObj(false);
        m_Info.text = "正在加载视频。。。";
    }

    public void ShowGOBtn()
    {
        // Does nothing before Init or when IsAct reports the popup closed; otherwise it acts like
        // the go button.
        if (BtnObj == null || !IsAct())
            return;

        Ok_Click();
    }

    void Ok_Click()
    {

        // Closed before the ad, so the main screen's target ball is re-enabled first, subject to
        // ActDestObj's check.
        CloseUI();

        
        Manager_SDK._Instance.ShowRewardAd(m_WaitType);
    }

    void Close_Click()
    {
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.50f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
    }


    void CloseUI()
    {

        gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
    }
}
