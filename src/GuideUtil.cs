/*
 * Stores each guide's passed flag in PlayerPrefs under Guide_ plus its id; any non-zero value
 * counts as passed.
 */
using UnityEngine;
using DG.Tweening;

//引导单一的用法放在这里
public class GuideUtil : MonoBehaviour
{
    public static bool IsPassGuide(int guideId)
	{
		return PlayerPrefsUtil.GetInt (PlayerPrefsEnum.Guide_.ToString() + guideId, 0, false, null ) == 0 ? false : true;
	}
	
	
    public static void SetGuidePass(int guideId)
    {
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.Guide_.ToString() + guideId, 1, false); //不是账号绑定信息  
	}
	
}
