/*
 * Forwards Unity's pointer down, up and click events to the callbacks given to SetBtnCall. On down
 * and up it also plays the named Anima_Scale animations when a component is set. Unset callbacks
 * are skipped, and PlayAnima ignores null or unknown names.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

//按钮：按下、点击、抬起的回调，按下和抬起时播放缩放动画
public class UI_Button : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    Action m_DownCall;
    Action m_ClickCall;
    Action m_UpCall;

    Anima_Scale m_Anima;
    string m_strDownAnima;
    string m_strUpAnima;

    public void SetBtnCall(Action DownCall, Action ClickCall, Action UpCall = null)
    {
        m_DownCall = DownCall;
        m_ClickCall = ClickCall;
        m_UpCall = UpCall;
    }

    public void SetAnimaCompent(Anima_Scale anima)
    {
        m_Anima = anima;
    }

    public void SetAnima(string strDown, string strUp)
    {
        m_strDownAnima = strDown;
        m_strUpAnima = strUp;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_Anima != null)
            m_Anima.PlayAnima(m_strDownAnima);
        if (m_DownCall != null)
            m_DownCall();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_Anima != null)
            m_Anima.PlayAnima(m_strUpAnima);
        if (m_UpCall != null)
            m_UpCall();
    }

    /// <summary>
    /// Unity sends the click after the up event, and only when the pointer is released over the
    /// object it pressed.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_ClickCall != null)
            m_ClickCall();
    }
}
