/*
 * Shows a result panel that creates itself from a prefab on first use and pops its back panel in
 * with a bounce. Init wires two animated buttons once. The free button requests a reward ad and
 * registers a completion callback that opens the reward panel and continues the game. The restart
 * button starts a new game. Both buttons shrink the panel and then call CloseUI by name when the
 * tween ends, which hides it and turns the main UI's objects back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Result : UI_Base
{
    static UI_Result _meInstance;
    /// <summary>
    /// Loads and instantiates the prefab on first access, parents it to the UI root and zeroes the
    /// rect offsets so its edges sit on its anchors; later calls return the cached component.
    /// </summary>
    public static UI_Result _Instance
    {
        get
        {
            if (_meInstance == null)
            {
                GameObject newObj = Instantiate(Resources.Load("Pre/UI_Result") as GameObject);
                newObj.transform.SetParent(Manager_Game._Instance.Root_UI);

                newObj.transform.localEulerAngles = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                RectTransform rect = newObj.GetComponent<RectTransform>();
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                _meInstance = newObj.GetComponent<UI_Result>();
            }
            return _meInstance;
        }
    }

    GameObject m_BackObj;

    void Awake()
    {
    }

    void Init()
    {
        // m_BackObj doubles as the initialized flag, so repeated OpenUI calls do not add a second
        // Anima_Scale to each button.
        if (m_BackObj != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;

        UI_Button btnFree = transform.Find("Back/Btn_Free").GetComponent<UI_Button>();
        Anima_Scale btnScale = btnFree.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btnFree.SetAnimaCompent(btnScale);
        btnFree.SetAnima("down", "up");
        btnFree.SetBtnCall(null, Btn_Free_Click);


        UI_Button btnRestart = transform.Find("Back/Btn_Restart").GetComponent<UI_Button>();
        btnScale = btnRestart.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btnRestart.SetAnimaCompent(btnScale);
        btnRestart.SetAnima("down", "up");
        btnRestart.SetBtnCall(null, Btn_ReStatrClick);
    }

    public void OpenUI()
    {
        Init();
        Manager_Game._Instance.AddUI(this);
        UI_Main._Instance.ActDestObj(false);
        gameObject.SetActive(true);

        // Resets the scale to one before the tween, so a panel left at 0.2 by the closing
        // animation reopens from the same start.
        m_BackObj.transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero, 0.5f, iTween.EaseType.easeOutBounce);
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
    }

    void Btn_Free_Click()
    {
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_ReLive);
        // The callback is registered after the ad is requested; it opens the reward panel,
        // continues the game with the initial shot count and then disposes the ad.
        Manager_SDK._Instance.SetCompleteCall( delegate()
        {
            UI_Reward._Instance.OpenUI("复活+1", false);

            Manager_Game._Instance.ContinueGame(Const_Data.InitShotNum);
            Manager_SDK._Instance.DisposeRewardAds(Type_AD.AD_ReLive);
        });
        // The panel starts closing right away rather than after the ad; CloseUI is reached by name
        // through the tween end call, so renaming it breaks closing.
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
    }

    void Btn_ReStatrClick()
    {
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
        Manager_Game._Instance.StartNewGame();
    }
}
