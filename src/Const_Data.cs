/*
 * Holds the game's constants and wraps iTween scale tweens. The ScaleToObj overloads grow an
 * object from a given scale to its current one, optionally calling a named method on a target when
 * the tween ends. ScaleToObj_EndCall tweens to a given scale instead.
 */
using UnityEngine;

//常量
public class Const_Data
{
    public const string strVer = "1.0.0";           //存档版本
    /// <summary>
    /// Manager_Game sets its maximum new-ball power to the minimum plus this value.
    /// </summary>
    public const int Power_MinToMax = 5;            //新球数值范围
    public const int InitShotNum = 5;               //初始发射次数
    public const int nViewGold = 100;               //看广告得金币
    public const int MaxSkinType = 3;               //皮肤商店分组数

    public static readonly Vector3 BtnDownAnima = new Vector3(0.9f, 0.9f, 1);
    public static readonly Vector3 BtnUpAnima = Vector3.one;

    //升级宝箱金币
    public static int GetLVUPGold()
    {
        // For example, level 3 gives 150 gold. It reads the player through Manager_Game, so that
        // singleton must already be set.
        return 50 * Manager_Game._Instance.MePlayer.m_Lv;
    }

    //打开动画：从 vFrom 缩放到当前大小
    public static void ScaleToObj(GameObject obj, Vector3 vFrom, float fTime = 0.5f, iTween.EaseType easeType = iTween.EaseType.easeOutBounce)
    {
        iTween.ScaleFrom(obj, iTween.Hash("scale", vFrom, "time", fTime, "easetype", easeType));
    }

    public static void ScaleToObj(GameObject obj, Vector3 vFrom, float fTime, GameObject target, string strCall, iTween.EaseType easeType)
    {
        iTween.ScaleFrom(obj, iTween.Hash("scale", vFrom, "time", fTime, "easetype", easeType, "oncompletetarget", target, "oncomplete", strCall));
    }

    //缩放到 vTo，结束后调用 target 上的 strCall
    public static void ScaleToObj_EndCall(GameObject obj, Vector3 vTo, float fTime, GameObject target, string strCall, iTween.EaseType easeType = iTween.EaseType.easeInBack)
    {
        iTween.ScaleTo(obj, iTween.Hash("scale", vTo, "time", fTime, "easetype", easeType, "oncompletetarget", target, "oncomplete", strCall));
    }
}
