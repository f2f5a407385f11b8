/*
 * Saves the root's starting local position in Awake. It can shift the root by a UI offset in
 * pixels, mapping UI x to world x and UI y to world z, and ResetPos restores the saved position.
 */
using UnityEngine;

//场景根节点：跟随皮肤界面移动，关闭后复位
public class Ctr_SceneRoot : MonoBehaviour
{
    private static Ctr_SceneRoot _meInstance;
    public static Ctr_SceneRoot _Instance
    {
        get { return _meInstance; }
    }

    const float fPixelToWorld = 0.01f;
    Vector3 m_vOrignalPos;

    void Awake()
    {
        _meInstance = this;
        m_vOrignalPos = transform.localPosition;
    }

    //界面位置（像素）换算为场景偏移
    public void SetBeginPos(Vector2 vPos)
    {
        // For example, (200, -100) pixels moves the root by (2, 0, -1).
        transform.localPosition = m_vOrignalPos + new Vector3(vPos.x, 0, vPos.y) * fPixelToWorld;
    }

    public void ResetPos()
    {
        transform.localPosition = m_vOrignalPos;
    }
}
