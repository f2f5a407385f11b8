/*
 * Draws a number either as a row of pooled UI images, one sprite named font/character per
 * character, or as pooled ball-number meshes. Every draw first returns the previous pieces to
 * Manager_BackUP, so only one number shows at a time. ShowNumByStep sets a target, and Update
 * moves the shown value toward it each frame.
 */
using UnityEngine;
using System.Collections.Generic;

//数字显示：每个字符一张图片，图片名为 字体/字符
public class Format_Num : MonoBehaviour
{
    const float fCharWidth = 40;

    List<Data_UIImage> m_ImageList = new List<Data_UIImage>();
    List<MeshRenderer> m_BallNumList = new List<MeshRenderer>();

    //逐步增长显示
    string m_strStepFont;
    int m_nShowNum;
    int m_nTargetNum;

    public void ShowNum(int nNum, string strFont)
    {
        ShowChars(GetNumStr(nNum), strFont, false);
    }

    public void ShowNum_Center(int nNum, string strFont)
    {
        ShowChars(GetNumStr(nNum), strFont, true);
    }

    //数字加一个符号图片，如 x、%、金币
    public void ShowNum_X(int nNum, string strFont, string strEx = "/x", bool bFront = false)
    {
        List<string> chars = GetNumStr(nNum);
        if (bFront)
            chars.Insert(0, strEx.TrimStart('/'));
        else
            chars.Add(strEx.TrimStart('/'));
        ShowChars(chars, strFont, false);
    }

    public void ShowNumByStep(int nNum, string strFont)
    {
        m_strStepFont = strFont;
        m_nTargetNum = nNum;
        // Draws at once only when nothing is shown yet. Otherwise Update redraws as it steps.
        if (m_ImageList.Count == 0)
            ShowNum(m_nShowNum, strFont);
    }

    //球上的数字，用球数贴图
    public void ShowNum_Ball(int nNum, string strFont)
    {
        Clear();
        string str = nNum.ToString();
        for (int i = 0; i < str.Length; i++)
        {
            MeshRenderer num = Manager_BackUP._Instance.GetFreeBallNum();
            num.transform.SetParent(transform);
            num.transform.localScale = Vector3.one;
            // Digits are centred 0.5 apart. For example, three digits sit at -0.5, 0 and 0.5.
            num.transform.localPosition = new Vector3((i - (str.Length - 1) / 2f) * 0.5f, 0, 0);
            num.gameObject.SetActive(true);
            num.material.SetTexture("_MainTex", Manager_Asset._Instance.GetTex(strFont + "/" + str[i]));
            m_BallNumList.Add(num);
        }
    }

    void Update()
    {
        if (m_strStepFont == null || m_nShowNum == m_nTargetNum)
            return;

        // Each step is a fifth of the gap, using integer division. Going from 0 toward 23, the
        // first steps are 4, 3, 3 and 2. Once the gap is under 5 the step is 1 or -1, so the value
        // lands exactly on the target.
        int nStep = (m_nTargetNum - m_nShowNum) / 5;
        if (nStep == 0)
            nStep = m_nTargetNum > m_nShowNum ? 1 : -1;
        m_nShowNum += nStep;
        ShowNum(m_nShowNum, m_strStepFont);
    }

    //大于等于 10000 时每三位换一个字母：K M B ...
    List<string> GetNumStr(int nNum)
    {
        int nLetter = -1;
        // For example, 1234567 becomes 1234 with letter index 0, while 9999 stays as plain digits.
        while (nNum >= 10000)
        {
            nNum /= 1000;
            nLetter++;
        }

        List<string> chars = new List<string>();
        foreach (char c in nNum.ToString())
        {
            chars.Add(c.ToString());
        }
        if (nLetter >= 0)
            chars.Add(new string(Manager_Math._Instance.GetLetter(nLetter)));
        return chars;
    }

    void ShowChars(List<string> chars, string strFont, bool bCenter)
    {
        Clear();
        // A centred row starts at minus half its width. For example, three characters sit at -60,
        // -20 and 20.
        float fStart = bCenter ? -chars.Count * fCharWidth / 2 : 0;
        for (int i = 0; i < chars.Count; i++)
        {
            Data_UIImage pic = Manager_BackUP._Instance.GetFreeImage();
            pic.UIPic.transform.SetParent(transform);
            pic.UIPic.transform.localScale = Vector3.one;
            pic.UIPic.gameObject.SetActive(true);
            pic.UIPic.sprite = Manager_Asset._Instance.GetImage(strFont + "/" + chars[i]);
            pic.UIPic.SetNativeSize();
            pic.MeRect.anchoredPosition = new Vector2(fStart + i * fCharWidth, 0);
            m_ImageList.Add(pic);
        }
    }

    //图片还给对象池
    void Clear()
    {
        for (int i = 0; i < m_ImageList.Count; i++)
        {
            Manager_BackUP._Instance.CollectImage(m_ImageList[i]);
        }
        m_ImageList.Clear();

        for (int i = 0; i < m_BallNumList.Count; i++)
        {
            Manager_BackUP._Instance.CollectBallNum(m_BallNumList[i]);
        }
        m_BallNumList.Clear();
    }
}
