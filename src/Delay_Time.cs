/*
 * Adds frame time until fDelay seconds have passed, then resets the counter and hands the effect
 * back to Manager_BackUP's pool.
 */
using UnityEngine;

//特效：时间到后回收到对象池
public class Delay_Time : MonoBehaviour
{
    public Type_Obj ObjType;
    public float fDelay = 1;

    float m_fPass;

    void Update()
    {
        m_fPass += Time.deltaTime;
        if (m_fPass < fDelay)
            return;

        m_fPass = 0;
        Manager_BackUP._Instance.CollectEffect(ObjType, this);
    }
}
