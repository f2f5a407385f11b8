/*
 * Pops the ball from zero to full scale with a bounce, then has UI_Main show the stored power.
 */
using UnityEngine;

//目标球升级动画：弹出后显示新数值
public class Ball_LvUP : MonoBehaviour
{
    int m_nPower;

    public void StartAnima(int nPower)
    {
        m_nPower = nPower;
        transform.localScale = Vector3.one;
        Const_Data.ScaleToObj(gameObject, Vector3.zero, 0.5f, gameObject, "AnimaEnd", iTween.EaseType.easeOutBounce);
    }

    void AnimaEnd()
    {
        UI_Main._Instance.ShowDestBall(m_nPower);
    }
}
