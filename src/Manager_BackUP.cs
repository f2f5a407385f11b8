/*
 * Pools ball number meshes, rings, effects and UI images so they are recycled rather than
 * destroyed and recreated. Each Get method dequeues an idle instance or instantiates a new one;
 * each Collect method enqueues the object, moves it under Root_Collect and deactivates it.
 * Recycled objects come back still inactive and under that root, so callers reactivate and
 * reparent them. Collect calls rely on Start having found Root_Collect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a pooled Image with its RectTransform so callers can position it without a component
/// lookup.
/// </summary>
public class Data_UIImage
{
    public Image UIPic;
    public RectTransform MeRect;
}

public class Manager_BackUP : MonoBehaviour {
    private static Manager_BackUP _meInstance;
    public static Manager_BackUP _Instance { get { return _meInstance; } }

    Transform m_CollectRoot;

    //圆环
    Queue<Transform> m_RingList = new Queue<Transform>();
    GameObject m_RingPre;
    public GameObject RingPre
    {
        get
        {
            // Loaded on first access; if the asset is missing, Resources.Load returns null and the
            // load is retried on the next access.
            if (m_RingPre == null)
            {
                m_RingPre = Resources.Load("Ring") as GameObject;
            }
            return m_RingPre;
        }
    }

    Dictionary<Type_Obj, GameObject> m_ObjPreList = new Dictionary<Type_Obj, GameObject>();
    /// <summary>
    /// One queue of idle effects per effect type, created when that type is first collected.
    /// </summary>
    Dictionary<Type_Obj, Queue<Delay_Time>> m_EffectList = new Dictionary<Type_Obj, Queue<Delay_Time>>();

    GameObject m_CollisionPre;
    public GameObject CollisionPre
    {
        get
        {
            if (m_CollisionPre == null)
            {
                m_CollisionPre = Resources.Load("Effect/ball_collision") as GameObject;
            }
            return m_CollisionPre;
        }
    }
    GameObject m_CombinePre;
    public GameObject CombinePre
    {
        get
        {
            if (m_CombinePre == null)
            {
                m_CombinePre = Resources.Load("Effect/ball_combine") as GameObject;
            }
            return m_CombinePre;
        }
    }



    Queue<Data_UIImage> m_ImageQueue = new Queue<Data_UIImage>();
    
    GameObject m_NumPre;
    private GameObject NumPre
    {
        get
        {
            if (m_NumPre == null)
            {
                m_NumPre = Resources.Load("BallNum") as GameObject;
            }
            return m_NumPre;
        }
    }
    Queue<MeshRenderer> m_BallNumQueue = new Queue<MeshRenderer>();

    void Awake()
    {
        _meInstance = this;
    }

    void Start()
    {
        m_CollectRoot = GameObject.Find("GUIRoot/Canvas_UI/Root_Collect").transform;
    }
    //球数管理--------------------------------------------------------
    public MeshRenderer GetFreeBallNum()
    {
        if (m_BallNumQueue.Count > 0)
            return m_BallNumQueue.Dequeue();
        else
            return Instantiate(NumPre).GetComponent<MeshRenderer>();
    }
    public void CollectBallNum(MeshRenderer ballnum)
    {
        m_BallNumQueue.Enqueue(ballnum);

        //添加到分集合栏
        ballnum.transform.SetParent(m_CollectRoot);
        ballnum.gameObject.SetActive(false);

    }

    //圆环-----------------------------------------------------
    public Transform GetRing()
    {
        Transform child = null;
        //先取自己的
        if (m_RingList.Count > 0)
        {
            child = m_RingList.Dequeue();
        }
        //还没有创建一个
        if (child == null)
        {
            child = Instantiate(RingPre).transform;
        }
        return child;
    }
    public void CollectRing(Transform child)
    {
        //如果为空，表明在退出时被销毁了
        if (child == null)
            return;

        //收集实例
        m_RingList.Enqueue(child);
        
        //添加到分集合栏
        child.SetParent(m_CollectRoot);
        child.gameObject.SetActive(false);
    }
    //特效------------------------------------------------------------
    public void CollectEffect(Type_Obj CollectType,Delay_Time EffectTrans)
    {
        if (EffectTrans == null)
            return;
       
        if (!m_EffectList.ContainsKey(CollectType))
        {
            m_EffectList.Add(CollectType,new Queue<Delay_Time>());
        }
        m_EffectList[CollectType].Enqueue(EffectTrans);

        //设置父子关系
        EffectTrans.transform.SetParent(m_CollectRoot);
        EffectTrans.gameObject.SetActive(false);
    }
    GameObject GetPre(Type_Obj useType)
    {
        if (m_ObjPreList.ContainsKey(useType))
            return m_ObjPreList[useType];

        // The path is Effect/ followed by the enum member's name, and the result is cached even
        // when null, so a missing prefab is not looked up again.
        GameObject temPre = Resources.Load("Effect/" + useType.ToString()) as GameObject;
        m_ObjPreList.Add(useType, temPre);
        return temPre;
    }
    public Delay_Time GetEffectObj(Type_Obj BornType)
    {
        //先取自己的
        if (m_EffectList.ContainsKey(BornType) && m_EffectList[BornType].Count > 0)
        {
            return m_EffectList[BornType].Dequeue();
        }
        else
        {
            return Instantiate(GetPre(BornType)).GetComponent<Delay_Time>();
        }
    }

    //2D图片----------------------------------------------
    public void CollectImage(Data_UIImage Pic)
    {
        m_ImageQueue.Enqueue(Pic);

        //添加到分集合栏
        Pic.UIPic.transform.SetParent(m_CollectRoot);
        Pic.UIPic.gameObject.SetActive(false);
    }
    public Data_UIImage GetFreeImage()
    {
        if (m_ImageQueue.Count > 0)
            return m_ImageQueue.Dequeue();
        else
        {
            // A new image starts with no parent; the caller places it.
            GameObject go = new GameObject();
            Data_UIImage temImageData = new Data_UIImage();
            temImageData.MeRect = go.AddComponent<RectTransform>();
            temImageData.UIPic = go.AddComponent<Image>();

            // Anchors and pivot at the left middle make anchoredPosition.x measure from the
            // parent's left edge to the image's left edge, so images line up from the left.
            temImageData.MeRect.anchorMin = new Vector2(0,0.5f);
            temImageData.MeRect.anchorMax = new Vector2(0, 0.5f);
            temImageData.MeRect.pivot = new Vector2(0, 0.5f);

            return temImageData;
        }
    }
}
