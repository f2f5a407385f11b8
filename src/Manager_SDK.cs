/*
 * Manages rewarded video ads through the ByteDance.Union SDK, keyed by Type_AD in RewardID_List,
 * where each Data_AD pairs a slot ID with its loaded ad. Init_ByteDance registers the slot IDs and
 * starts loading. The nested listener classes receive SDK callbacks and call back into their
 * owning manager to store the ad for their type, mark it cached or dispose it. ShowRewardAd plays
 * a cached ad, or else starts a load and opens the waiting notice. When the SDK verifies a reward,
 * the callback set by SetCompleteCall runs once and is cleared.
 */
using UnityEngine;
using ByteDance.Union;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Collections;

public class Data_AD
{
    /// <summary>
    /// Slot code passed to SetCodeId when an ad of this type is requested.
    /// </summary>
    public string strID;
    /// <summary>
    /// Null until the load callback stores an ad; reset to null when the ad closes, errors or fails
    /// to load.
    /// </summary>
    public RewardVideoAd rewardAd;
    public Data_AD(string id, RewardVideoAd ad = null)
    {
        strID = id;
        rewardAd = ad;
    }
}

public class Data_Platform
{
    /// <summary>
    /// Shape of the switch response: 0 or 1 selects Type_Byte and 2 selects Type_QQ.
    /// </summary>
    public int Platform;
    public string name;
}

public class Manager_SDK : MonoBehaviour
{
    private static Manager_SDK _meInstance;

    //穿山甲SDK广告调用入口
    private AdNative adNative;

    //广告显示间隔CD
    float fDownTime = 0;
    /// <summary>
    /// Minimum seconds between accepted ShowRewardAd or DisposeRewardAds calls; both share
    /// fDownTime.
    /// </summary>
    float fLimitTime = 1;
    //android 没有注册，并未使用,  为android 测试ID
    string strAndroidID = "ANDROID_APP_ID";
    string strDeviceID;
    //广告平台
    Type_ADPlatform m_Platform;
    Dictionary<Type_AD, Data_AD> RewardID_List = new Dictionary<Type_AD, Data_AD>();

    //用于回调接收是否看完了广告
    Action VideoComplete;
    Action VideoSkip;
    Action VideoClose;

    Action Reward_Complete;
    Action Reward_Skip;
    Action Reward_Close;

    //单例接口
    public static Manager_SDK _Instance
    {
        get { return _meInstance; }
    }

    ///<summary>
    /// 广告初始化
    ///<summary>
    private AdNative AdNative
    {
        // Creates the SDK entry point on first use and asks for permissions on every access.
        get
        {
            //单例模式
            if (adNative == null)
            {
                adNative = SDK.CreateAdNative();
            }

            SDK.RequestPermissionIfNecessary();
            return adNative;
        }
    }

    ///<summary>
    ///  接收广告平台,如果没有则使用抖音
    ///<summary>
    public IEnumerator ConnectHttp() {
        using (UnityWebRequest _Request = UnityWebRequest.Get("https://manage.adswitch.example/api/ad/toggle")) {
            yield return _Request.SendWebRequest();
            // A network failure falls back to Type_Byte.
            if (_Request.isNetworkError) {
                m_Platform = Type_ADPlatform.Type_Byte;
            }
            else {
                if (_Request.downloadHandler != null) {
                    try {
                        Data_Platform Info = JsonUtility.FromJson<Data_Platform>(_Request.downloadHandler.text);
                        // Other Platform values, a null result or an unparsable body leave
                        // m_Platform unchanged; parse exceptions are swallowed.
                        if (Info != null)
                        {
                            //根据广告池平台不同，请求不同平台广告                            
                            switch (Info.Platform) {
                                case 0:
                                case 1: {
                                    m_Platform = Type_ADPlatform.Type_Byte;
                                }
                                break;

                                case 2: {
                                    m_Platform = Type_ADPlatform.Type_QQ;
                                }
                                break;
                            }
                        }
                    }
                    catch (Exception) {
                    }
                }
            }
        }

        // Init_QQ has an empty body, so only the Type_Byte branch and the default do any setup.
        switch (m_Platform)
        {
            case Type_ADPlatform.Type_Byte:
                Init_ByteDance();
                break;
            case Type_ADPlatform.Type_QQ:
                Init_QQ();
                break;
            default:
                Init_ByteDance();
                break;
        }

    }

    void Awake()
    {
        _meInstance = this;

        strDeviceID = SystemInfo.deviceUniqueIdentifier;

    }

    // Use this for initialization
    void Start()
    {
        //按平板类型广告库
        Init_ByteDance();
    }

    ///<summary>
    ///初始化穿山甲广告
    ///<summary>
    public void Init_ByteDance()
    {
        // Creates the entry point directly, with the same effect as the AdNative property.
        if (adNative == null)
        {
            adNative = SDK.CreateAdNative();
        }

        SDK.RequestPermissionIfNecessary();

        // Registers the slot ID for each ad type; the ads start empty and are filled in by the
        // load callback.
        RewardID_List.Add(Type_AD.AD_LvUP, new Data_AD("REWARD_SLOT_ID_LVUP"));
        RewardID_List.Add(Type_AD.AD_S_Skin, new Data_AD("REWARD_SLOT_ID_S_SKIN"));
        RewardID_List.Add(Type_AD.AD_T_Skin, new Data_AD("REWARD_SLOT_ID_T_SKIN"));
        RewardID_List.Add(Type_AD.AD_V_Skin, new Data_AD("REWARD_SLOT_ID_V_SKIN"));
        RewardID_List.Add(Type_AD.AD_N_Skin, new Data_AD("REWARD_SLOT_ID_N_SKIN"));
        RewardID_List.Add(Type_AD.AD_ReLive, new Data_AD("REWARD_SLOT_ID_RELIVE"));
        RewardID_List.Add(Type_AD.AD_Bomb, new Data_AD("REWARD_SLOT_ID_BOMB"));
        RewardID_List.Add(Type_AD.AD_Random, new Data_AD("REWARD_SLOT_ID_RANDOM"));

        // Preloads the types from AD_Bomb up to but not including AD_Max, in enum order. A
        // registered type outside that range is first loaded when ShowRewardAd finds no ad for it.
        for(Type_AD i = Type_AD.AD_Bomb; i < Type_AD.AD_Max; i++)
        {
            LoadRewardAd(i);
        }
    }

    public void Init_QQ()
    {
    }

    ///<summary>
    ///穿山甲 获取当前广告
    ///<summary>
    private RewardVideoAd GetAD_ByteDance(Type_AD AdType)
    {
        // An unregistered type gives null, which callers treat as not loaded.
        if(RewardID_List.ContainsKey(AdType))
        {
            return RewardID_List[AdType].rewardAd;
        }

        return null;
    }

    ///<summary>
    ///获取当前广告  ID
    ///<summary>
    private string GetCurID(Type_AD AdType)
    {
        if (RewardID_List.ContainsKey(AdType))
        {
            return RewardID_List[AdType].strID;
        }

        // An unregistered type gives an empty ID, which makes LoadRewardAd return without a
        // request.
        return "";
    }

    ///<summary>
    ///穿山甲 设置当前广告
    ///<summary>
    public void SetAD(Type_AD AdType, RewardVideoAd ad)
    {
        // Types that were never registered are ignored.
        if (RewardID_List.ContainsKey(AdType))
        {
            // Passing null disposes the stored ad's native resources and then clears the slot; a
            // non-null ad is simply stored in the slot.
            if(ad == null)
            {
                if(RewardID_List[AdType].rewardAd != null)
                {
                    //删除原生平台资源
                    RewardID_List[AdType].rewardAd.Dispose();
                }
                
            }

            RewardID_List[AdType].rewardAd = ad;
        }
    }

    public void SetCompleteCall(Action Call)
    {
        // Replaces any pending callback; OnRewardVerify runs it at most once and then clears it.
        Reward_Complete = Call;
    }

    ///<summary>
    ///穿山甲 加载广告
    ///<summary>
    private void LoadRewardAd(Type_AD AdType)
    {
        // An ad already stored for the type, cached or not, is not requested again; only SetAD
        // with null frees the slot for a new load.
        if (GetAD_ByteDance(AdType) != null)
        {
            Debug.LogError("广告已经加载");
            return;
        }

        string ID = GetCurID(AdType);
        if (ID.Equals(""))
        {
            return;
        }

        // Requests a vertical video at 1080×1920, with reward name reward and amount 3, tagged
        // with Manager_Vib's PhoneCode as user ID.
        AdSlot adSlot = new AdSlot.Builder()
                            .SetCodeId(ID)                 //广告代码位ID
                                                                //支持deeplink
                            .SetSupportDeepLink(true)
                            .SetImageAcceptedSize(1080, 1920) //期望view的广告尺寸
                                                              //广告行为之激励视频参数设置：穿山甲平台给开发者的激励，即当用户有效观看完广告内容后，广告平台给予开发者的奖励（积分、金币等游戏内虚拟货币）具体数量需要开发者在媒体平台业务中自行配置奖励内容和数量
                            .SetRewardName("reward") //奖励名称
                            .SetRewardAmount(3)    //奖励数量
                            .SetUserID(Manager_Vib._Instance.PhoneCode)  //用户id,必传参数
                            .SetMediaExtra("media_extra") //附加参数
                            .SetOrientation(AdOrientation.Vertical) //设置广告视频的方向，AdOrientation.Horizontal为横版视频，AdOrientation.Vertical为竖版视频，默认为AdOrientation.Horizontal
                            .Build();

        // The result arrives later on a RewardVideoAdListener bound to this manager and type.
        AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this, AdType));
    }

    ///<summary>
    ///显示广告
    ///<summary>
    public void ShowRewardAd(Type_AD AdType)
    {
        // Throttles to one accepted call per second: calls at 10.0 s and 10.6 s ignore the second.
        // Dispose calls use the same timer, so one can block the other.
        if (Time.time - fDownTime < fLimitTime)
        {
            return;
        }

        fDownTime = Time.time;

        ShowRewardAd_ByDance(AdType);
    }

    private void ShowRewardAd_ByDance(Type_AD AdType)
    {
        RewardVideoAd ad = GetAD_ByteDance(AdType);
        // No ad yet: start a load and open the waiting notice for this type.
        if (ad == null)
        {
            LoadRewardAd(AdType);
            //转菊花
            UI_Notice._Instance.OpenUI(AdType);
            return;
        }

        // OnRewardVideoCached sets IsDownloaded; an ad that is loaded but not yet cached only
        // reopens the notice.
        if (ad.IsDownloaded)
        {
            ad.ShowRewardVideoAd();
        }
        else
        {
            //显示当前正在获取广告的提示
            UI_Notice._Instance.OpenUI(AdType);
        }
    }

    ///<summary>
    ///清除广告
    ///<summary>
    public void DisposeRewardAds(Type_AD AdType)
    {
        if (Time.time - fDownTime < fLimitTime)
        {
            return;
        }
        fDownTime = Time.time;
        
        DisposeRewardAds_ByteDance(AdType);
    }

    /// <summary>
    /// Drops any stored ad, disposing it, and then requests a replacement at once.
    /// </summary>
    private void DisposeRewardAds_ByteDance(Type_AD AdType)
    {
        RewardVideoAd ad = GetAD_ByteDance(AdType);
        if (ad != null)
        {
            //删除原生平台资源
            SetAD(AdType, null);
        }

        LoadRewardAd(AdType);
    }

    /// <summary>
    /// 广告回调接口
    /// </summary>
    private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        /// <summary>
        /// Each listener is bound to the manager and ad type it was created for, so its callbacks
        /// update the right slot.
        /// </summary>
        Manager_SDK MeSDK;
        Type_AD MeType;
        public RewardAdInteractionListener(Manager_SDK example, Type_AD AdType)
        {
            MeSDK = example;
            MeType = AdType;
        }

        public void OnAdShow()
        {
            Debug.Log("rewardVideoAd show");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("rewardVideoAd bar click");
        }

        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            // Closing disposes and clears the ad, so the next ShowRewardAd starts a fresh load.
            MeSDK.SetAD(MeType, null);
        }

        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
        }

        public void OnVideoError()
        {
            // A playback error clears the slot the same way.
            MeSDK.SetAD(MeType, null);
        }

        //视频播放完成后，奖励验证回调，rewardVerify：是否有效，rewardAmount：奖励梳理，rewardName：奖励名称
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Runs the completion callback only for a verified reward, then clears it so a
            // repeated verification cannot grant the reward twice.
            if(rewardVerify && MeSDK.Reward_Complete != null)
            {
                MeSDK.Reward_Complete();
                MeSDK.Reward_Complete = null;
            }
            
        }
    }

    private sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        Manager_SDK MeSDK;
        Type_AD MeType;
        public RewardVideoAdListener(Manager_SDK example, Type_AD AdType)
        {
            MeSDK = example;
            MeType = AdType;
        }

        //错误码详情可查看文档配置项错误码编号一节，message：错误信息
        public void OnError(int code, string message)
        {
            // A failed load clears the slot so a later ShowRewardAd can retry.
            MeSDK.SetAD(MeType, null);            
        }

        // 激励视频广告加载成功
        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("OnRewardVideoAdLoad");
            // Attaches the interaction and download listeners before the ad is stored, so it
            // reports back from its first show.
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(MeSDK, MeType));
            ad.SetDownloadListener(new AppDownloadListener(MeSDK));
            MeSDK.SetAD(MeType, ad);
        }

        // 激励视频广告加载成功 转换后的类型
        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        // 缓存成功回调
        public void OnRewardVideoCached()
        {
            // Marks the stored ad ready and shows the go button on the notice; if no ad is stored
            // for the type, the cache event is ignored.
            RewardVideoAd Info = MeSDK.GetAD_ByteDance(MeType);
            if(Info != null)
            {
                Info.IsDownloaded = true;
                UI_Notice._Instance.ShowGOBtn();
            }            
        }
    }

    /// <summary>
    /// Receives download and install events for app ads; each handler only logs.
    /// </summary>
    private sealed class AppDownloadListener : IAppDownloadListener
    {
        Manager_SDK MeSDK;
        public AppDownloadListener(Manager_SDK example)
        {
            MeSDK = example;
        }

        //用于标注初始状态
        public void OnIdle() { }

        //下载中
        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            //设置当前进度显示,区域点击暂停
            Debug.Log("下载中，点击下载区域暂停");
        }

        //下载暂停
        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("下载暂停，点击下载区域继续");
        }

        //下载失败
        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.LogError("下载失败，点击下载区域重新下载");
        }

        //下载完成
        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("下载完成，点击下载区域重新下载");
        }

        //安装完成，点击下载区域打开
        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("安装完成，点击下载区域打开");
        }
    }
}
