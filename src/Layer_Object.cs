//物体层
public enum Layer_Object
{
    Ball,
    Wall,
    UI,
    Ground,
    Laser,
    /// <summary>
    /// Max follows the five layers, so its value is 5, the layer count.
    /// </summary>
    Max,
}
