/*
 * Counts a panel as open while its own active flag is set, whatever its parents' state.
 */
using UnityEngine;

//界面基类
public class UI_Base : MonoBehaviour
{
    //界面是否打开
    public bool IsAct()
    {
        return gameObject.activeSelf;
    }
}
