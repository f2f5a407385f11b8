//音效，名字即 Resources/Sound 下的文件名
public enum Type_Sound
{
    Sound_UIOpen,
    Sound_TaskUI,
    Sound_LvUp,
}
