/*
 * Finds the main camera and the UI canvas by name in Awake, so both must exist before this
 * component is added.
 */
using UnityEngine;

//触摸：世界相机与画布
public class Manager_Touch : MonoBehaviour
{
    private static Manager_Touch _meInstance;
    public static Manager_Touch _Instance
    {
        get { return _meInstance; }
    }

    public Camera WolrdCamera;
    public RectTransform CanvasRect;

    void Awake()
    {
        _meInstance = this;
        WolrdCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        CanvasRect = GameObject.Find("GUIRoot/Canvas_UI").GetComponent<RectTransform>();
    }
}
