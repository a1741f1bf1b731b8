/*
 * Supplies UI prompt strings and colors, several of them chosen on each read from
 * PGIAPManager.sharedInstance. Price prompts branch on MobileType: the DX type wraps the {0}
 * amount in NGUI color markup, the IOS type gets an empty string, and any other type gets plain
 * text. Button captions and two colors branch on Declaration, where the value 1 selects alternate
 * wording and grey tones. The prompts carry {0} and {1} placeholders that the caller fills in.
 */
using PG;
using UnityEngine;

public class GlobalText
{
    public static string Not_Enough_Golds
    {
        get
        {
            // Callers receive an empty string on IOS, so they must handle a prompt with no text.
            // The same split applies to the gem, one-key and ZhouMo prompts.
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) { return "当前银币不足，是否花费 [ffff00]{0}[-] 元购买{1}银币?"; } else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) { return string.Empty; } return "当前银币不足，是否花费{0}元购买{1}银币?";
        }
    }

    public static string Not_Enough_Gems
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) { return "当前金砖不足，是否花费 [ffff00]{0}[-] 元购买{1}金砖?"; } else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) { return string.Empty; } return "当前金砖不足，是否花费{0}元购买{1}金砖?";
        }
    }

    public static string BuyPrice
    {
        get
        {
            // IOS puts a currency sign before the amount, while other types append a unit word
            // after it.
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) { return "￥{0}"; } return "{0}元";
        }
    }

    public static string GouMaiQueding
    {
        get
        {
            // The caption properties below all follow the same rule: Declaration 1 gives the
            // alternate wording, and any other value gives the purchase wording.
            if (PGIAPManager.sharedInstance.Declaration == 1) { return "确定"; } return "购买";
        }
    }

    public static string GouMaiShengji
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1) { return "升级"; } return "购买";
        }
    }

    public static string GouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1) { return "获得"; } return "购买";
        }
    }

    public static string LijiGouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1) { return "立即领取"; } return "立即购买";
        }
    }

    public static string LijiFuHuo
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1) { return "立即复活"; } return "立即购买";
        }
    }

    public static Color TipColor
    {
        get
        {
            // Declaration 1 gives mid grey at 0.4, otherwise opaque black.
            if (PGIAPManager.sharedInstance.Declaration == 1) { return new Color(0.4f, 0.4f, 0.4f, 1f); } return new Color(0f, 0f, 0f, 1f);
        }
    }

    public static Color UpgradeColor
    {
        get
        {
            // Declaration 1 gives grey at 0.44, otherwise opaque white.
            if (PGIAPManager.sharedInstance.Declaration == 1) { return new Color(0.44f, 0.44f, 0.44f, 1f); } return new Color(1f, 1f, 1f, 1f);
        }
    }

    public static string OneKeyText
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) { return "一键满级仅需 [ffff00]{0}[-] 元，确认购买？"; } else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) { return string.Empty; } return "一键满级仅需{0}元，确认购买？";
        }
    }

    public static string ZhouMoText
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX) { return "仅需 [ffff00]{0}[-] 元。"; } else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) { return string.Empty; } return "仅需{0}元。";
        }
    }

    /// <summary>
    /// {0} receives a name, and the newline splits the message over two lines.
    /// </summary>
    public static string ShowPoJie1 = "您手机里安装了{0}\n请卸载后重新打开!";
    public static string HeroFragmentName = "聚义残片";

    public static string WeaponFragmentName = "武功碎片";

    public static string WeaponFragmentName1 = "正本";

    public static string WeaponFragmentName2 = "绝本";

    public static string WeaponFragmentName3 = "秘本";

    public static string WeaponFragmentName4 = "残本";
    public static string TousuText1 = "000-00000000";

    public static string TousuText2 = "10000001";

    public static string TousuText3 = "官方唯一投诉热线.";

    public static string TousuText4 = "7X24";

    public static string TousuText5 = "10000002";
    /// <summary>
    /// Three entries, the same count as ComboBottomColor: two white and a pale yellow.
    /// </summary>
    public static Color[] ComboTopColor = new Color[] {
        new Color(1f, 1f, 1f),
  
  
  
        new Color(1f, 1f, 1f),
  
  
  
        new Color(1f, 0.9607843f, 0.5803921f)  
    };

    /// <summary>
    /// Three entries: light blue, purple and orange.
    /// </summary>
    public static Color[] ComboBottomColor = new Color[] {
        new Color(0f, 0.7764706f, 1f),
  
        new Color(0.78039217f, 0.25882354f, 1f),
  
        new Color(0.9411765f, 0.4392157f, 0.09019608f)  
    };
}
