/*
 * Runs a settings panel with restart, continue, vibration and music buttons, created lazily under
 * the game's UI root through _Instance. OpenUI wires the buttons once through Init, plays the
 * opening scale on the back panel and sets each toggle sprite from the current setting. Restart
 * begins a new game, and both restart and continue shrink the back panel and have CloseUI invoked
 * by name when the tween ends. The toggles flip flags held by the vibration and sound managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_System : UI_Base {
    private static UI_System _meInstance;

    GameObject m_BackObj;
    Image m_ShakePic;
    Image m_MusicPic;

    /// <summary>
    /// Unlike the other panels, this one has no Awake, so only an instance created through this
    /// property is stored and returned.
    /// </summary>
    public static UI_System _Instance {
        get {
            if (_meInstance == null) {
                GameObject Ui_temp = GameObject.Instantiate(Resources.Load("Pre/UI_System") as GameObject);
                Ui_temp.transform.SetParent(Manager_Game._Instance.Root_UI);
                Ui_temp.transform.localEulerAngles = Vector3.zero;
                Ui_temp.transform.localScale = Vector3.one;
                RectTransform temp_RecTransform = Ui_temp.GetComponent<RectTransform>();
                temp_RecTransform.offsetMin = Vector2.zero;
                temp_RecTransform.offsetMax = Vector2.zero;
                _meInstance = Ui_temp.GetComponent<UI_System>();
            }
            return _meInstance;
        }
    }

    void Init() {
        // m_BackObj is set only here, so Init runs its lookups once.
        if (m_BackObj != null)
            return;

        m_BackObj = transform.Find("Back").gameObject;

        UI_Button tempBtn = transform.Find("Back/btn_Restart").GetComponent<UI_Button>();
        Anima_Scale ta = tempBtn.gameObject.AddComponent<Anima_Scale>();
        ta.AddAnima("down", Const_Data.BtnDownAnima);
        ta.AddAnima("up", Const_Data.BtnUpAnima);
        tempBtn.SetAnimaCompent(ta);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Restart_Click);

        tempBtn = transform.Find("Back/btn_continue").GetComponent<UI_Button>();
        ta = tempBtn.gameObject.AddComponent<Anima_Scale>();
        ta.AddAnima("down", Const_Data.BtnDownAnima);
        ta.AddAnima("up", Const_Data.BtnUpAnima);
        tempBtn.SetAnimaCompent(ta);
        tempBtn.SetAnima("down", "up");
        tempBtn.SetBtnCall(null, Continue_Click);

        tempBtn = transform.Find("Back/btn_Shake").GetComponent<UI_Button>();
        m_ShakePic = tempBtn.transform.GetComponent<Image>();
        // Both toggles register their handler in the first slot of SetBtnCall and get no scale
        // animation, unlike restart and continue.
        tempBtn.SetBtnCall(Shake_Click, null);

        tempBtn = transform.Find("Back/btn_music").GetComponent<UI_Button>();
        m_MusicPic = tempBtn.transform.GetComponent<Image>();
        tempBtn.SetBtnCall(Music_Click, null);
    }

    public void OpenUI() {
        Init();
        Manater_Sound._Instance.PlaySound(Type_Sound.Sound_UIOpen);
        Manager_Game._Instance.AddUI(this);
        this.gameObject.SetActive(true);
        // The scale is reset to one before the tween so each open starts from the same state,
        // whatever the last close left behind.
        m_BackObj.transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(m_BackObj, Vector3.one * 0.2f, 0.5f, iTween.EaseType.easeOutBounce);
        UI_Main._Instance.ActDestObj(false);
        // Each toggle shows the "_o" sprite when its setting is on and the "_c" sprite when it is
        // off.
        if (Manager_Vib._Instance.bShakeOn) {
            m_ShakePic.sprite = Manager_Asset._Instance.GetImage("shake_o");
        } else {
            m_ShakePic.sprite = Manager_Asset._Instance.GetImage("shake_c");
        }
        if (Manater_Sound._Instance.bSoundOn) {
            m_MusicPic.sprite = Manager_Asset._Instance.GetImage("music_o");
        } else {
            m_MusicPic.sprite = Manager_Asset._Instance.GetImage("music_c");
        }
    }

    public void CloseUI() {
        this.gameObject.SetActive(false);
        UI_Main._Instance.ActDestObj(true);
    }

    private void Restart_Click() {
        // The new game starts before the close tween begins; CloseUI is passed by name as a
        // string, so renaming it breaks closing.
        Manager_Game._Instance.StartNewGame();
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, this.gameObject, "CloseUI", iTween.EaseType.easeInBack);
    }

    private void Continue_Click() {
        Const_Data.ScaleToObj_EndCall(m_BackObj, Vector3.one * 0.2f, 0.5f, this.gameObject, "CloseUI", iTween.EaseType.easeInBack);
    }

    private void Shake_Click() {
        // The flag is flipped first, and the sprite is then chosen from the new value.
        Manager_Vib._Instance.bShakeOn = !Manager_Vib._Instance.bShakeOn;
        if (Manager_Vib._Instance.bShakeOn) {
            m_ShakePic.sprite = Manager_Asset._Instance.GetImage("shake_o");
        } else {
            m_ShakePic.sprite = Manager_Asset._Instance.GetImage("shake_c");
        }
    }

    private void Music_Click() {
        Manater_Sound._Instance.bSoundOn = !Manater_Sound._Instance.bSoundOn;
        if (Manater_Sound._Instance.bSoundOn) {
            m_MusicPic.sprite = Manager_Asset._Instance.GetImage("music_o");
        } else {
            m_MusicPic.sprite = Manager_Asset._Instance.GetImage("music_c");
        }
    }
}
