/*
 * Switches the ground plane's texture to a skin-defined scene and shows that scene's decoration
 * objects. ChangePlaneTex hides the objects of the scene shown before, applies the skin texture
 * and calls SetSceneObj. That call instantiates prefabs on first use and caches them in
 * m_SceneObjList by scene and object index, so later switches only toggle them. A test call
 * previews a scene without changing m_SceneID; RestoreScene applies the player's saved scene as a
 * committed change.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Scene : MonoBehaviour
{
    private static Manager_Scene _meInstance;
    public static Manager_Scene _Instance
    {
        get { return _meInstance; }
    }

    Renderer m_PlaneRender;
    /// <summary>
    /// Maps scene index to object index to the LockToPos on that instance; entries stay cached
    /// after being hidden and are reused.
    /// </summary>
    Dictionary<int, Dictionary<int, LockToPos>> m_SceneObjList = new Dictionary<int, Dictionary<int, LockToPos>>();

    string m_strUseName;
    /// <summary>
    /// m_SceneID is only set by a non-test call, while m_LastID is whatever is displayed, test or
    /// not.
    /// </summary>
    int m_SceneID = 0;
    int m_LastID = 0;
    Transform m_SceneTrans;
    float fOrignalScaleX = 0;

    void Awake()
    {
        _meInstance = this;
        // Needs a GameObject named Plane with a MeshRenderer to exist at Awake.
        m_SceneTrans = GameObject.Find("Plane").transform;
        fOrignalScaleX = m_SceneTrans.localScale.x;
        m_PlaneRender = m_SceneTrans.GetComponent<MeshRenderer>();
    }

    public void ChangePlaneTex(int SceneID, bool bTest = true)
    {
        // A request for the scene already shown returns early. Since m_LastID starts at 0, a first
        // call with SceneID 0 also returns here.
        if(SceneID == m_LastID)
        {
            return;
        }

        Data_Skin skin = Manager_Game._Instance.MePlayer.GetSkin(SceneID);
        // A missing skin, or a missing texture below, aborts before anything changes, leaving the
        // current scene shown.
        if (skin == null)
        {
            return;
        }        

        Texture addTex = Manager_Asset._Instance.GetTex(skin.PicName);

        if(addTex == null)
        {
            return;
        }

        ClearSceneObjByIndex(m_LastID);

        // Going through material gives this renderer its own material instance, so the shared
        // material asset keeps its texture.
        m_PlaneRender.material.SetTexture("_MainTex", addTex);

        if(!bTest)
        {
            m_SceneID = SceneID;
        }
        
        SetSceneObj(SceneID);
        
        m_LastID = SceneID;
    }

    public void RestoreScene()
    {
        ChangePlaneTex(Manager_Game._Instance.MePlayer.m_UseSceneID, false);
    }

    public void SetSceneObj(int ID)
    {
        // Object indices run from 1 to 10 for every scene.
        for (int i = 1; i < 11; i++)
        {
            AddSceneObjToScene(ID, i);
        }
    }   

    public void ClearSceneObjByIndex(int SceneIndex)
    {
        if(m_SceneObjList.ContainsKey(SceneIndex))
        {
            foreach (KeyValuePair<int, LockToPos> pair in m_SceneObjList[SceneIndex])
            {
                pair.Value.SetAct(false);
            }
        }
    }

    public void RefreshScene(int id)
    {
        if (m_SceneObjList.ContainsKey(id))
        {
            foreach (KeyValuePair<int, LockToPos> pair in m_SceneObjList[id])
            {
                // Only raises each cached object's bTest flag; nothing is loaded or shown here.
                pair.Value.bTest = true;
            }
        }
    }

    public void AddSceneObjToScene(int SceneIndex, int ObjIndex)
    {
        if(m_SceneObjList.ContainsKey(SceneIndex))
        {
            if(m_SceneObjList[SceneIndex].ContainsKey(ObjIndex))
            {
                m_SceneObjList[SceneIndex][ObjIndex].SetAct(true);
                return;
            }
        }
        else
        {
            m_SceneObjList.Add(SceneIndex, new Dictionary<int, LockToPos>());
        }

        // Loads Resources/SceneObj/<scene>/Scene<index>, e.g. SceneObj/3/Scene7. A missing prefab
        // is skipped, and since nothing gets cached for it, it is looked up again on every later
        // call.
        GameObject readyObj = Resources.Load("SceneObj/" +  SceneIndex + "/Scene" + ObjIndex) as GameObject;
        if(readyObj == null)
        {
            return;
        }

        GameObject newObj = GameObject.Instantiate(readyObj);

        // Expects a LockToPos on the instance or one of its children; it receives the plane's
        // transform before being activated.
        LockToPos mePos = newObj.GetComponentInChildren<LockToPos>();

        mePos.PlaneTrans = m_SceneTrans;

        mePos.SetAct(true);

        m_SceneObjList[SceneIndex].Add(ObjIndex, mePos);
    }
}
