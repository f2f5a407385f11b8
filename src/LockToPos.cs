/*
 * Places the object once at the plane's position plus vOffset scaled by the plane's world scale,
 * then clears bTest. SetAct activates the object and requests that placement.
 */
using UnityEngine;

//场景物体：固定在桌面上的位置
public class LockToPos : MonoBehaviour
{
    public Transform PlaneTrans;
    public bool bTest;          //为 true 时重新定位
    public Vector3 vOffset;     //相对桌面的位置

    public void SetAct(bool bAct)
    {
        gameObject.SetActive(bAct);
        bTest = bAct;
    }

    void Update()
    {
        if (!bTest || PlaneTrans == null)
            return;

        bTest = false;
        transform.position = PlaneTrans.position + Vector3.Scale(PlaneTrans.lossyScale, vOffset);
    }
}
