/*
 * Shows one shop skin. It finds its Pic and Lock children once, then names the object after the
 * skin ID, sets the sprite at native size, and shows the lock while the skin is locked.
 */
using UnityEngine;
using UnityEngine.UI;

//皮肤商店的一个皮肤：图片和锁
public class Pre_Skin : MonoBehaviour
{
    Image m_Pic;
    GameObject m_LockObj;

    void Init()
    {
        if (m_Pic != null)
            return;

        m_Pic = transform.Find("Pic").GetComponent<Image>();
        m_LockObj = transform.Find("Lock").gameObject;
    }

    public void InitData(Data_Skin skin)
    {
        Init();

        gameObject.name = skin.ID.ToString();
        gameObject.SetActive(true);
        m_Pic.sprite = Manager_Asset._Instance.GetImage(skin.PicName);
        m_Pic.SetNativeSize();
        m_LockObj.SetActive(skin.bLock);
    }
}
