using UnityEngine;

//新手引导
public class UI_Guide : MonoBehaviour
{
    bool m_bInit;

    //预制体已布置好，只需标记
    public void Init()
    {
        if (m_bInit)
            return;
        m_bInit = true;
    }

    public void SetAct(bool bAct)
    {
        gameObject.SetActive(bAct);
    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
