//任务
public class Data_Task
{
    public string strDesc;
    /// <summary>
    /// CreateNewTask sets this to the player's level plus five.
    /// </summary>
    public int nTargetLv;
    public bool bStart;
}
