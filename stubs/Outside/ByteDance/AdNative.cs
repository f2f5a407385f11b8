// Stand-in for the ByteDance.Union rewarded-video ad SDK (less AdDislike, which is the game's own
// in src/). No ad service is reached: a load answers 2.2 s of game time later, and a shown ad plays
// for 3 s, then reports that it was watched to the end and rewards with the slot's reward. No
// callback ever comes within the call that asked for it.
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdOrientation { Horizontal, Vertical }

    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
        /// <summary>
        /// Does nothing here, while the SDK asks the device for permissions.
        /// </summary>
        public static void RequestPermissionIfNecessary() { }
    }

    public sealed class AdNative
    {
        public const float LoadTime = 2.2f;

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            Host.Print("[ad] loading " + adSlot.CodeId);
            Host.After(LoadTime, () =>
            {
                listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
                listener.OnRewardVideoCached();
            });
        }
    }

    public sealed class AdSlot
    {
        internal string CodeId, RewardName, UserID;
        internal int RewardAmount;

        public sealed class Builder
        {
            AdSlot m_Slot = new AdSlot();
            public Builder SetCodeId(string codeId) { m_Slot.CodeId = codeId; return this; }
            /// <summary>
            /// This setter, SetImageAcceptedSize, SetMediaExtra and SetOrientation drop their
            /// values here; the slot keeps only the code id, reward name, reward amount and user
            /// id.
            /// </summary>
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetRewardName(string name) { m_Slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { m_Slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string id) { m_Slot.UserID = id; return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return m_Slot; }
        }
    }

    public sealed class RewardVideoAd
    {
        public const float PlayTime = 3;
        AdSlot m_Slot;
        IRewardAdInteractionListener m_Listener;
        bool m_bDisposed;

        internal RewardVideoAd(AdSlot slot) { m_Slot = slot; }

        public bool IsDownloaded { get; set; }
        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { m_Listener = listener; }
        /// <summary>
        /// The download listener is dropped, so no download event ever comes.
        /// </summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }

        public void ShowRewardVideoAd()
        {
            if (m_bDisposed) return;
            Host.Print("[ad] playing " + m_Slot.CodeId);
            IRewardAdInteractionListener listener = m_Listener;
            Host.After(0.1f, () => listener.OnAdShow());
            Host.After(PlayTime, () =>
            {
                listener.OnVideoComplete();
                listener.OnRewardVerify(true, m_Slot.RewardAmount, m_Slot.RewardName);
                listener.OnAdClose();
            });
        }

        public void Dispose() { m_bDisposed = true; }
    }

    public sealed class ExpressRewardVideoAd { }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }
}
