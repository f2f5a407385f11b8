/*
 * Exercises the game's service singletons: ad slots, asset lookup, object pools, number and layer
 * helpers, scene decorations, analytics, the entry scene and the Java dislike wrapper. Most tests
 * call StartGame and then read the _Instance singletons or the lines recorded in Host.Output.
 * Host.Wait and Host.Step advance time, and Host also drives pause, quit and clicks. Inside each
 * test the steps depend on one another, because pool and ad-slot state carries over from one
 * assertion to the next. The math test calls Manager_Math directly, without starting a game.
 */
using System.Linq;
using ByteDance.Union;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Counts exact matches only, so a second load or play of the same slot shows up as 2.
    /// </summary>
    static int Count(string line)
    {
        return Host.Output.Count(l => l == line);
    }

    [Fact]
    public void Ads_LoadPerSlot_ShowWithTheOneSecondGuard_RewardOnce_DisposeReloads()
    {
        StartGame();
        // Start-up loads two slots, bomb then random, in that order, and writes no other ad line.
        Assert.Equal(new[] { "[ad] loading REWARD_SLOT_ID_BOMB", "[ad] loading REWARD_SLOT_ID_RANDOM" }, Host.Output.Where(l => l.StartsWith("[ad]")));
        Manager_SDK sdk = Manager_SDK._Instance;
        int nReward = 0;

        // The random show comes straight after the bomb show, so the one-second guard drops it and
        // only one play is logged. The callback is set after the show has begun and is still
        // counted when that ad completes.
        sdk.ShowRewardAd(Type_AD.AD_Bomb);
        sdk.SetCompleteCall(() => nReward++);
        sdk.ShowRewardAd(Type_AD.AD_Random);
        Host.Wait(RewardVideoAd.PlayTime + 0.1f);
        Assert.Equal(1, nReward);
        Assert.Equal(1, Host.Output.Count(l => l.StartsWith("[ad] playing")));

        // More than a second has now passed, so random plays. nReward stays at 1, which means the
        // earlier callback is not called again for a later ad.
        sdk.ShowRewardAd(Type_AD.AD_Random);
        Host.Wait(RewardVideoAd.PlayTime + 0.1f);
        Assert.Equal(1, Count("[ad] playing REWARD_SLOT_ID_RANDOM"));
        Assert.Equal(1, nReward);

        // Disposing bomb logs a second bomb load. Disposing random right after it leaves random's
        // load count at one.
        sdk.DisposeRewardAds(Type_AD.AD_Bomb);
        Assert.Equal(2, Count("[ad] loading REWARD_SLOT_ID_BOMB"));
        sdk.DisposeRewardAds(Type_AD.AD_Random);
        Assert.Equal(1, Count("[ad] loading REWARD_SLOT_ID_RANDOM"));
    }

    [Fact]
    public void Assets_GiveBallMaterialsBySkinAndLevel_SpritesAndTexturesByName()
    {
        StartGame();
        Manager_Asset asset = Manager_Asset._Instance;
        // The level argument is zero-based and the file suffix is one-based, so level 3 gives
        // M-BB-1-4. Skin 203 resolves to folder 3.
        Assert.Same(Resources.Load("ball/2/M-BB-1-4"), asset.GetMaterByID(2, 3));
        Assert.Same(Resources.Load("ball/3/M-BB-1-1"), asset.GetMaterByID(203, 0));
        Assert.Same(Resources.Load("ball/Special/Ball_Random"), asset.GetMaterByName("Special", 1));
        // An out-of-range level or an unknown name yields null rather than an exception.
        Assert.Null(asset.GetMaterByID(2, 10));
        Assert.Null(asset.GetMaterByName("ball_9", 0));

        // Short names resolve to Resources paths under different roots. Names beginning with a
        // skin number go under "Common/", and "table_2" goes under "Common/tableskin/".
        Assert.Equal("Image/Num_W/5", asset.GetImage("Num_W/5").m_strPath);
        Assert.Equal("Common/201/vip_1", asset.GetImage("201/vip_1").m_strPath);
        Assert.Equal("Common/201/3", asset.GetTex("201/3").m_strPath);
        Assert.Equal("Tex/scene_2", asset.GetTex("scene_2").m_strPath);
        Assert.Equal("Image/Num_Ball/7", asset.GetTex("Num_Ball/7").m_strPath);
        Assert.Equal("Common/tableskin/table_2", asset.GetTex("table_2").m_strPath);
        Assert.False(asset.IsHaveImage("none"));
        Assert.Null(asset.GetTex("none"));

        Ctr_Ball ball = Manager_Game._Instance.BallList[0];
        // GetMaterIndex is one-based (see the math test), so subtracting 1 gives the zero-based
        // level that GetMaterByID expects for skin 1.
        int index = Manager_Math._Instance.GetMaterIndex(ball.PowerNum) - 1;
        Assert.Same(asset.GetMaterByID(1, index), ball.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void Pools_GiveBackWhatWasCollected_ButNotADestroyedRing()
    {
        StartGame();
        Manager_BackUP pool = Manager_BackUP._Instance;

        // A collected number is deactivated and then handed out again by the next request, instead
        // of a new one being made.
        MeshRenderer num = pool.GetFreeBallNum();
        pool.CollectBallNum(num);
        Assert.False(num.gameObject.activeSelf);
        Assert.Same(num, pool.GetFreeBallNum());

        Transform ring = pool.GetRing();
        pool.CollectRing(ring);
        Assert.Same(ring, pool.GetRing());
        // Once its object is destroyed, a collected ring must not be returned, so the pool has to
        // supply a different one.
        Object.Destroy(ring.gameObject);
        pool.CollectRing(ring);
        Assert.NotSame(ring, pool.GetRing());

        // The effect switches itself off after about a second. It is then reused only for the same
        // Type_Obj, and another type gets a different object.
        Delay_Time effect = pool.GetEffectObj(Type_Obj.ball_combine);
        Host.Wait(1.1f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.NotSame(effect, pool.GetEffectObj(Type_Obj.ball_collision));
        Assert.Same(effect, pool.GetEffectObj(Type_Obj.ball_combine));

        Data_UIImage image = pool.GetFreeImage();
        pool.CollectImage(image);
        // The image pool is not checked for last-in-first-out order, only that the collected image
        // comes back within the next 30 requests.
        Assert.Contains(image, Enumerable.Range(0, 30).Select(i => pool.GetFreeImage()));
    }

    [Fact]
    public void Math_LettersLayersBallLevelsAndMaterialIndexes()
    {
        Manager_Math math = Manager_Math._Instance;
        // The first six indexes give K, M, B, T, A, C. The codes end at 701 ("ZZ"): 26 one-letter
        // plus 676 two-letter codes make 702, so index 702 gives null.
        Assert.Equal(new[] { "K", "M", "B", "T", "A", "C" }, Enumerable.Range(0, 6).Select(i => new string(math.GetLetter(i))));
        Assert.Equal("Z", new string(math.GetLetter(25)));
        Assert.Equal("AA", new string(math.GetLetter(26)));
        Assert.Equal("ZZ", new string(math.GetLetter(701)));
        Assert.Null(math.GetLetter(702));

        // Layer_Object.Max has no layer and maps to -1.
        Assert.Equal(new[] { 8, 9, 5, 10, 11, -1 }, new[] { Layer_Object.Ball, Layer_Object.Wall, Layer_Object.UI, Layer_Object.Ground, Layer_Object.Laser, Layer_Object.Max }.Select(math.GetLayer));
        // GetBallLV maps 0 to 1 and caps at 10 (input 20 gives 10). GetMaterIndex maps 20 to 10
        // and 13 to 3.
        Assert.Equal(new[] { 1, 7, 10 }, new[] { 0, 7, 20 }.Select(math.GetBallLV));
        Assert.Equal(new[] { 10, 3 }, new[] { 20, 13 }.Select(math.GetMaterIndex));
    }

    [Fact]
    public void SceneObjects_ShownPerScene_AndPlacedOnThePlaneWhenRefreshed()
    {
        StartGame();
        // Scene 301's objects sit at fixed world positions at start.
        Assert.Equal(new Vector3(-3, 0, 4), GameObject.Find("Obj301_1").transform.position);
        Assert.NotNull(GameObject.Find("Obj301_2"));

        // Each change is checked after one Step, and the change swaps which scene's objects exist.
        Manager_Scene._Instance.ChangePlaneTex(302, false);
        Host.Step();
        Assert.Null(GameObject.Find("Obj301_1"));
        Assert.Equal(new Vector3(3, 0, -4), GameObject.Find("Obj302_2").transform.position);

        // Moving the plane leaves the objects where they are until RefreshScene places them again,
        // after which x follows the plane: 3 + 1 = 4.
        GameObject.Find("Plane").transform.localPosition = new Vector3(1, 0, 0);
        Host.Step();
        Assert.Equal(new Vector3(3, 0, -4), GameObject.Find("Obj302_2").transform.position);
        Manager_Scene._Instance.RefreshScene(302);
        Host.Step();
        Assert.Equal(new Vector3(4, 0, -4), GameObject.Find("Obj302_2").transform.position);

        Manager_Scene._Instance.ChangePlaneTex(301, false);
        Host.Step();
        Assert.NotNull(GameObject.Find("Obj301_1"));
        Assert.Null(GameObject.Find("Obj302_2"));
    }

    [Fact]
    public void Analytics_ReportPauseResumeAndQuit()
    {
        StartGame();
        // Clearing first keeps start-up events out, so only the three lifecycle events remain, in
        // call order.
        Umeng.Analytics.Events.Clear();
        Host.Pause(true);
        Host.Pause(false);
        Host.Quit();
        Assert.Equal(new[] { "onPause", "onResume", "onKillProcess" }, Umeng.Analytics.Events);
    }

    [Fact]
    public void Entry_EachButtonLoadsItsSceneByName()
    {
        // Builds only the entry scene, without StartGame.
        GameScene.BuildEntry();
        Host.Step();
        foreach (string[] pair in new[] { new[] { "AnalyticsEntry", "AnalyticsEntry" }, new[] { "Push", "PushDemo" }, new[] { "Social", "SocialDemo" } })
        {
            // Each click must succeed and leave loadedLevelName set to the second name of its
            // pair.
            Assert.True(Host.Click(pair[0]));
            Assert.Equal(pair[1], Application.loadedLevelName);
        }
    }

    [Fact]
    public void AdDislike_CallsTheJavaAdByName_WithTheListenerWrapped()
    {
        // The fake AndroidJavaObject records each call as a method name paired with its arguments.
        AndroidJavaObject java = new AndroidJavaObject("AdDislike");
        AdDislike dislike = new AdDislike(java);
        dislike.ShowDislikeDialog();
        dislike.SetDislikeInteractionCallback(null);

        Assert.Equal(new[] { "showDislikeDialog", "setDislikeInteractionCallback" }, java.Calls.Select(c => c.Key));
        // Even a null listener reaches Java wrapped in a DislikeInteractionCallback.
        Assert.IsType<DislikeInteractionCallback>(java.Calls[1].Value[0]);
    }
}
