/*
 * Shows a reward popup that creates itself from a prefab on first use and displays either a text
 * message or a sprite, chosen per call. OpenUI fills one of the two content objects, draws the
 * popup above its siblings and bounces the back panel in. The OK button shrinks the panel and
 * calls CloseUI by name when the tween ends. CloseUI hides the popup and both content objects and
 * turns the main UI's objects back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Reward : UI_Base
{
    static UI_Reward _meInstance;
    public static UI_Reward _Instance
    {
        get
        {
            if (_meInstance == null)
            {
                GameObject newObj = Instantiate(Resources.Load("Pre/UI_Reward") as GameObject);
                newObj.transform.SetParent(Manager_Game._Instance.Root_UI);

                newObj.transform.localEulerAngles = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
                RectTransform rect = newObj.GetComponent<RectTransform>();
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                _meInstance = newObj.GetComponent<UI_Reward>();
            }
            return _meInstance;
        }
    }

    GameObject m_BackObj;
    Text m_Info;
    /// <summary>
    /// At most one of InfoObj and BallObj is shown at a time: InfoObj for text, BallObj for a
    /// sprite.
    /// </summary>
    GameObject InfoObj;
    GameObject BallObj;
    Image m_BallPic;

    void Init()
    {
        // m_BackObj marks Init as done, so the OK button gets only one Anima_Scale.
        if (m_BackObj != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;
        m_Info = transform.Find("Back/InfoText").GetComponent<Text>();
        InfoObj = m_Info.gameObject;
        m_BallPic = transform.Find("Back/Ball/Ball").GetComponent<Image>();
        BallObj = transform.Find("Back/Ball").gameObject;
        InfoObj.SetActive(false);
        BallObj.SetActive(false);

        UI_Button btnOk = transform.Find("Back/Btn_Free").GetComponent<UI_Button>();
        Anima_Scale btnScale = btnOk.gameObject.AddComponent<Anima_Scale>();
        btnScale.AddAnima("down", Const_Data.BtnDownAnima);
        btnScale.AddAnima("up", Const_Data.BtnUpAnima);
        btnOk.SetAnimaCompent(btnScale);
        btnOk.SetAnima("down", "up");
        btnOk.SetBtnCall(null, Ok_Click);
    }

    /// <summary>
    /// When bBall is true, str is an image key for Manager_Asset and the sprite is shown at native
    /// size; otherwise str is shown as text. For example, OpenUI(text, false) shows InfoObj with
    /// that text and hides BallObj.
    /// </summary>
    public void OpenUI(string str, bool bBall)
    {
        Init();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);
        Manager_Game._Instance.AddUI(this);
        // Moving to the last sibling draws the popup above other panels under the same root, such
        // as the result panel that opens it.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);

        InfoObj.SetActive(!bBall);
        BallObj.SetActive(bBall);

        m_BackObj.transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(m_BackObj, Vector3.zero, 0.5f, iTween.EaseType.easeOutBounce);
        UI_Main._Instance.ActDestObj(false);
        if (bBall)
        {
            m_BallPic.sprite = Manager_Asset._Instance.GetImage(str);
            m_BallPic.SetNativeSize();
        }
        else
        {
            m_Info.text = str;
        }
    }

    void Ok_Click()
    {
        // CloseUI runs by name when the shrink tween ends, so the panel stays visible while it
        // shrinks.
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, gameObject, "CloseUI", iTween.EaseType.easeInBack);
    }

    void CloseUI()
    {
        gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
        // Both content objects are hidden again so the next OpenUI starts from the state Init
        // left.
        InfoObj.SetActive(false);
        BallObj.SetActive(false);
    }
}
