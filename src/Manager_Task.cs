/*
 * Holds one current task. CreateNewTask replaces it with a target five levels above the player,
 * for example level 3 gives 8, and shows the description in UI_Main's task slot 0.
 */
using UnityEngine;

//任务管理
public class Manager_Task : MonoBehaviour
{
    private static Manager_Task _meInstance;
    public static Manager_Task _Instance
    {
        get { return _meInstance; }
    }

    public Data_Task ActTask = new Data_Task();

    void Awake()
    {
        _meInstance = this;
    }

    //新任务：合成比当前等级高的球，显示在主界面任务栏
    public void CreateNewTask()
    {
        ActTask = new Data_Task();
        ActTask.nTargetLv = Manager_Game._Instance.MePlayer.m_Lv + 5;
        ActTask.strDesc = "合成一个" + ActTask.nTargetLv + "级的球";
        UI_Main._Instance.SetTask(0, ActTask.strDesc);
    }

    public void StartTask()
    {
        ActTask.bStart = true;
    }
}
