//球的状态
public enum Type_BallState
{
    Lay,        //等待发射
    Dead,       //已在桌面上
}
