//球的类型
public enum Type_Ball
{
    /// <summary>
    /// Any type other than Bomb and Random takes the player's skin material in Ctr_Ball.SetType.
    /// </summary>
    Normal,
    Bomb,
    Random,
}
