/*
 * Stores a scale and a vertical offset under each name. PlayAnima snaps the transform to that
 * scale and subtracts the offset from its local y, which is how UI_Button gives feedback on press
 * and release.
 */
using UnityEngine;
using System.Collections.Generic;

//按钮缩放动画：每个名字一个缩放值和一个上下偏移
public class Anima_Scale : MonoBehaviour
{
    Dictionary<string, Vector3> m_ScaleList = new Dictionary<string, Vector3>();
    Dictionary<string, int> m_OffsetList = new Dictionary<string, int>();

    /// <summary>
    /// Adding the same name twice throws, because both dictionaries use Add.
    /// </summary>
    public void AddAnima(string strName, Vector3 vScale, int nOffset = 0)
    {
        m_ScaleList.Add(strName, vScale);
        m_OffsetList.Add(strName, nOffset);
    }

    public void PlayAnima(string strName)
    {
        if (strName == null || !m_ScaleList.ContainsKey(strName))
            return;

        transform.localScale = m_ScaleList[strName];
        transform.localPosition -= new Vector3(0, m_OffsetList[strName], 0);
    }
}
