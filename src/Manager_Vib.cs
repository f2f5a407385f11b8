/*
 * Keeps a vibration switch, on by default, and reads the device's unique identifier once in Awake.
 */
using UnityEngine;

//震动
public class Manager_Vib : MonoBehaviour
{
    private static Manager_Vib _meInstance;
    public static Manager_Vib _Instance
    {
        get { return _meInstance; }
    }

    public bool bShakeOn = true;
    public string PhoneCode;

    void Awake()
    {
        _meInstance = this;
        PhoneCode = SystemInfo.deviceUniqueIdentifier;
    }
}
