/*
 * Fills one shop page with a grid of Pre_Skin cells for a skin group, reusing cells made on
 * earlier calls, and plays page animations by their hashed names. Init runs lazily, so PlayAnima
 * works even before InitData.
 */
using UnityEngine;
using System.Collections.Generic;

//皮肤商店的一组皮肤
public class Pre_SkinGroup : MonoBehaviour
{
    const int nRowCnt = 3;
    const float fCellSize = 300;

    Animator m_Anima;
    Transform m_Grid;
    List<Pre_Skin> m_SkinList = new List<Pre_Skin>();

    void Init()
    {
        if (m_Anima != null)
            return;

        m_Anima = GetComponent<Animator>();
        m_Grid = transform.Find("Grid");
    }

    public void InitData(int nGroup)
    {
        Init();

        int i = 0;
        foreach (Data_Skin skin in Manager_Game._Instance.MePlayer.GetSkinList(nGroup).Values)
        {
            if (i >= m_SkinList.Count)
            {
                GameObject obj = Instantiate(UI_Skin._Instance.Pre_Skin);
                obj.transform.SetParent(m_Grid);
                obj.transform.localScale = Vector3.one;
                // Three cells per row, 300 apart, centred on the middle column. For example, cell
                // 4 goes to (0, -300).
                obj.transform.localPosition = new Vector3((i % nRowCnt - 1) * fCellSize, -(i / nRowCnt) * fCellSize, 0);
                m_SkinList.Add(obj.GetComponent<Pre_Skin>());
            }
            m_SkinList[i].InitData(skin);
            i++;
        }

        // Cells beyond the group's skin count are hidden, not destroyed, so a later fill can reuse
        // them.
        for (; i < m_SkinList.Count; i++)
        {
            m_SkinList[i].gameObject.SetActive(false);
        }
    }

    public void SetAct(bool bAct)
    {
        gameObject.SetActive(bAct);
    }

    public void PlayAnima(Anima_Name name)
    {
        Init();
        m_Anima.Play(Manager_Anima._Instance.GetAnimaHash(name));
    }
}
