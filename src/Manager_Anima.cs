/*
 * Hashes every Anima_Name once in Awake into an array indexed by the enum value, so GetAnimaHash
 * is a plain lookup. This depends on the members counting up from zero with no gaps.
 */
using UnityEngine;

//动画状态哈希
public class Manager_Anima : MonoBehaviour
{
    private static Manager_Anima _meInstance;
    public static Manager_Anima _Instance
    {
        get { return _meInstance; }
    }

    int[] m_HashList;

    void Awake()
    {
        _meInstance = this;
        System.Array names = System.Enum.GetValues(typeof(Anima_Name));
        m_HashList = new int[names.Length];
        foreach (Anima_Name name in names)
        {
            m_HashList[(int)name] = Animator.StringToHash(name.ToString());
        }
    }

    public int GetAnimaHash(Anima_Name name)
    {
        return m_HashList[(int)name];
    }
}
