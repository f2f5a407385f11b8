/*
 * Builds the scene objects that the scripts later find by name and path: a GUI canvas with its UI
 * roots, a scene root holding the plane and the ball, text, spawn and destination roots, a camera,
 * and one object that carries every manager component. The scene objects and the camera are built
 * before the managers because Manager_Game and Manager_Touch look them up in Awake. Unity runs
 * Awake as each component is added.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the objects of the game's main scene as the scripts find them, and
/// the object that carries the managers, or the demo menu scene (Entry).
/// </summary>
public static class GameScene
{
    /// <summary>Seconds of game time run before the first command.</summary>
    public const float StartTime = 1;

    public static void Build()
    {
        GameObject gui = new GameObject("GUIRoot");
        RectTransform canvas = Child("Canvas_UI", gui).AddComponent<RectTransform>();
        // This is the same 1080 by 1920 shape the camera aspect uses below.
        canvas.sizeDelta = new Vector2(1080, 1920);
        Child("Root_UI", canvas.gameObject).AddComponent<RectTransform>();
        Child("Root_Collect", canvas.gameObject);

        GameObject root = new GameObject("Root_Scene");
        root.AddComponent<Ctr_SceneRoot>();
        GameObject plane = Child("Plane", root);
        plane.transform.localScale = new Vector3(10, 1, 10);
        plane.AddComponent<MeshRenderer>();
        Child("Root_Ball", root);
        Child("Root_Text", root);
        // These offsets are local to Root_Scene, so they move when Ctr_SceneRoot shifts the root.
        // Manager_Game spawns new balls at Root_Born's position.
        Child("Root_Born", root).transform.localPosition = new Vector3(0, 0, -6);
        Child("Root_Dest", root).transform.localPosition = new Vector3(0, 0, 6);

        GameObject cam = new GameObject("Main Camera");
        cam.transform.localPosition = new Vector3(0, 10, 0);
        Camera camera = cam.AddComponent<Camera>();
        // 9.6 is half of the 1920-pixel canvas height times 0.01, the pixel-to-world factor that
        // Ctr_SceneRoot uses.
        camera.orthographicSize = 9.6f;
        camera.aspect = 1080f / 1920f;

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<Manager_Asset>();
        managers.AddComponent<Manager_Local>();
        managers.AddComponent<Manager_BackUP>();
        managers.AddComponent<Manager_Scene>();
        managers.AddComponent<Manager_SDK>();
        managers.AddComponent<Manager_Task>();
        managers.AddComponent<Manager_Vib>();
        managers.AddComponent<Manater_Sound>();
        managers.AddComponent<Manager_Anima>();
        managers.AddComponent<Manager_Touch>();
        managers.AddComponent<UmengAndroidLifeCycleCallBack>();
        managers.AddComponent<Manager_Game>();
    }

    public static void BuildEntry()
    {
        // Builds only the Entry object, with no GUI, scene or managers.
        new GameObject("Entry").AddComponent<Entry>();
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
