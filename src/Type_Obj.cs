//特效类型，名字即 Resources/Effect 下的预制体名
public enum Type_Obj
{
    ball_collision,
    ball_combine,
}
