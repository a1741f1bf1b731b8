/*
 * Static helpers for the game client: colour and layout tables, combat geometry, reward parsing
 * and rolling, inventory sync, HUD navigation and day-boundary time logic. The main path starts
 * with a server-reported item total passed to UpdateItemNumber. It compares that total with the
 * cached account record in ProxyUser, passes any increase to TriggerAward so the awards HUD can
 * show it, overwrites the record, and broadcasts refresh messages. Reward config strings are
 * turned into item lists by GetRewardItemsByStr, GetLevelDropItems and GetRewardsByID, and
 * CombineItemList and ConvertItemCollectionToDic merge them by id. Every game-day check treats
 * 05:00 as the start of a day, and several lookups keep static caches keyed by frame or input.
 */
using Broadcast;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PG;
using System.Text;

/// <summary>
/// Every member of this class is static or const; only the nested Vector3WeightCategory has
/// instance members.
/// </summary>
public class Common
{
    /// <summary>
    /// A rectangle around a centre, shrunk to a fraction of the given half sizes, paired with an
    /// integer weight. GetRandomWeightPos builds four of these at 25, 50, 75 and 100 percent, picks
    /// one by weight, then samples a point inside it.
    /// </summary>
    public class Vector3WeightCategory
    {
        /// <summary>
        /// The bounds are fixed at construction. No z range is stored, so GetPos always returns z =
        /// 0.
        /// </summary>
        float min_x;
        float max_x;

        float min_y;
        float max_y;

        int weight;

        /// <summary>
        /// Example: centre (2, 1), half sizes 4 and 2 and percentvalue 0.5 give x from 0 to 4 and y
        /// from 0 to 2. A percentvalue of 1 spans the full half size on each side of the centre.
        /// </summary>
        public Vector3WeightCategory(Vector3 center , float halfsizex , float halfsizey , float percentvalue , int weight)
        {
            min_x = center.x - halfsizex * percentvalue;
            max_x = center.x + halfsizex * percentvalue;

            min_y = center.y - halfsizey * percentvalue;
            max_y = center.y + halfsizey * percentvalue;

            this.weight = weight;
        }

        /// <summary>
        /// Draws x and y independently with the float overload of UnityEngine.Random.Range, so the
        /// point is uniform over the rectangle and may land exactly on an edge.
        /// </summary>
        public Vector3 GetPos()
        {
            return new Vector3(UnityEngine.Random.Range(min_x, max_x), UnityEngine.Random.Range(min_y, max_y), 0);
        }

        public int GetWeight()
        {
            return this.weight;
        }
    }

    public const int SUPREMECARD_GIFTID = 111;

    public static Vector3 OUT_OF_SCREEN_POS = new Vector3(100000f, 100000f, 100000f);
    public static Vector2 OUT_OF_SCREEN_POS_VEC2 = new Vector2(100000f, 100000f);

    public static float DeltaCGScale = 1.158f;

    public static DieDirectionType DieDirectionType = global::DieDirectionType.RightUp;
    public static float ZombieFlyHeight = 1f;
    public static int MagicAmount = 1000;

    public static string WeaponIconResourcesPath = "Prefab/Weapons/UI/";
    public static string WeaponBoyResourcesPath = "Prefab/Weapons/Boy/";
    public static string WeaponShopResourcesPath = "Prefab/Weapons/UI/Shop/";

    public static int EndLevel = 1000;
    public static bool IsGuide = false;
    public static float CharacterDefaultZ = 0.3f;

    /////全角色集合
    public static List<FullHeroStruct> GetAllFullHeroStruct = new List<FullHeroStruct>();
 
    /// <summary>
    /// SystemType对应hud名字
    /// </summary>
    public static Dictionary<SystemType,HudType> SystemToHudsDict = new Dictionary<SystemType,HudType>
                                                                            {
                                                                                {SystemType.JiFenShai ,HudType.HudIntegralMatch },
                                                                                {SystemType.JueDouChang ,HudType.Hud3vs3Ready},
                                                                                {SystemType.Level_FuBen ,HudType.HudLevelMap},
                                                                                {SystemType.Resource_FuBen ,HudType.HudResources},
                                                                                {SystemType.ShopSystem ,HudType.HudShop},
                                                                                {SystemType.EquipSystem ,HudType.HudEquip},
                                                                                {SystemType.MoppingSystem ,HudType.HudMopping},
                                                                                {SystemType.LoveSystem ,HudType.HudLove},
                                                                                {SystemType.WuXueSystem ,HudType.HudWuXue},
                                                                                {SystemType.HuoDongSystem ,HudType.HudHuoDong},
                                                                                {SystemType.TaskSystem ,HudType.HudTask},
                                                                                {SystemType.XiaKeSystem ,HudType.HudXiaKe},
                                                                                {SystemType.LiBaoSystem ,HudType.HudBuyGiftBag},
                                                                                {SystemType.EliteSystem ,HudType.HudEliteLevel},
                                                                                {SystemType.PaiHangBangSystem ,HudType.HudPaiHangBang},
                                                                                {SystemType.GongGaoSystem ,HudType.HudGongGao},
                                                                                {SystemType.LotterySystem ,HudType.HudLottery},
                                                                                {SystemType.DailyAwardSystem ,HudType.HudDailyAward},
                                                                                {SystemType.ShareSystem ,HudType.HudShare},
                                                                                {SystemType.FashionShopSystem ,HudType.HudFashionShop},
                                                                                {SystemType.XiangQian ,HudType.HudXiangQian},
                                                                                {SystemType.CaveRush ,HudType.HudCaveRush},
                                                                                {SystemType.HuoDongFestival ,HudType.HudHuoDongFestival},
                                                                                {SystemType.VipShop ,HudType.HudVip},
                                                                                {SystemType.RoyalDuel ,HudType.HudRoyalDuelShop},
                                                                                {SystemType.YunYingHuoDong,HudType.None},
                                                                                {SystemType.Accessory ,HudType.HudAccessory},
                                                                                {SystemType.YaoQianShu ,HudType.HudYaoQianShu},
                                                                                {SystemType.NewLottery,HudType.HudNewLottery},
                                                                                {SystemType.FesDrop,HudType.HudFesDrop},
																				{SystemType.WeaponIntegralShop,HudType.HudWeaponIntegralShop},
																				{SystemType.WeaponForg,HudType.HudWeaponForg},
																				{SystemType.WorldBoss,HudType.HudWorldBoss},
                                                                            };
    public static float CharacterDefaultHeight = 4.15f;

    /// <summary>
    /// Rect takes x, y, width and height, so this spans x from 0 to 18 and y from -2 to 1.
    /// </summary>
    public static Rect DefaultMoveRange = new Rect(0, -2, 18, 3);

    /// <summary>
    /// 单机游戏相机正投影尺寸
    /// </summary>
    public static float SingleGameOrthographic = 2.4f;



    /// <summary>
    /// Indexed by the integer value of ColorUseType in GetStandardColor; indices outside the array
    /// fall back to white there.
    /// </summary>
    static Color[]  m_StandardColor = new Color[] {new Color(0.6313726f, 0.15686275f, 0.15686275f, 1.0f), //A12828
                    new Color(0.0f, 0.42352942f, 0.38431373f, 1.0f), //006C62
                    new Color(0.3882353f, 0.2509804f, 0.21568628f)};//634037
    /// <summary>
    /// Parallel to m_StandardColor and indexed the same way by GetStandardUIColorPrefix. Each entry
    /// is a bracketed hex tag placed before label text; out-of-range indices get a white tag
    /// instead.
    /// </summary>
    static string[] m_StandardColorPrefix = new string[] {"[A12828]", "[008058]", "[634037]"};


    public static int CostTiLiZhiForLevel = 5;

    //单机游戏中的的血条颜色

    public static Color BlueHealthColor = new Color(0.3254902f, 0.4117647f, 0.8784314f, 1f);
    public static Color GreenHealthColor = new Color(0.64705884f, 0.9098039f, 0.3647059f, 1f);
    public static Color RedHealthColor = new Color(0.88235295f, 0f, 0f, 1f);

    public static Vector3 CardReturnPos = new Vector3(10000f, 10000f, 1000f);

    public static int NoControlBigGiftBagId = 5;
    public static int WuGongEquipMaxCount = 3;
    public static int WeekRewardDayth = 7;
    public static string LongLongDate = "2017-11-15";
    /// <summary>
    /// Used as the fallback stored time in the daily-first check near the end of this class.
    /// IsAnotherDay and GetStandardCurDateTimeStr treat a current-day string equal to this value as
    /// a special case.
    /// </summary>
    public static string LongLongTime = LongLongDate + " 05:00:00";

    /// <summary>
    /// Maps each buff type to an effect resource name; each value is a folder and a prefab of the
    /// same stem, joined by a slash.
    /// </summary>
    public static Dictionary<BuffType, string> BuffFxs = new Dictionary<BuffType, string>
    {
        {BuffType.BuffFixedBody, "$EF_Buff_DingShen_001/EF_Buff_DingShen_001"},
        {BuffType.BuffPoison, "$EF_Buff_DiaoXue/EF_Buff_DiaoXue"},
        {BuffType.BuffReduceSpeed, "$EF_Buff_JianSu/EF_Buff_JianSu"},
        {BuffType.BuffVertigo, "$XuanYun/XuanYun"},
        {BuffType.BuffBaTi, "$EF_Buff_BaTi/EF_Buff_BaTi"},
        {BuffType.BuffAddSpeed, "$EF_Buff_KuangBao/EF_Buff_KuangBao"},
        {BuffType.BuffAddHealth, "$EF_Buff_JiaXue/EF_Buff_JiaXue"},
        {BuffType.BuffInvincible, "$EF_Buff_WuDi/EF_Buff_WuDi"},
        {BuffType.BuffAddAttack, "$EF_Buff_ShangHaiTiSheng/EF_Buff_ShangHaiTiSheng"},
        {BuffType.BuffGanDian, "$EF_Buff_GanDian/EF_Buff_GanDian"},
    };

    public static List<BuffType> ThisBuffInMiddlePosition = new List<BuffType> { BuffType.BuffAddAttack };

    /// <summary>
    /// Same folder-slash-prefab naming as BuffFxs, keyed by passive skill type instead of buff
    /// type.
    /// </summary>
    public static Dictionary<PassiveSkillType, string> LoopPassiveSkillFxs = new Dictionary<PassiveSkillType, string>
    {
        {PassiveSkillType.Block, "$EF_Buff_GeDang/EF_Buff_GeDang"},
        {PassiveSkillType.OppoAddHurtByHealth, "$EF_BaoShang/EF_BaoShang"},
        {PassiveSkillType.Vampire, "$EF_Buff_XiXue/EF_Buff_XiXue"},
    };

    public static List<int> GuideLevels = new List<int> { 1, 2, 0 };
    public static int WuGongGuideLevel = 4;
    public static int ChangeMemberGuideLevel = 6;
    public static int UnlockUserShareLevel = 9;
    public static int DianZanCiShu = 1;
    public static List<int> FuLiGiftIds = new List<int> { 1, 4 };

    public static int SmallPayGiftId = 1;

    public static Dictionary<string, List<int>> BanLiBaoByChannels = new Dictionary<string, List<int>>
    {
        {"4399", new List<int> { SmallPayGiftId }},
    };

    public static List<int> ManCardIds = new List<int> { 102, 138 };
    public static int MONTH_CARD_DAY = 30;
    public static int HandUploadUserSaveDuration = 15;

    public static float MoveLimitX1 = 0f;
    public static float MoveLimitX2 = -2f;
    public static float MoveLimitY1 = 0.90476f;
    public static float MoveLimitY2 = 0.9762f;

    public static string DamageTextPath = "Prefab/$Effect/DamageText";
    public static string DamageTextPath_1 = "Prefab/$Effect/DamageText_1";
    public static string DamageTextPath_Chinese = "Prefab/$Effect/DamageText_Chinese";

    public static List<PassiveSkillType> ShowDamageForPS = new List<PassiveSkillType>
    {
        PassiveSkillType.Crit, PassiveSkillType.Block, PassiveSkillType.Backstab, PassiveSkillType.OppoAddHurtByHealth
    };

    /// <summary>
    /// Scratch fields reused by GetSpriteFromResources; every call overwrites both, so they only
    /// reflect the most recent load.
    /// </summary>
    static GameObject _tempObj;
    static UI2DSprite _tempSprite;

    public const string ATLAS_ROOT = "Textures/Atlas/";
    public const string HUD_ATLAS_ROOT = "Textures/Atlas/Hud/";

    /// <summary>
    /// Frame cache for GetStandardCurDateTimeStr. The stored string is reused while Time.frameCount
    /// still equals _frameCount2; the initial -1 forces the first call to compute.
    /// </summary>
    static int _frameCount2 = -1;
    static string _standardCurDateTimeStr = string.Empty;
    /// <summary>
    /// Last server time read by GetStandardCurDateTimeStr, already shifted back a day when it was
    /// before 05:00.
    /// </summary>
    static DateTime _nowTime = default(DateTime);
    /// <summary>
    /// _curDate and _frameCount cache the day of month that GetStandardCurDay returns for the
    /// current frame.
    /// </summary>
    static int _curDate = -1;
    static int _frameCount = -1;
    /// <summary>
    /// Memo for GetStandardTimeStr keyed by the exact input string; entries are added and never
    /// removed.
    /// </summary>
    static Dictionary<string, string> m_CachedStandTimeStrDic = new Dictionary<string, string>();
    /// <summary>
    /// Single-entry memo for GetStandardDateTime: the last input and its normalised result, both
    /// default(DateTime) at start.
    /// </summary>
    static DateTime _standInput;
    static DateTime _standResult;

    static string _showNickName;
    static byte[] _nickNameBytes;

    /// <summary>
    /// While false, GetRewardsByID neither reads nor fills m_RewardsStructCacheDic, so every call
    /// parses the reward strings again.
    /// </summary>
    static bool needCacheRewardsStruct = false;
    /// <summary>
    /// RewardsData rows grouped first by Id, then by Group. CacheRewardsData fills it the first
    /// time GetRewardsByID finds it empty.
    /// </summary>
    static Dictionary<int, Dictionary<int, List<RewardsData>>> m_RewardsDataCacheDic = new Dictionary<int, Dictionary<int, List<RewardsData>>>();
    /// <summary>
    /// Parsed reward structs per reward Id, filled by AddToRewardsStructCache only while
    /// needCacheRewardsStruct is true.
    /// </summary>
    static Dictionary<int, List<RewardsStruct>> m_RewardsStructCacheDic = new Dictionary<int, List<RewardsStruct>>();

    public const string cg1Name = "cg1.mp4";
    public const string cg2Name = "cg2.mp4";

    /// <summary>
    /// Level ids checked by HandleBackToMain: a listed level not yet in StageDic clears the HUD
    /// target used when returning from battle.
    /// </summary>
    static int[] _specialLevelIDsArr = new int[] { 1, 5, 7, 19, 21, 27 };

    /// <summary>
    /// Weighted sum 3.5 × attack + 11.7 × defence + health, truncated toward zero before it becomes
    /// an EncryptInt. Example: attack 100, defence 50 and health 1000 give 350 + 585 + 1000 = 1935.
    /// </summary>
    public static EncryptInt CalculateFightingCapacity(int attack, int defence, int health)
    {
        return (int)(3.5f * attack + 11.7f * defence + health);
    }

    /// <summary>
    /// Truncates each stat to int before weighting, so attack 10.9 counts as 10. Whole-number
    /// inputs give the same result as the int overload.
    /// </summary>
    public static EncryptInt CalculateFightingCapacity(float attack, float defence, float health)
    {
        return (int)(3.5f * (int)attack + 11.7f * (int)defence + (int)health);
    }

    /// <summary>
    /// Casts the raw direction and, when Flipped, mirrors it horizontally: Left and Right swap, and
    /// LeftUp and RightUp swap. Any other value is returned unchanged, flipped or not.
    /// </summary>
    public static DieDirectionType GetDieDirectionType(int dir, bool Flipped)
    {
        DieDirectionType dieDirection = (DieDirectionType)dir;

        if (Flipped)
        {
            if (dieDirection == global::DieDirectionType.Left)
            {
                dieDirection = global::DieDirectionType.Right;
            }
            else if (dieDirection == global::DieDirectionType.LeftUp)
            {
                dieDirection = global::DieDirectionType.RightUp;
            }
            else if (dieDirection == global::DieDirectionType.Right)
            {
                dieDirection = global::DieDirectionType.Left;
            }
            else if (dieDirection == global::DieDirectionType.RightUp)
            {
                dieDirection = global::DieDirectionType.LeftUp;
            }
        }

        return dieDirection;
    }

    /// <summary>
    /// Returns names containing spaces for the five listed bone types, since enum identifiers
    /// cannot hold spaces. Every other type falls back to its enum name.
    /// </summary>
    public static string GetAnimBoneType(AnimBoneType boneType)
    {
        if (boneType == AnimBoneType.L_Thigh_XW)
        {
            return "L Thigh_XW";
        }
        else if (boneType == AnimBoneType.L_Calf_XW)
        {
            return "L Calf_XW";
        }
        else if (boneType == AnimBoneType.R_Thigh_XW)
        {
            return "R Thigh_XW";
        }
        else if (boneType == AnimBoneType.Skirt_After)
        {
            return "Skirt After";
        }
        else if (boneType == AnimBoneType.L_Foot)
        {
            return "L Foot";
        }
        return boneType.ToString();
    }

    /// <summary>
    /// Maps fragment ids 1 to 4 to their text entries. Any other id, including 0 or a negative,
    /// gets the first entry.
    /// </summary>
    public static string GetWeaponFragmentName(int id)
    {
        if (id == 1)
        {
            return GlobalText.WeaponFragmentName1;
        }
        else if (id == 2)
        {
            return GlobalText.WeaponFragmentName2;
        }
        else if (id == 3)
        {
            return GlobalText.WeaponFragmentName3;
        }
        else if (id == 4)
        {
            return GlobalText.WeaponFragmentName4;
        }

        return GlobalText.WeaponFragmentName1;
    }

    /// <summary>
    /// True only for CharacterType.Enemy.
    /// </summary>
    public static bool IsOppose(CharacterType characterType)
    {
        return characterType == CharacterType.Enemy ? true : false;
    }

    /// <summary>
    /// Decides whether an effect aimed at targetType, cast by selfCharacterType, reaches
    /// characterType. Role and Partner form one side and Enemy the other. For a Role caster, Friend
    /// means Partner only and Own means Role. For an Enemy caster, Friend means Enemy and Enemy
    /// means Role or Partner. For a Partner caster, Friend means Role or Partner and Enemy means
    /// Enemy. EffectTargetType.All matches every pair. Example: a Partner casting Enemy on an Enemy
    /// gives true; a Role casting Friend on a Role gives false.
    /// </summary>
    public static bool IncludeCharacterType(EffectTargetType targetType, CharacterType selfCharacterType, CharacterType characterType)
    {
        if (selfCharacterType == CharacterType.Role)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Partner)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                if (characterType == CharacterType.Role)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
        }
        else if (selfCharacterType == CharacterType.Enemy)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                // Own never matches for Enemy or Partner casters, whatever characterType is.
                return false;
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Partner || characterType == CharacterType.Role)
                {
                    return true;
                }
            }
        }
        else if (selfCharacterType == CharacterType.Partner)
        {
            if (targetType == EffectTargetType.Friend)
            {
                if (characterType == CharacterType.Partner || characterType == CharacterType.Role)
                {
                    return true;
                }
            }
            else if (targetType == EffectTargetType.Own)
            {
                return false;
            }
            else if (targetType == EffectTargetType.Enemy)
            {
                if (characterType == CharacterType.Enemy)
                {
                    return true;
                }
            }
        }

        if (targetType == EffectTargetType.All)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Delegates to Bounds.Contains, which tests all three axes, including z.
    /// </summary>
    public static bool IsInBounds(Bounds bound, Vector3 point)
    {
        return bound.Contains(point);
    }

    /// <summary>
    /// Overlap test on x and y only; z is ignored. The comparisons are inclusive, so boxes that
    /// merely touch count as intersecting.
    /// </summary>
    public static bool IsIntersects(Bounds bound1, Bounds bound2)
    {
        if (bound1.min.x <= bound2.max.x && bound1.max.x >= bound2.min.x &&
        bound1.min.y <= bound2.max.y && bound1.max.y >= bound2.min.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the centre of the x-y overlap rectangle with z = 0. Example: x ranges 0–4 and 2–6
    /// overlap on 2–4, and y ranges 0–2 and 1–5 overlap on 1–2, giving (3, 1.5, 0). If the boxes do
    /// not overlap, min exceeds max and the point lies between the boxes.
    /// </summary>
    public static Vector3 GetHitPoint(Bounds bound1, Bounds bound2)
    {
        float minX, minY, maxX, maxY;

        minX = Mathf.Max(bound1.min.x, bound2.min.x);
        minY = Mathf.Max(bound1.min.y, bound2.min.y);
        maxX = Mathf.Min(bound1.max.x, bound2.max.x);
        maxY = Mathf.Min(bound1.max.y, bound2.max.y);

        return new Vector3(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2, 0);
    }

    /// <summary>
    /// Samples a point in the overlap of two boxes, biased toward its centre. Four nested
    /// rectangles share the overlap centre at 25, 50, 75 and 100 percent of its half sizes. One is
    /// chosen with probability proportional to weight1..weight4, and a uniform point is drawn
    /// inside it. Because the rectangles nest, a point near the centre can come from any of them.
    /// </summary>
    public static Vector3 GetRandomWeightPos(Bounds bound1, Bounds bound2, int weight1, int weight2, int weight3 ,int weight4)
    {
        float minX = Mathf.Max(bound1.min.x, bound2.min.x);
        float minY = Mathf.Max(bound1.min.y, bound2.min.y);
        float maxX = Mathf.Min(bound1.max.x, bound2.max.x);
        float maxY = Mathf.Min(bound1.max.y, bound2.max.y);

        float halfsizex = (maxX - minX)/2;
        float halfsizey = (maxY - minY) / 2;

        Vector3 center = new Vector3(minX + halfsizex, minY + halfsizey, 0);

        List<Vector3WeightCategory> categories = new List<Vector3WeightCategory>();

        Vector3WeightCategory vector3WeightCategoryOne = new Vector3WeightCategory(center, halfsizex, halfsizey, 0.25f, weight1);
        Vector3WeightCategory vector3WeightCategoryTwo = new Vector3WeightCategory(center, halfsizex, halfsizey, 0.5f, weight2);
        Vector3WeightCategory vector3WeightCategoryThree = new Vector3WeightCategory(center, halfsizex, halfsizey, 0.75f, weight3);
        Vector3WeightCategory vector3WeightCategoryFour = new Vector3WeightCategory(center, halfsizex, halfsizey, 1.0f, weight4);

        categories.Add(vector3WeightCategoryOne);
        categories.Add(vector3WeightCategoryTwo);
        categories.Add(vector3WeightCategoryThree);
        categories.Add(vector3WeightCategoryFour);

        int totalWeight = 0;

        Vector3 pos = center;

        foreach (Vector3WeightCategory vector3WeightCategory in categories)
        {
            totalWeight += vector3WeightCategory.GetWeight();
        }

        // A negative total returns the centre directly. A zero total passes this check:
        // Random.Range(0, 0) yields 0, no band matches, and pos stays at the centre.
        if (totalWeight < 0)
        {
            return center;
        }

        // The int overload of Random.Range excludes the upper bound, so randomNum lies in
        // 0..totalWeight − 1.
        int randomNum = UnityEngine.Random.Range(0, totalWeight);

        int tempWeight = 0;

        foreach (Vector3WeightCategory vector3WeightCategory in categories)
        {
            // Each category owns the half-open band [tempWeight, tempWeight + weight). Example:
            // weights 1, 2, 3 and 4 give bands [0,1), [1,3), [3,6) and [6,10), so randomNum 4
            // selects the 75 percent rectangle. A zero weight gives an empty band that is never
            // chosen.
            if (tempWeight <= randomNum && randomNum < tempWeight + vector3WeightCategory.GetWeight())
            {
                pos = vector3WeightCategory.GetPos();
                break;
            }
            tempWeight += vector3WeightCategory.GetWeight();
        }

        return pos;
    }

    /// <summary>
    /// Builds the path under the card-level texture folder, inserting a Small_ prefix unless
    /// bigSprite is true. The sprite is read through GetSpriteFromResources, so a missing resource
    /// gives null.
    /// </summary>
    public static Sprite LoadCardLevelSprite(CARD_LEVEL cardLevel,bool bigSprite = false)
    {
        return GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_" + (bigSprite ? string.Empty : "Small_") + cardLevel.ToString());
    }

    /// <summary>
    /// Queues an item gain for display after a chain of early exits. Nothing is shown while
    /// AttachRewardPop is off or in the main menu scene. In the Test scene, only a finished
    /// single-test fight passes. While the money-tree HUD exists, non-silver items go to its panel
    /// and the awards panel is skipped. Full heroes never reach the awards panel.
    /// </summary>
    public static void TriggerAward(int itemId, int itemNum)
    {
        if (!GameRunningData.Instance.AttachRewardPop)
            return;        
        if (Application.loadedLevelName == SceneName.MainMenu.ToString() )
            return;
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
        {
            if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode is FightModeSingleTest)
            {
                // Deliberately empty branch: a finished single-test fight falls through to the
                // checks below, while any other Test-scene state returns.
                if (FightManager.Instance.CurFightMode.HasResultOver)
                {
                }
                else
                    return;
            }
            else
                return;
        }
        // While the new lottery HUD is open, gains stay with that HUD, except hero tokens, unless
        // ForceRewardPopInLottery is set.
        if (!GameRunningData.Instance.ForceRewardPopInLottery && itemId != (int)ItemType.HeroToken && HudManager.Instance.GetHud(HudType.HudNewLottery) != null)
            return;

        if (HudManager.Instance.GetHud(HudType.HudYaoQianShu) != null)
        {
            HudYaoQianShu weaponHud = HudManager.Instance.GetHud(HudType.HudYaoQianShu) as HudYaoQianShu;

            if (weaponHud != null)
            {
                if (itemId != (int)ItemType.Silver)
                {
                    weaponHud.ShakeJumpItemPanel.AddItem(itemId, itemNum);
                }
            }
            // This return also covers silver and a failed cast, so neither reaches the awards
            // panel while the money-tree HUD exists.
            return;
        }

        // GetItemType reads the config row without a null check, so itemId must exist in
        // NewItemData.
        ItemType itemType = GetItemType(itemId);

        if (itemType == ItemType.FullHero)
        {
            return;
        }

        // An awards panel that is already open is reused; otherwise one is opened, and a null
        // result just skips the display.
        HudAwardsPanel awardsHud = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (awardsHud == null)
        {
            awardsHud = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, false) as HudAwardsPanel;
        }

      
        // Active value is never added to the panel, though the panel has already been opened above
        // if it was closed.
        if (awardsHud != null && itemId != (int)ItemType.ActiveValue)
        {
            awardsHud.AddItem(itemId, itemNum);
        }
    }

    /// <summary>
    /// 更新限时物品数量
    /// </summary>
    public static void UpdateItemNumber(KeyValuePair<int, List<LimitedGoods>> items)
    {
        // Replaces the cached limited-time batches for one item key with copies of items.Value,
        // and does nothing while RecLogin is null. If WebServerMonitor's login data counts more
        // valid units than ProxyUser's record, the difference goes to TriggerAward and a
        // head-frame unlock flag is saved. Example: login data counts 3 and the record counts 1,
        // so TriggerAward receives 2.
        if (ProxyUser.Instance.RecLogin != null) {
            if(Common.GetLimitItemNum(WebServerMonitor.Instance.LoginData.UserInfo , items.Key) > Common.GetLimitItemNum(ProxyUser.Instance.RecLogin.UserInfo , items.Key))
            {
                TriggerAward(items.Key, Common.GetLimitItemNum(WebServerMonitor.Instance.LoginData.UserInfo, items.Key) - Common.GetLimitItemNum(ProxyUser.Instance.RecLogin.UserInfo, items.Key));

                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HeadFrameUnLock.ToString(), 1);
            }

            // Removing the old entry first lets the Add below reuse the key without a
            // duplicate-key exception.
            if (ProxyUser.Instance.RecLogin.UserInfo.LimitedBag.ContainsKey(items.Key))
            {
                ProxyUser.Instance.RecLogin.UserInfo.LimitedBag.Remove(items.Key);
            }

            List<LimitedGoods> tLimitedGoodsList = new List<LimitedGoods>();

            // New LimitedGoods objects are built field by field, so the record does not share
            // objects with the caller's list.
            for (int i = 0, count = items.Value.Count; i < count; i++)
            {
                tLimitedGoodsList.Add(new LimitedGoods(items.Value[i].GroupId, items.Value[i].StartTime, items.Value[i].EndTime, items.Value[i].Num));
            }

            ProxyUser.Instance.RecLogin.UserInfo.LimitedBag.Add(items.Key, tLimitedGoodsList);
        }
    }


    /// <summary>
    /// Applies a server-reported absolute count for one item to the cached account record. itemNum
    /// is the new total, not a delta. Each branch compares it with the stored value, passes any
    /// increase to TriggerAward and overwrites the stored value. For gold, stamina and silver, a
    /// decrease is also logged as consumption. Branches are tested in order by the config row's
    /// ItemType, so the first match wins.
    /// </summary>
    public static void UpdateItemNumber(int itemId,int itemNum)
    {
        // The config row must exist; its ItemType selects one of the branches below.
        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, itemId);

        // Medal counts live in the integral data record rather than in RecLogin, so this branch
        // does nothing until RecGetUserIntegralData is loaded.
        if (newItemData.ItemType == (int)ItemType.IntegralMedal)
        {
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                // Example: stored 40 and itemNum 55 show +15, then the stored value becomes 55 and
                // the integral data broadcast fires.
                if(ProxyUser.Instance.RecGetUserIntegralData.info.metal < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecGetUserIntegralData.info.metal);
                }
                ProxyUser.Instance.RecGetUserIntegralData.info.metal = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Gold)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Example: stored gold 500 and itemNum 650 show +150. With itemNum 420 instead, 80
                // is recorded as used. Equal values do neither but still store and broadcast.
                if (ProxyUser.Instance.RecLogin.UserInfo.Gold < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Gold);
                }
                else
                {
                    CollectInfoManager.OnUse(newItemData.Name, ProxyUser.Instance.RecLogin.UserInfo.Gold - itemNum);
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, ProxyUser.Instance.RecLogin.UserInfo.Gold - itemNum,
                                                                    (int)ItemType.Gold, TaskAchieveType.XiaoHaoItem, false);
                }
                ProxyUser.Instance.RecLogin.UserInfo.Gold = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.TiLiZhi)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Same pattern for stamina: a rise is shown, a fall is recorded as consumption
                // under the TiLiZhi item type.
                if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.TiLi);
                }
                else
                {
                    CollectInfoManager.OnUse(newItemData.Name, ProxyUser.Instance.RecLogin.UserInfo.TiLi - itemNum);
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, ProxyUser.Instance.RecLogin.UserInfo.TiLi - itemNum,
                                                                    (int)ItemType.TiLiZhi, TaskAchieveType.XiaoHaoItem, false);
                }
                ProxyUser.Instance.RecLogin.UserInfo.TiLi = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TILI.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Silver)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Silver < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Silver);
                }
                else
                {
                    CollectInfoManager.OnUse(newItemData.Name, ProxyUser.Instance.RecLogin.UserInfo.Silver - itemNum);
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, ProxyUser.Instance.RecLogin.UserInfo.Silver - itemNum,
                                                                    (int)ItemType.Silver, TaskAchieveType.XiaoHaoItem, false);
                }
                ProxyUser.Instance.RecLogin.UserInfo.Silver = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
				
				// The seven-day statistic receives itemNum, the new silver total, not the gain.
				ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetSliverCount , itemNum, false, true);
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Exp)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Experience rises are shown; drops are written without any consumption record.
                if (ProxyUser.Instance.RecLogin.UserInfo.Exp < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Exp);
                }
                ProxyUser.Instance.RecLogin.UserInfo.Exp = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EXP.ToString()); 
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Vip_Exp)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.VipExp < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.VipExp);
                }

                // The previous VIP exp is captured before the overwrite so the broadcast can carry
                // old and new values. The friend proxy then uploads and records the VipLv read
                // after the update.
                int lastVipExp = ProxyUser.Instance.RecLogin.UserInfo.VipExp;

                ProxyUser.Instance.RecLogin.UserInfo.VipExp = itemNum;

                Singleton<ProxyFriend>.Instance.ReqUploadVip();

                Singleton<ProxyFriend>.Instance.AddVipLevel(ProxyUser.Instance.RecLogin.UserInfo.VipLv);

                BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), lastVipExp, itemNum);
            }
        }
        else if (newItemData.ItemType == (int)ItemType.TiliValue)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // TiliValue items are stored in the ActiveValue field.
                if (ProxyUser.Instance.RecLogin.UserInfo.ActiveValue < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.ActiveValue);
                }
                ProxyUser.Instance.RecLogin.UserInfo.ActiveValue = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ACTIVY_VALUE.ToString()); 
            }
        }
        else if (newItemData.ItemType == (int)ItemType.WeaponSlot)//Weapon Slot
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Inserting a zero entry first makes the ContainsKey check below always pass, so a
                // new item is treated as growing from 0 and its whole count is shown.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_WEAPONSPOTS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.EquipMaterials)//Equip Materials 装备强化/突破材料
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Specialty) 
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MonsterCatch)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

            //物品数量变化，有增加或减少两种
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                }
                ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MonsterSkill)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

            //物品数量变化，有增加或减少两种
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                }
                ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MonthCard)
        {
            // For month cards itemNum is the remaining day count. It is written to both the bag
            // and MonthCardRemindTime, and a positive value is recorded as a statistic.
            HudCongratulate.Instance.PlayTips(string.Format("恭喜您获得月卡(剩余{0}天)", itemNum), false);

            ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;

            ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime = itemNum;

            if (ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime > 0)
                ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.MonthCard, ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime, 0, TaskAchieveType.Normal, true);

            // A local purchase counter in PGPlayerPrefs is incremented, sent with an analytics
            // event, then stored back.
            int count = PGPlayerPrefs.GetInt(PlayerPrefsEnum.BuyMonthCardCount.ToString(), 0);

            count++;

            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.MonthCard, count + "次");

            PGPlayerPrefs.SetInt(PlayerPrefsEnum.BuyMonthCardCount.ToString(), count);
           

            BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_MONTH_CARD.ToString());
        }
        else if (newItemData.ItemType == (int)ItemType.WuXueFastMaxLv)
        {
            // These two item types only trigger a broadcast; no stored count changes.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString());
        }
        else if (newItemData.ItemType == (int)ItemType.WuXueFastMaxStep)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString());
        }
        else if (newItemData.ItemType == (int)ItemType.MonthCard_Realive)
        {
            // Receiving this item revives the current fight when one is active; no count is
            // stored.
            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.Realive();
            }
        }
        else if (newItemData.ItemType == (int)ItemType.WeaponCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Weapon coins follow the shown-then-overwrite pattern and refresh both weapon
                // coin and hero token views.
                if (ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin);
                }

                ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin = itemNum;

                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_WEAPON_COIN.ToString());
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_HEROTOKEN.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.SkinCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.SkinCoin < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.SkinCoin);
                }

                ProxyUser.Instance.RecLogin.UserInfo.SkinCoin = itemNum;

                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SKIN_COIN.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.WuMuCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin);
                }

                ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin = itemNum;
            }

            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        }
        else if (newItemData.ItemType == (int)ItemType.RefineStone)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Refine stones are keyed by the item id cast to RefineType. A first-time entry
                // shows the whole itemNum as gained.
                if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.RefineStoneDic.ContainsKey((RefineType)itemId))
                {
                    TriggerAward(itemId, itemNum);

                    ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.RefineStoneDic.Add((RefineType)itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)itemId] = itemNum;
                }
            }
        }
        else if (newItemData.Id == 4301)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // 添加物品项
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.AccessoryFragment)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Accessory fragments live in the accessory summary data. The success broadcast
                // carries the item id for both new and existing entries.
                if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.Add(itemId, itemNum);
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), itemId);
                }
                else
                {
                    // The old count is read once here for the comparison, then overwritten with
                    // itemNum.
                    int tOldCount = ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[itemId];

                    if (tOldCount < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), itemId);
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Accessory_Weared)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Worn accessories always show the full itemNum, then hand the count to the
                // accessory proxy under the accessory id mapped from the item id.
                TriggerAward(itemId, itemNum);
                int tAccessoryId = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByItemId(itemId);
                Singleton<ProxyAccessoryUser>.Instance.SetNewAccessorysData(tAccessoryId, itemNum);
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MaterialPackage1)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Package items store their count under a fixed bag key: 4301 here, and 4320, 4340
                // and 4350 in the next three branches. TriggerAward still receives the package's
                // own itemId.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(4301, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[4301]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MaterialPackage2)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4320))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(4320, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[4320] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[4320]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[4320] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MaterialPackage3)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4340))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(4340, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[4340] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[4340]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[4340] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.MaterialPackage4)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4350))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(4350, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[4350] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[4350]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[4350] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.FullHero)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // The card row is found from the item id, and fragments are stored in the bag
                // under the card id, not the item id.
                CardData tData = Ex.GetObjectByItemId(DataManager.CardData, newItemData.Id);
                int cardId = tData.Id;
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(cardId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(cardId, 0);

                // itemNum counts heroes received, handled one at a time. A hero already in Cards
                // becomes ChangeFragment fragments; otherwise the first CardFragmentNumArr entry
                // is added and HandleGetFullHero is called. Cards is checked again on each pass,
                // so later copies take the owned path once an earlier pass has put the card there.
                for (int i = 0; i < itemNum; i++)
                {
                    int getNum = 0;
                    bool isolded = false;

                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId))
                    {
                        isolded = true;
                        getNum = tData.ChangeFragment;

                        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(cardId))
                        {
                            ProxyUser.Instance.RecLogin.UserInfo.Bag[cardId] += getNum;
                        }
                    }
                    else
                    {
                        isolded = false;
                        getNum = tData.CardFragmentNumArr[0];
                        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(cardId))
                        {
                            ProxyUser.Instance.RecLogin.UserInfo.Bag[cardId] += getNum;
                        }
                        ProxyUser.Instance.HandleGetFullHero(cardId , false);
                    }


                    if (GameRunningData.Instance.GetFullHeroPop)
                    {
                        HudGetFullHero hudFullHero = HudManager.Instance.OpenHud(HudType.HudGetFullHero, false) as HudGetFullHero;
                        if (hudFullHero != null)
                        {
                            hudFullHero.AddData(cardId, isolded);
                        }
                    }

                    // A system announcement goes out only for a newly gained S-level card, with
                    // the card name passed through GetNameByIp.
                    if(!isolded && tData.Level == (int)CARD_LEVEL.S)
                        Singleton<ProxyFriend>.Instance.ReqSystemGongGao(SystemGongGaoType.UNLOCK_SSRCARD, new string[] { ProxyUser.Instance.NickName,Common.GetNameByIp(tData.Name) });
                }

                // The seven-day and friend statistics receive the total number of owned cards
                // after all copies are processed.
                Singleton<ProxySevenDay>.Instance.AddXiakeStatics();
                ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetXiaKe, ProxyUser.Instance.RecLogin.UserInfo.Cards.Count, false, false);
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());

				Singleton<ProxyFriend>.Instance.AddHaveXiaKeCount(ProxyUser.Instance.RecLogin.UserInfo.Cards.Count);
            }
        }
        else if (newItemData.ItemType == (int)ItemType.JiFenPiao)
        {
            // Stored under the item type's integer value as the bag key, so all items of this type
            // share one count.
            if (ProxyUser.Instance.RecLogin != null)
            {
                // 添加物品项
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.JiFenPiao))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.JiFenPiao, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.JiFenPiao] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.JiFenPiao]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.JiFenPiao] = itemNum;
                }

                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_HEROCARD.ToString());
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_HEROTOKEN.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Weapon || newItemData.ItemType == (int)ItemType.Fashion)
        {
            // A weapon or fashion that is already owned, or is marked IsDefault, is converted
            // instead of granted.
            bool isSolded = false;

            FashionData tFashionData = DataManager.GetFashionDataByItemId(newItemData.Id);

            // Missing fashion data logs an error and returns, which also skips the REFRESH_ITEM
            // broadcast at the end.
            if (tFashionData == null)
            {
                PGDebug.LogError("fashionData == nul");
                return;
            }

            List<int> ownWeaponIds = FashionUtil.GetFashions((ItemType)newItemData.ItemType);

            if (ownWeaponIds.Contains(tFashionData.Id))
            {
                isSolded = true;
            }
            else
            {
                if (tFashionData.IsDefault != 0)
                {
                    isSolded = true;
                }
            }

            if (isSolded)
            {
                Dictionary<int ,int> lNewItemDic = new Dictionary<int ,int>();
                Dictionary<int ,int> rNewItemDic = new Dictionary<int ,int>();

                // A duplicate weapon becomes FragmentNum units of WeaponFragmentId. When
                // GetFullHeroPop is set, the get-fashion HUD is shown with the duplicate flag.
                if (newItemData.ItemType == (int)ItemType.Weapon)
                {
                    int weaponFragmentNum = tFashionData.FragmentNum;

                    if (GameRunningData.Instance.GetFullHeroPop)
                    {
                        HudGetFashion hudGetNewWeapon = HudManager.Instance.OpenHud(HudType.HudGetFashion, false) as HudGetFashion;
                        if (hudGetNewWeapon != null)
                        {
                            hudGetNewWeapon.SetData(tFashionData, (ItemType)newItemData.ItemType, true);
                        }
                    }

                    ProxyUser.Instance.ExChangeItemTip = "神兵分解";

                    rNewItemDic.Add(tFashionData.WeaponFragmentId, weaponFragmentNum);

                }
                else
                {
                    ItemType exchangeItemType = ItemType.WeaponCoin;

                    if (newItemData.ItemType == (int)ItemType.Weapon)
                    {
                        exchangeItemType = ItemType.WeaponCoin;
                    }
                    else if (newItemData.ItemType == (int)ItemType.Fashion)
                    {
                        exchangeItemType = ItemType.SkinCoin;
                    }

                    // A duplicate fashion refunds part of its price in skin coins. Example:
                    // CostThisCoin 200 and ReleaseRate 30 give (int)(200 × 0.30) = 60.
                    int exchangeItemNum = (int)(tFashionData.CostThisCoin * (tFashionData.ReleaseRate / 100f));

                    HudCongratulate.Instance.PlayTips(string.Format("该{0}已拥有,分解获得[5bd202]{1}[-]枚{2}", FashionUtil.GetFashionName((ItemType)newItemData.ItemType), exchangeItemNum, FashionUtil.GetFashionName(exchangeItemType)), true);

                    rNewItemDic.Add((int)exchangeItemType, exchangeItemNum);

                    if (newItemData.ItemType == (int)ItemType.Weapon)
                    {
                        ProxyUser.Instance.ExChangeItemTip = "神兵分解";
                    }
                    else if (newItemData.ItemType == (int)ItemType.Fashion)
                    {
                        ProxyUser.Instance.ExChangeItemTip = "时装分解";
                    }
                }

                // The conversion is sent as an exchange request that takes nothing and gives
                // rNewItemDic; this branch itself writes no stored count.
                ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, lNewItemDic, rNewItemDic, discount: 1, attachPop: false, getFullHeroPop: GameRunningData.Instance.GetFullHeroPop);

            }
            else
            {

                // A new piece is requested from the server and the friend proxy's skin count is
                // bumped; no local count is written here either.
                ProxyUser.Instance.ReqGainFashion(tFashionData.Id, (ItemType)newItemData.ItemType, 0, (ItemType)newItemData.ItemType, true);

                Singleton<ProxyFriend>.Instance.AddHaveSkinCount();
            }
        }
        else if (newItemData.ItemType == (int)ItemType.HunShi)
        {
            // Soul stones go to PxHunShi with the given count and are shown in full, with no
            // stored-total comparison.
            ProxyUser.Instance.PxHunShi.ReqGetHunShi(newItemData, itemNum);
            TriggerAward(itemId, itemNum);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_HUNSHI.ToString());
        }
        else if (newItemData.ItemType == (int)ItemType.MopCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Mop coins live inside the cave rush info rather than directly on UserInfo.
                if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum);
                }

                ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum = itemNum;

                BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_REFRESH_MOP_COIN.ToString());
            }
        }
        else if(newItemData.ItemType == (int)ItemType.SanShengShi)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.SanShengShi < itemNum)
                {
                    TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.SanShengShi);
                }
                ProxyUser.Instance.RecLogin.UserInfo.SanShengShi = itemNum;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SANSHENGSHI.ToString());
            }

        }
        else if (newItemData.ItemType == (int)ItemType.ExchangeMaterials)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EXCHANGE_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_Card_Lv)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CARD_STEP_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_PK_Service)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                //物品数量变化，有增加或减少两种
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_DINGQING_MATERIALS.ToString());
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.TreasureBox || newItemData.ItemType == (int)ItemType.TreasureChest)    //5500 藏宝盒 4330 珍藏品
        {
            // Treasure items go to the bag proxy and are shown with the full itemNum, with no
            // stored-total comparison.
            Singleton<ProxyBag>.Instance.GetTreasureBox(itemId, itemNum);
            TriggerAward(itemId, itemNum);
            
        }
        else if (newItemData.ItemType == (int)ItemType.ChongZhi_NanDu)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }

            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_PinGu)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.Material_ZhanJia)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // Like JiFenPiao, this and the next several types share one bag key equal to the
                // type's integer value. BattleSkin_Coin_Half and the fragment and crystal types
                // further down use the item id instead.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.Material_ZhanJia))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.Material_ZhanJia, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhanJia] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhanJia]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhanJia] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.Material_ZhuLu)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.Material_ZhuLu))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.Material_ZhuLu, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhuLu] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhuLu]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_ZhuLu] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.Material_BianShi)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.Material_BianShi))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.Material_BianShi, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_BianShi] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_BianShi]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_BianShi] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.BattleSkin_Coin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.BattleSkin_Coin))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.BattleSkin_Coin, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.BattleSkin_Coin] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.BattleSkin_Coin]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.BattleSkin_Coin] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.BattleSkin_Coin_Half)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.YinPiao)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.YinPiao))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.YinPiao, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.YinPiao] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.YinPiao]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.YinPiao] = itemNum;
                }

                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_HEROTOKEN.ToString());
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_WuXueJueXue)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.Material_WuXueJueXue))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.Material_WuXueJueXue, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueJueXue] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueJueXue]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueJueXue] = itemNum;
                }
            }

        }
        else if (newItemData.ItemType == (int)ItemType.Material_WuXueCangJingGe)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey((int)ItemType.Material_WuXueCangJingGe))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add((int)ItemType.Material_WuXueCangJingGe, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueCangJingGe] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueCangJingGe]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[(int)ItemType.Material_WuXueCangJingGe] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_XinmoFragment)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_XinmoCrystal)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_WuSoulCrystal)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }
        else
        {
            // Any other type is kept in the bag under its own id; a new entry shows the whole
            // itemNum as gained.
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    TriggerAward(itemId, itemNum);
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, itemNum);
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] < itemNum)
                    {
                        TriggerAward(itemId, itemNum - ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId]);
                    }

                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId] = itemNum;
                }
            }
        }

        // Sent with the item id so views of that one item can refresh, whichever branch ran, apart
        // from the early return above.
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_ITEM.ToString() , itemId);
    }

    //获取物品名称
    public static string GetItemName(int itemID)
    {
        string nullString = string.Empty;

        // A missing config row is passed on as null and gives an empty string in the overload
        // below.
        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, itemID);

        return GetItemName(newItemData);
    }

    //获取物品名称
    public static string GetItemName(NewItemData itemData)
    {
        string nullString = string.Empty;
        if (itemData == null)
        {
            return nullString;
        }

        nullString = itemData.Name;

        // NameNoIp replaces the name only while the server switch CardName equals None and an
        // alternative is configured. RecServerControl must be loaded for this check.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None && !string.IsNullOrEmpty(itemData.NameNoIp))
        {
            nullString = itemData.NameNoIp;
        }

        return nullString;
    }

    /// <summary>
    /// Reads an item's current count from the record that holds it, following the same per-type
    /// storage choices as UpdateItemNumber. Ids without a config row log an error and return 0, and
    /// a missing record also leaves 0.
    /// </summary>
    public static int GetItemNumber(int itemId)
    {
        int nullNumber = 0;

        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, itemId);

        if (newItemData == null)
        {
            Debug.LogError(string.Format("没有ID为:{0}的配置" , itemId));
            return nullNumber;
        }

        if (newItemData.ItemType == (int)ItemType.IntegralMedal)
        {
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
                nullNumber = ProxyUser.Instance.RecGetUserIntegralData.info.metal;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Gold)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Gold;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Silver)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Silver;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Exp)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Exp;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.TiliValue)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.ActiveValue;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.SanShengShi)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.SanShengShi;
            }

        }
        else if (newItemData.ItemType == (int)ItemType.WuMuCoin)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.EquipMaterials)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                // The zero entry is inserted as a side effect of reading, so the bag gains keys
                // for items never held.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.AccessoryFragment)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[itemId];
                }
            }
        }
		else if (newItemData.ItemType == (int)ItemType.Specialty)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.TiLiZhi)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                nullNumber = ProxyUser.Instance.RecLogin.UserInfo.TiLi;
            }
        }
        else if (newItemData.ItemType == (int)ItemType.ExchangeMaterials)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_Card_Lv)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }
        else if (newItemData.ItemType == (int)ItemType.Material_PK_Service)
        {
            if (ProxyUser.Instance.RecLogin != null)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Add(itemId, 0);

                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = ProxyUser.Instance.RecLogin.UserInfo.Bag[itemId];
                }
            }
        }else{
            // Remaining types: weapon and skin coins come from their own fields, anything else
            // from the bag by item id, here without inserting a key.
            RecLogin recLogin = ProxyUser.Instance.RecLogin;

            if (recLogin != null)
            {
                UserInfo userInfo = recLogin.UserInfo;

                if(newItemData.ItemType == (int)ItemType.WeaponCoin)
                {
                    nullNumber = userInfo.WeaponCoin;
                }
                else if (newItemData.ItemType == (int)ItemType.SkinCoin)
                {
                    nullNumber = userInfo.SkinCoin;
                }
                else if (userInfo.Bag.ContainsKey(itemId))
                {
                    nullNumber = userInfo.Bag[itemId];
                }
            }
        }

        return nullNumber;
    }

    /// <summary>
    /// 获取物品所有跳转界面
    /// </summary>
    /// <returns></returns>
    public static Dictionary<SystemType, string> GetItemSystemPath(ItemType itemType, int itemId = 0)
    {
        // Collects the systems where an item type can be obtained, each mapped to a parameter
        // string that GotoHud later passes on; an empty string means no parameter. Example:
        // NewLottery with "3" makes GotoHud broadcast the weapon-lottery open message. Unlisted
        // types return an empty dictionary.
        Dictionary<SystemType, string> nullPaths = new Dictionary<SystemType, string>();

        if (itemType == ItemType.IntegralMedal)
        {
            nullPaths.Add(SystemType.JiFenShai, string.Empty);
        }
        else if (itemType == ItemType.Gold)
        {
            nullPaths.Add(SystemType.VipShop, string.Empty);
        }
        else if (itemType == ItemType.Silver)
        {
            nullPaths.Add(SystemType.ShopSystem, string.Empty);
            nullPaths.Add(SystemType.Level_FuBen, string.Empty);
            nullPaths.Add(SystemType.Resource_FuBen, string.Empty);
            nullPaths.Add(SystemType.YaoQianShu, string.Empty);
        }
        else if (itemType == ItemType.Exp)
        {
            nullPaths.Add(SystemType.Level_FuBen, string.Empty);
        }
        else if (itemType == ItemType.KungFuFlagmemt)
        {
            nullPaths.Add(SystemType.ShopSystem, "1");
        }
        else if (itemType == ItemType.CharacterFlagment)
        {
            nullPaths.Add(SystemType.NewLottery, string.Empty);
        }
        else if (itemType == ItemType.ExchangeMaterials)
        {
            nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
            nullPaths.Add(SystemType.HuoDongFestival, string.Empty);
        }
        else if (itemType == ItemType.AccessoryFragment)
        {
            nullPaths.Add(SystemType.RoyalDuel, string.Empty);
            nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
        }
        else if (itemType == ItemType.RefineStone)
        {
            nullPaths.Add(SystemType.RoyalDuel, string.Empty);
            nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
        }
		else if (itemType == ItemType.QuenchStone)
		{
			nullPaths.Add(SystemType.RoyalDuel, string.Empty);
			nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
		} 
		else if (itemType == ItemType.AccessoryAwakeStone)
		{
			nullPaths.Add(SystemType.RoyalDuel, string.Empty);
			nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
		} 
		else if (itemType == ItemType.FashionWeaponFlagment)
		{
            // Fragment id 7877 gets no entries. Other fragments look up their fashion row, which
            // must exist. Exclusive weapons go to weapon forging; the rest go to the weapon
            // lottery and the integral shop.
            if (itemId != 7877)
            {
                if (FashionUtil.IsWeaponZhuanShu(DataManager.GetFashionDataByFragItemId(itemId).Id))
                {
                    nullPaths.Add(SystemType.WeaponForg, string.Empty);
                }
                else
                {
                    nullPaths.Add(SystemType.NewLottery, "3");
                    nullPaths.Add(SystemType.WeaponIntegralShop, string.Empty);
                }
            }				
		}
        else if (ItemType.Weapon == itemType)
        {
            // Only exclusive weapons list a source; other weapons return an empty dictionary.
            if (FashionUtil.IsWeaponZhuanShu(DataManager.GetFashionDataByItemId(itemId).Id))
                nullPaths.Add(SystemType.WeaponForg, string.Empty);
            
        }
		else if (itemType == ItemType.PolishStone)
		{
			nullPaths.Add(SystemType.WeaponIntegralShop, string.Empty);
		}
		else if (itemType == ItemType.Stive)
		{
			nullPaths.Add(SystemType.WeaponIntegralShop, string.Empty);
		}
		else if (itemType == ItemType.Christal)
		{
			nullPaths.Add(SystemType.WeaponIntegralShop, string.Empty);
		} 
		else if (itemType == ItemType.AccessoryJingJieMaterials)
		{
			nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
		} 
        else if (itemType == ItemType.WeaponSoul)
        {
            nullPaths.Add(SystemType.WeaponIntegralShop, string.Empty);
            nullPaths.Add(SystemType.HuoDongSystem, string.Empty);
        }
        return nullPaths;
    }

    /// <summary>
    /// 借用卡牌
    /// </summary>
    /// <param name="cards"></param>
    /// <param name="parent"></param>
    /// <param name="dis"></param>
    /// <param name="scale"></param>
    public static void BorrowCardItems(List<CardInfo> cards, Transform parent, float dis = 55, float scale = 0.8f)
    {
        // Borrows one pooled card view per entry and lays them in a row under parent: card i sits
        // at x = i × dis, so with the default spacing 55 the third card is at 110. Each is
        // initialised from the CharacterData row for its CardId and star, and its collider is
        // disabled. ReturnCardItems gives them back under the same pool key.
        for (int i = 0; i < cards.Count; i++)
        {
            GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Card", 0);

            Card item = obj.GetComponent<Card>();
            item.transform.parent = parent.transform;
            item.transform.localPosition = new Vector3(i * dis, 0, 0);
            item.transform.localScale = new Vector3(scale, scale, scale);
            item.Init(Ex.GetObject(DataManager.CharacterData, cards[i].CardId), cards[i].CardStar, 0, 0, 0);
            item.BoxCollider2d.enabled = false;
        }
    }

    /// <summary>
    /// 归还卡牌
    /// </summary>
    /// <param name="parent"></param>
    public static void ReturnCardItems(GameObject parent)
    {
        // Includes inactive children, so pooled cards hidden under parent are returned as well.
        Card[] tempCards = parent.GetComponentsInChildren<Card>(true);
        if (tempCards == null)
        {
            return;
        }
        for (int i = 0; i < tempCards.Length; i++)
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Card", tempCards[i].gameObject);
        }
    }
    //获取Cost消耗数据
    public static List<NewItemStruct> GetCostData(CostType costType)
    {
        // Reads up to two cost entries from the CostData row for costType. A slot with item id 0
        // is skipped, so the list holds 0, 1 or 2 items; the row itself must exist.
        List<NewItemStruct> dataList = new List<NewItemStruct>();
        CostData costData = Ex.GetObject(DataManager.CostData, (int)costType);
        if (costData.CostItemID1 != 0)
        {
            NewItemStruct newItemStruct = new NewItemStruct(costData.CostItemID1, costData.CostItemNumber1);
            dataList.Add(newItemStruct);
        }
        if (costData.CostItemID2 != 0)
        {
            NewItemStruct newItemStruct = new NewItemStruct(costData.CostItemID2, costData.CostItemNumber2);
            dataList.Add(newItemStruct);
        }
        return dataList;
    }

    public static Vector2 GetMouseGUIPos()
    {
        // Converts screen coordinates (origin bottom-left) to GUI coordinates (origin top-left) by
        // flipping y. Example: a 1080-pixel-high screen and mouse y 100 give GUI y 980.
        return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }

    public static bool IsInRect(Vector2 point, Rect rect)
    {
        // All four edges are inclusive, so a point exactly on xMax or yMax counts as inside.
        if (point.x >= rect.x && point.x <= rect.xMax && point.y >= rect.y && point.y <= rect.yMax)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取品阶贴图
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Sprite GetItemQualityKuang(QUALITY_EMUM type)
    {
        // The frame sprite is named after the quality enum, under the goods texture folder.
        return GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + type.ToString(), false);
    }

    public static Sprite GetEquipSprite(int equipId)
    {
        // The equipment row must exist; its SpriteName completes the path.
        return GetSpriteFromResources(ResourceType.Textures + "/$Equip/" + Ex.GetObject(DataManager.EquipData, equipId).SpriteName);
    }

    /// <summary>
    /// 字体颜色
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Color GetQualityColor(QUALITY_EMUM type)
    {
        // Starts from white and overrides it per quality; QUALITY_TOTAL and any unlisted value
        // stay white.
        Color color = new Color(1, 1, 1, 1);
        if (type == QUALITY_EMUM.QUALITY_WHITE)
        {
            color = new Color(0.3882353f, 0.2509804f, 0.21568628f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_GREEN)
        {
            color = new Color(0f, 0.5019608f, 0.34509805f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)
        {
            color = new Color(0.14509805f, 0.38431373f, 0.6039216f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            color = new Color(0.53333336f, 0.19215687f, 0.69411767f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)
        {
            color = new Color(0.7764706f, 0.39607844f, 0.0627451f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_RED)
        {
            color = new Color(0.6313726f, 0.15686275f, 0.15686275f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_BLACK)
        {
            color = new Color(0.4627451f, 0.011764706f, 0.011764706f, 1f);
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = new Color(1, 1, 1, 1);
        }
        return color;
    }
    public static string GetQualityColorByString(QUALITY_EMUM type)
    {
        // The default tag for unlisted values is the same dark brown as m_StandardColor's third
        // entry.
        string color = "[634037]";
        if (type == QUALITY_EMUM.QUALITY_WHITE)
        {
            color = "[FFFFFF]";
        }
        else if (type == QUALITY_EMUM.QUALITY_GREEN)
        {
            color = "[008058]";
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)
        {
            color = "[25629a]";
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            color = "[8831b1]";
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)
        {
            color = "[c66510]";
        }
        else if (type == QUALITY_EMUM.QUALITY_RED)
        {
            color = "[a12828]";
        }
        else if (type == QUALITY_EMUM.QUALITY_BLACK)
        {
            color = "[760303]";
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = "[FFFFFF]";
        }
        return color;
    }

    /// <summary>
    /// 特效颜色
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Color GetEffectQualityColor(QUALITY_EMUM type)
    {
        // Red returns the same colour as orange here. Black has no branch and stays white.
        Color color = new Color(1, 1, 1, 1);
        if (type == QUALITY_EMUM.QUALITY_WHITE)
        {
            color = new Color(1, 1, 1, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_GREEN)
        {
            color = new Color(0.21568628f, 0.8901961f, 0, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_BLUE)
        {
            color = new Color(0.101960786f, 0.29411766f, 1, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            color = new Color(0.44313726f, 0, 0.77254903f, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_ORANGE)
        {
            color = new Color(1, 0.5176471f, 0, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_RED)
        {
            color = new Color(1, 0.5176471f, 0, 1);
        }
        else if (type == QUALITY_EMUM.QUALITY_TOTAL)
        {
            color = new Color(1, 1, 1, 1);
        }
        return color;
    }

    /// <summary>
    /// Purple and red have their own backgrounds; every other quality shares the third colour.
    /// </summary>
    public static Color GetFashionBgColor(QUALITY_EMUM quality)
    {
        if (quality == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            return new Color(0.105882354f, 0.003921569f, 0.14509805f, 1.0f);
        }
        if (quality == QUALITY_EMUM.QUALITY_RED)
        {
            return new Color(0.3137255f, 0.11764706f, 0.0f, 1.0f);
        }
        return new Color(0.011764706f, 0.12156863f, 0.1764706f, 1.0f);
    }

    public static Color GetFashionSmallBGColor(QUALITY_EMUM qualityEnum)
    {
        // Only blue, purple and red change the colour; others return opaque white. Alpha stays 1
        // because only r, g and b are assigned.
        Color outColor = new Color(1, 1, 1, 1);

        if (qualityEnum == QUALITY_EMUM.QUALITY_BLUE)
        {
            outColor.r = 0.06666667f;
            outColor.g = 0.4627451f;
            outColor.b = 0.79607844f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            outColor.r = 0.54901963f;
            outColor.g = 0.09411765f;
            outColor.b = 0.7372549f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_RED)
        {
            outColor.r = 0.84313726f;
            outColor.g = 0.3372549f;
            outColor.b = 0;
        }

        return outColor;
    }
	
    public static Color GetFashionNameColor(QUALITY_EMUM qualityEnum)
    {
        // Blue, purple, red and orange get tinted name colours; other qualities return opaque
        // white.
        Color outColor = new Color(1, 1, 1, 1);

        if (qualityEnum == QUALITY_EMUM.QUALITY_BLUE)
        {
            outColor.r = 0.16862746f;
            outColor.g = 0.94509804f;
            outColor.b = 0.99215686f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_PUREPLE)
        {
            outColor.r = 0.9882353f;
            outColor.g = 0.4745098f;
            outColor.b = 0.96862745f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_RED)
        {
            outColor.r = 1;
            outColor.g = 0.9411765f;
            outColor.b = 0.2901961f;
        }
        else if (qualityEnum == QUALITY_EMUM.QUALITY_ORANGE)
        {
            outColor.r = 0.95686275f;
            outColor.g = 0.8901961f;
            outColor.b = 0.27450982f;
        }

        return outColor;
    }

    /// <summary>
    /// 获取标准颜色
    /// </summary>
    /// <param name="useType">使用的类型</param>
    /// <returns>The standard color.</returns>
    public static Color GetStandardColor(ColorUseType useType)
    {
        // The bounds check on the enum's integer value guards against values beyond the table.
        if (0 <= (int)useType && (int)useType < m_StandardColor.Length)
        {
            return m_StandardColor[(int)useType];
        }
        return Color.white;
    }

    public static string GetStandardUIColorPrefix(ColorUseType useType)
    {
        if (0 <= (int)useType && (int)useType < m_StandardColorPrefix.Length)
        {
            return m_StandardColorPrefix[(int)useType];
        }
        return "[ffffff]";
    }

    public static int GetMaxEquipId(int equipId)
    {
        // Returns the highest Id among all equipment of the same EquipType as equipId, which may
        // be equipId itself. Id 0 short-circuits to 0; any other id must exist in EquipData.
        if (equipId == 0)
            return 0;

        EquipType type = Ex.GetObject(DataManager.EquipData, equipId).EquipType;

        List<EquipData> list = DataManager.GetEquipDatasFromType(type);

        int maxEquipId = 0;

        for (int i = 0; i < list.Count; i++)
        {
            if (maxEquipId < list[i].Id)
                maxEquipId = list[i].Id;
        }

        return maxEquipId;
    }

    /// <summary>
    /// 关卡固定收益
    /// 资源关特殊处理
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public static List<LevelRewardItemData> GetLevelRewardItems(int levelId, bool firstPass)
    {
        // Builds the fixed rewards for a level, then appends first-pass rewards when firstPass is
        // true, with each entry's FirstPass flag set to match.
        NewLevelData newLevelData = Ex.GetObject(DataManager.NewLevelData, levelId);

        List<LevelRewardItemData> itemData = new List<LevelRewardItemData>();

        List<Vector2> list = Common.GetRewardItemsByStr(newLevelData.RewardItems, '|', ';');

        if (newLevelData.LevelSystemType == LevelSystemType.ResourcesLevel && ProxyUser.Instance.RecLogin != null)
        {
            int curLv = ProxyUser.Instance.RecLogin.UserInfo.Lv;

            // Resource levels 1002 and 1001 scale each fixed reward by player level: count + lv ×
            // A + lv × (lv − 1) × D, with A and D from static data. Example: base 100, lv 10, A 5
            // and D 0.5 give 100 + 50 + 45 = 195. The float result is truncated when stored in
            // ItemNum.
            if (newLevelData.Id == 1002)
            {
                float reA = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_EXP_REWARD_A);
                float reD = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_EXP_REWARD_D);
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = new Vector2(list[i].x, list[i].y + curLv * reA + curLv * (curLv - 1) * reD);
                }
            }
            else if (newLevelData.Id == 1001)
            {
                float reA = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_COIN_REWARD_A);
                float reD = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_COIN_REWARD_D);
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = new Vector2(list[i].x, list[i].y + curLv * reA + curLv * (curLv - 1) * reD);
                }
            }
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                LevelRewardItemData levelRewardItem = new LevelRewardItemData();
                levelRewardItem.FirstPass = false;
                levelRewardItem.ItemId = (int)list[i].x;
                levelRewardItem.ItemNum = (int)list[i].y;
                levelRewardItem.FirstPass = false;
                itemData.Add(levelRewardItem);
            }
        }

        //FirstPassRewardItems
        if (firstPass)
        {
            // First-pass entries come from a separate config field and carry FirstPass = true,
            // which is what lets GetLevelPassReward merge extentItems into them.
            List<Vector2> firstList = Common.GetRewardItemsByStr(newLevelData.FirstPassRewardItems, '|', ';');

            for (int i = 0; i < firstList.Count; i++)
            {
                LevelRewardItemData levelRewardItem = new LevelRewardItemData();
                levelRewardItem.ItemId = (int)firstList[i].x;
                levelRewardItem.ItemNum = (int)firstList[i].y;
                levelRewardItem.FirstPass = true;
                itemData.Add(levelRewardItem);
            }

        }

        return itemData;
    }

    //解析固定物品数据字段
    public static List<Vector2> GetRewardItemsByStr(string str, char splitChar1 = '|', char splitChar2 = ';')
    {
        // Parses entries separated by splitChar1, each holding integer fields separated by
        // splitChar2. The fields at Vector2Index.IndexX and IndexY become id and count. Entries
        // with too few ints are skipped, and empty input gives an empty list. Values pass through
        // EncryptInt before becoming float vector components.
        List<Vector2> allItemList = new List<Vector2>();

        string[] allItemArray = Util.GetStringArrayFromString(str, splitChar1);

        if (allItemArray == null || allItemArray.Length == 0)
            return allItemList;

        for (int i = 0; i < allItemArray.Length; i++)
        {
            int[] items = Util.GetIntArrayFromString(allItemArray[i], splitChar2);
            if (items == null || items.Length < (int)Vector2Index.Vector2Length)
            {
                continue;
            }
            EncryptInt itemId = items[(int)Vector2Index.IndexX];
            EncryptInt itemCount = items[(int)Vector2Index.IndexY];

            allItemList.Add(new Vector2(itemId, itemCount));
        }
        return allItemList;
    }

    /// <summary>
    /// 解析概率掉落
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public static List<Vector4> GetLevelDropItems(int levelId)
    {
        // Parses the level's MaybeDropItems into (id, count, z, w) vectors, where z and w are the
        // floats GetLevelPassReward passes to RandomUtil.Range. Entries with too few fields are
        // skipped; the level row must exist.
        NewLevelData newLevelData = Ex.GetObject(DataManager.NewLevelData, levelId);

        List<Vector4> allRatioItems = new List<Vector4>();

        string[] temps = Util.GetStringArrayFromString(newLevelData.MaybeDropItems, '|');
        if (temps == null || temps.Length == 0)
        {
            return allRatioItems;
        }
        else
        {
            for (int i = 0; i < temps.Length; i++)
            {
                float[] items = Util.GetFloatArrayFromString(temps[i], ';');
                if (items == null || items.Length < (int)Vector4Index.Vector4Length)
                {
                    continue;
                }
                int itemId = (int)items[(int)Vector4Index.IndexX];
                int itemCount = (int)items[(int)Vector4Index.IndexY];
                float min = items[(int)Vector4Index.IndexZ];
                float max = items[(int)Vector4Index.IndexW];

                allRatioItems.Add(new Vector4(itemId, itemCount, min, max));
            }
        }
        return allRatioItems;
    }

    /// <summary>
    /// Rolls and assembles everything a level grants on completion, then reports it to analytics.
    /// The result holds the rolled drops first, festival drops leading, then fixed and first-pass
    /// rewards from GetLevelRewardItems, then any extentItems. mopping only selects which analytics
    /// event is used.
    /// </summary>
    public static List<LevelRewardItemData> GetLevelPassReward(int levelId, bool firstPass ,bool mopping = false, Dictionary<int, int> extentItems = null)
    {
        List<LevelRewardItemData> itemData = new List<LevelRewardItemData>();
        NewLevelData levelData = Ex.GetObject(DataManager.NewLevelData, levelId);

        List<Vector4> ratioItemsFromData = GetLevelDropItems(levelId);

        string fromSchema = string.Empty;
        string joinStr = string.Empty;
        int actFesNum = 0;
        // When a festival drop activity applies to this level type, its drops are inserted at the
        // front, so the first actFesNum candidates can be identified in the loop below.
        if (Singleton<HuoDongFesDropManager>.Instance.TryGetActRewards(levelData.LevelSystemType, out fromSchema, out joinStr))
        {
            List<Vector4> fesDrop = Singleton<HuoDongFesDropManager>.Instance.ParseFesRewards(joinStr);

            actFesNum = fesDrop.Count;
            if (fesDrop != null)
            {
                ratioItemsFromData.InsertRange(0, fesDrop);
            }
        }
        int index = 0;

        foreach (Vector4 itemRatio in ratioItemsFromData)
        {
            // Each candidate is rolled independently. index advances on every candidate, hit or
            // miss, so it stays aligned with the festival prefix.
            if (RandomUtil.Range(RandomSystemType.Level, itemRatio.z, itemRatio.w))
            {
                LevelRewardItemData levelRewardItemData = new LevelRewardItemData();
                levelRewardItemData.FirstPass = false;
                levelRewardItemData.ItemId = (int)itemRatio.x;
                levelRewardItemData.ItemNum = (int)itemRatio.y;

                if (index < actFesNum)
                {
                    levelRewardItemData.IsFesDrop = true;
                    // A hit on a festival drop also registers one unit with the festival drop
                    // manager.
                    Singleton<HuoDongFesDropManager>.Instance.GetFesDropItem((int)itemRatio.x, 1);
                }

                itemData.Add(levelRewardItemData);
            }
            index++;
        }

        List<LevelRewardItemData> rewards = Common.GetLevelRewardItems(levelId, firstPass);

        foreach (LevelRewardItemData reward in rewards)
        {
            itemData.Add(reward);
        }

        if (extentItems != null)
        {
            // Extras with key or value 0 are ignored. Otherwise the amount is added to the first
            // first-pass entry with that id, or appended as a new first-pass entry. Example:
            // first-pass 101×2 plus extra 101×3 gives 101×5, while a non-first-pass 101 entry is
            // not merged.
            foreach (KeyValuePair<int, int> pair in extentItems)
            {
                if (pair.Key == 0 || pair.Value == 0)
                    continue;

                bool hasContains = false;

                for (int i = 0; i < itemData.Count; i++)
                {
                    if (itemData[i] != null && itemData[i].ItemId == pair.Key && itemData[i].FirstPass)
                    {
                        itemData[i].ItemNum += pair.Value;
                        hasContains = true;
                        break;
                    }
                }

                if (!hasContains)
                {
                    LevelRewardItemData tLevelRewardItemData = new LevelRewardItemData();
                    tLevelRewardItemData.FirstPass = true;
                    tLevelRewardItemData.ItemId = pair.Key;
                    tLevelRewardItemData.ItemNum = pair.Value;
                    itemData.Add(tLevelRewardItemData);
                }
            }
        }
        bool gold = false;
        int gotGoldNum = 0;
        bool silver = false;
        int gotSilverNum = 0;
        // Totals per item name for analytics, so different ids sharing a name are summed together.
        // Gold and silver totals are kept separately for the source reports.
        IDictionary<string, int> hasBarTelemetryed = new Dictionary<string, int>();
        for (int i = 0; i < itemData.Count; i++)
        {
            // Ids without a config row are left out of the analytics totals but stay in the
            // returned list.
            NewItemData data = Ex.GetObject(DataManager.NewItemData, itemData[i].ItemId);

            if (data != null)
            {
                if (hasBarTelemetryed.ContainsKey(data.Name))
                {
                    hasBarTelemetryed[data.Name] += (itemData[i].ItemNum);
                }
                else
                {
                    hasBarTelemetryed[data.Name] = (itemData[i].ItemNum);
                }

                if (data.ItemType == (int)ItemType.Gold)
                {
                    gold = true;
                    gotGoldNum += (itemData[i].ItemNum);
                }
                else if (data.ItemType == (int)ItemType.Silver)
                {
                    silver = true;
                    gotSilverNum += (itemData[i].ItemNum);
                }
            }
        }
        // Only the five level types below report analytics; other types return the list
        // unreported.
        if (levelData.LevelSystemType ==LevelSystemType.AdventureLevel)
        {
            if (mopping)
            {
                // 主线关卡-关卡扫荡获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.Level_SweepPart, hasBarTelemetryed);
            }
            else
            {
                // 主线关卡-一次性获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.Level_Part, hasBarTelemetryed);
            }
            //主线关卡-获得金币的情况
            if (gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.通关普通关卡.ToString(), gotGoldNum);
            }
            //主线关卡-获得银币的情况
            if (silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get,SourceGetChineseType.通关普通关卡.ToString(), gotSilverNum);
            }
        }
        else if (levelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            if (mopping)
            {
                // 精英关卡-关卡扫荡获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.Elite_SweepPart, hasBarTelemetryed);
            }
            else
            {
                // 精英关卡-一次性获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.Elite_Part, hasBarTelemetryed);
            }
            //精英关卡-获得金币的情况
            if (gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.通关精英关卡.ToString(), gotGoldNum);
            }
            //精英关卡-获得银币的情况
            if (silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.通关精英关卡.ToString(), gotSilverNum);
            }
        }
        else if (levelData.LevelSystemType == LevelSystemType.CaveRush)
        {
            if (mopping)
            {
                // 剑冢-关卡扫荡获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.CaveRushLv_Sweep, hasBarTelemetryed);
            }
            else
            {
                // 剑冢-一次性获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.CaveRushLv, hasBarTelemetryed);
            }
            //剑冢-获得金币的情况
            if (gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.剑冢.ToString(), gotGoldNum);
            }
            //剑冢-获得银币的情况
            if (silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.剑冢.ToString(), gotSilverNum);
            }

        } 
        else if (levelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard)
        {
            if (mopping)
            {
                // 外传关卡-关卡扫荡获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.AdventureLv_Hard_Sweep, hasBarTelemetryed);
            }
            else
            {
                // 外传关卡-一次性获得物品的情况
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.AdventureLv_Hard, hasBarTelemetryed);
            }
            //外传关卡-获得金币的情况
            if (gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.通关外传关卡.ToString(), gotGoldNum);
            }
            //外传关卡-获得银币的情况
            if (silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.通关外传关卡.ToString(), gotSilverNum);
            }

        }
        else if (levelData.LevelSystemType == LevelSystemType.RoyalDuel)
        {
            // Royal duel levels reuse the hard adventure events for the item report, but give
            // their own source name for gold and silver.
            if (mopping)
            {
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.AdventureLv_Hard_Sweep, hasBarTelemetryed);
            }
            else
            {
                CollectInfoManager.OnLevelRewardGet(TalkingDataEvent.AdventureLv_Hard, hasBarTelemetryed);
            }
            if (gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.通关决战皇宫.ToString(), gotGoldNum);
            }
            if (silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.通关决战皇宫.ToString(), gotSilverNum);
            }

        }
        return itemData;
    }

    /// <summary>
    /// A null dictionary gives an empty list; otherwise there is one entry per key, in enumeration
    /// order.
    /// </summary>
    public static List<NewItemStruct> ConvertDicToItemList(Dictionary<int, int> itemDic)
    {
        List<NewItemStruct> itemList = new List<NewItemStruct>();

        if (itemDic == null)
            return itemList;

        foreach (KeyValuePair<int, int> data in itemDic)
        {
            itemList.Add(new NewItemStruct(data.Key, data.Value));
        }
        return itemList;
    }

    /// <summary>
    /// Returns a new dictionary holding lDic plus rDic, summing values for shared keys. Neither
    /// input is modified, and both must be non-null. Example: {1:2, 5:1} and {1:3} give {1:5, 5:1}.
    /// </summary>
    public static Dictionary<int, int> CombineItemsDic(Dictionary<int, int> lDic, Dictionary<int, int> rDic)
    {
        Dictionary<int, int> temp = new Dictionary<int, int>();

        foreach (KeyValuePair<int, int> pair in lDic)
        {
            temp.Add(pair.Key, pair.Value);
        }

        foreach (KeyValuePair<int, int> pair in rDic)
        {
            if (temp.ContainsKey(pair.Key))
            {
                temp[pair.Key] += pair.Value;
            }
            else
            {
                temp.Add(pair.Key, pair.Value);
            }
        }

        return temp;
    }

    /// <summary>
    /// Null or empty lists are treated as empty. Duplicate ids within one list are first summed by
    /// ConvertItemCollectionToDic, so the result has one entry per id.
    /// </summary>
    public static List<NewItemStruct> CombineItemList(List<NewItemStruct> lList, List<NewItemStruct> rList)
    {
        List<NewItemStruct> tempList = new List<NewItemStruct>();

        Dictionary<int, int> lDic = new Dictionary<int, int>();
        Dictionary<int, int> rDic = new Dictionary<int, int>();

        if (lList != null && lList.Count != 0)
        {
            lDic = ConvertItemCollectionToDic(lList);
        }

        if (rList != null && rList.Count != 0)
        {
            rDic = ConvertItemCollectionToDic(rList);
        }

        Dictionary<int, int> combineDic = CombineItemsDic(lDic, rDic);

        return ConvertDicToItemList(combineDic);
    }

    /// <summary>
    /// Returns None for non-positive ids and for ids without a config row, where GetItemType would
    /// read a missing row.
    /// </summary>
    public static ItemType GetItemTypeFromNewItemData(int itemID)
    {
        if (itemID <= 0)
        {
            return ItemType.None;
        }
        NewItemData data = Ex.GetObject(DataManager.NewItemData, itemID);
        if (data == null)
        {
            return ItemType.None;
        }
        return (ItemType)data.ItemType;
    }

    /// <summary>
    /// No checks: the config row must exist.
    /// </summary>
    public static ItemType GetItemType(int itemId)
    {
        NewItemData data = Ex.GetObject(DataManager.NewItemData, itemId);
        return (ItemType)data.ItemType;
    }

    /// <summary>
    /// Returns the days left, rounded up, for the longest-lasting batch of a limited item. It
    /// returns 0 when the item has no entries and -1 as soon as any entry lacks a start or end
    /// time. Example: batches ending in 2.5 and 1.2 days give 3, because the first sets tDay to
    /// (int)2.5 + 1 and 1.2 is not above 3. An expired batch has negative days and is ignored.
    /// </summary>
    public static int GetLimitItemsLastTime(int _type)
    {
        List<LimitedGoods> tLimitedGoods = GetLimitedGoods(_type);

        if (tLimitedGoods == null) return 0;

        int tDay = 0;

        System.DateTime tTime = ServerTime.Instance.GetTime(true);

        for (int i = 0, count = tLimitedGoods.Count; i < count; i++)
        {
            if (string.IsNullOrEmpty(tLimitedGoods[i].StartTime) || string.IsNullOrEmpty(tLimitedGoods[i].EndTime))
            {
                return -1;
            }
            if ((System.DateTime.Parse(tLimitedGoods[i].EndTime) - tTime).TotalDays > tDay)
            {
                tDay = (int)(System.DateTime.Parse(tLimitedGoods[i].EndTime) - tTime).TotalDays + 1;
            }
        }
        return tDay;
    }

    /// <summary>
    /// Requires RecLogin. Returns the stored list itself, not a copy, or null when the key is
    /// absent.
    /// </summary>
    public static List<LimitedGoods> GetLimitedGoods(int _type)
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.LimitedBag.ContainsKey(_type))
        {
            return ProxyUser.Instance.RecLogin.UserInfo.LimitedBag[_type];
        }
        return null;
    }

    /// <summary>
    /// Collects limited items of one item type, deleting expired batches from the stored lists in
    /// place. A batch with a missing start or end time is kept. Keys whose list ends up empty are
    /// left out of the result but stay in LimitedBag.
    /// </summary>
    public static Dictionary<int, List<LimitedGoods>> GetLimitedGoodsByType(int _type)
    {
        Dictionary<int, List<LimitedGoods>> tResult = new Dictionary<int, List<LimitedGoods>>();

        foreach (KeyValuePair<int, List<LimitedGoods>> tItem in ProxyUser.Instance.RecLogin.UserInfo.LimitedBag)
        {
            if ((int)Common.GetItemType(tItem.Key) != _type) continue;

            List<LimitedGoods> tLimits = tItem.Value;

            System.DateTime tTime = ServerTime.Instance.GetTime(true);
            for (int i = 0, count = tLimits.Count; i < count; i++)
            {
                if (string.IsNullOrEmpty(tLimits[i].StartTime) || string.IsNullOrEmpty(tLimits[i].EndTime) ||
                    System.DateTime.Parse(tLimits[i].EndTime) > tTime)
                {
                    continue;
                }
                // Removing at i and stepping i and count back keeps the loop on the element that
                // slid into position i.
                tLimits.RemoveAt(i);
                i--;
                count--;
            }
            if (tLimits != null && tLimits.Count != 0)
            {
                tResult.Add(tItem.Key, tLimits);
            }
        }
        return tResult;
    }

    /// <summary>
    /// Sums the counts of batches that have started; a batch with no start time counts as started,
    /// and end times are not checked. Returns 0 when the key is absent.
    /// </summary>
    public static int GetLimitItemNum(UserInfo _userInfo, int _type)
    {
        int rValue = 0;
        if (!_userInfo.LimitedBag.ContainsKey(_type)) return 0;

        System.DateTime tTime = ServerTime.Instance.GetTime(true);

        for (int i = 0, count = _userInfo.LimitedBag[_type].Count; i < count; i++)
        {
            if (string.IsNullOrEmpty(_userInfo.LimitedBag[_type][i].StartTime) ||
                System.DateTime.Parse(_userInfo.LimitedBag[_type][i].StartTime) <= tTime)
            {
                rValue += _userInfo.LimitedBag[_type][i].Num;
            }
        }
        return rValue;
    }

    /// <summary>
    /// Sums batches with the given GroupId regardless of time; the key must exist in LimitedBag.
    /// </summary>
    public static int GetLimitItemNum(UserInfo _userInfo, int _type, int _groupId)
    {
        int rValue = 0;
        for (int i = 0, count = _userInfo.LimitedBag[_type].Count; i < count; i++)
        {
            if (_userInfo.LimitedBag[_type][i].GroupId == _groupId)
            {
                rValue += _userInfo.LimitedBag[_type][i].Num;
            }
        }
        return rValue;
    }

    /// <summary>
    /// Adds _num to the batch with exactly the same start and end strings, or appends a new batch
    /// whose GroupId is the list's current count. A new key starts a list with GroupId 0. Empty
    /// strings are valid and match other empty strings.
    /// </summary>
    public static void AddLimitItem(UserInfo _userInfo, int _type, int _num, string _startTime = "", string _endTime = "")
    {
        int tIndex = 0;
        if (_userInfo.LimitedBag.ContainsKey(_type))
        {
            for (int i = 0, count = _userInfo.LimitedBag[_type].Count; i < count; i++)
            {
                if (string.Equals(_userInfo.LimitedBag[_type][i].StartTime, _startTime) &&
                    string.Equals(_userInfo.LimitedBag[_type][i].EndTime, _endTime))
                {
                    _userInfo.LimitedBag[_type][i].Num += _num;
                    break;
                }
                tIndex++;
            }
            // tIndex reaches Count only when the loop finished without a match, which is exactly
            // when a new batch is appended.
            if (tIndex == _userInfo.LimitedBag[_type].Count)
            {
                _userInfo.LimitedBag[_type].Add(new LimitedGoods(_userInfo.LimitedBag[_type].Count, _startTime, _endTime, _num));
            }
        }
        else
        {
            List<LimitedGoods> tLimitedGoodsList = new List<LimitedGoods>();
            LimitedGoods tLimitedGoods = new LimitedGoods(0, _startTime, _endTime, _num);
            tLimitedGoodsList.Add(tLimitedGoods);
            _userInfo.LimitedBag.Add(_type, tLimitedGoodsList);
        }
    }

    /// <summary>
    /// Subtracts from the first batch with a matching GroupId only, and changes nothing if none
    /// matches. The key must exist, and no floor is applied, so the count can drop below zero.
    /// </summary>
    public static void MinusLimitItem(UserInfo _userInfo, int _type, int _num, int _groupId)
    {
        for (int i = 0, count = _userInfo.LimitedBag[_type].Count; i < count; i++)
        {
            if (_userInfo.LimitedBag[_type][i].GroupId == _groupId)
            {
                _userInfo.LimitedBag[_type][i].Num -= _num;
                break;
            }
        }
    }

    /// <summary>
    /// Looks up the street's vertical walk range by the id returned from Util.GetOriginalID;
    /// unknown streets keep the default -2 to 1.
    /// </summary>
    public static Vector2 GetMapRangeY(int streetId)
    {
        Vector2 rangY = new Vector2(-2, 1);
        for (int i = 0; i < DataManager.StreetDatas.Count; i++)
        {
            if (DataManager.StreetDatas[i].StreetId == Util.GetOriginalID(streetId))
            {
                rangY.x = DataManager.StreetDatas[i].MinY;
                rangY.y = DataManager.StreetDatas[i].MaxY;
                break;
            }
        }
        return rangY;
    }

    /// <summary>
    /// Multiplies the base capacity of one stat set by the sum of three per-card factors. Each
    /// factor comes from ThreeVsThreeCapacityParamArr at index star + CardStarShowAdd − 1. Example:
    /// factors 1.2, 1.0 and 0.8 with base 1935 give 3.0 × 1935 = 5805. Returns 0 when card1 is
    /// missing or has id or star 0; card2 and card3 are read without those checks.
    /// </summary>
    public static int CalculateTeamFightingCapacity(int attack, int defence, long health, CardInfo card1,CardInfo card2,CardInfo card3)
    {
        if (card1 == null || card1.CardId == 0 || card1.CardStar == 0)
        {
            return 0; 
        }
        CardData cardData1 = Ex.GetObject(DataManager.CardData, card1.CardId);
        CardData cardData2 = Ex.GetObject(DataManager.CardData, card2.CardId);
        CardData cardData3 = Ex.GetObject(DataManager.CardData, card3.CardId);
        float[] floatArr1 = cardData1.ThreeVsThreeCapacityParamArr;
        float[] floatArr2 = cardData2.ThreeVsThreeCapacityParamArr;
        float[] floatArr3 = cardData3.ThreeVsThreeCapacityParamArr;
        // health is a long, so the float overload of CalculateFightingCapacity is chosen, and each
        // stat is truncated to int inside it.
        float teamFightingCapacity = (floatArr1[card1.CardStar + cardData1.CardStarShowAdd - 1] +
                                     floatArr2[card2.CardStar + cardData2.CardStarShowAdd - 1] +
                                     floatArr3[card3.CardStar + cardData3.CardStarShowAdd - 1])
                                     * (int)CalculateFightingCapacity(attack, defence, health);
        return (int)teamFightingCapacity;
    }

    public static void OpenItemPathHud(int itemId, int needNum ,HudType sourceHud)
    {
        // Opens the get-path HUD and passes the needed amount and the HUD to return to; the open
        // call must yield a HudGoodsGetPath.
        HudGoodsGetPath _hudPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, true) as HudGoodsGetPath;

        _hudPath.SetData(itemId , needNum , sourceHud);
    }

    /// <summary>
    /// Parses '|'-separated entries of three ';'-separated floats, and each complete entry rolls
    /// once. A drop is created when a uniform value in 0..1 is at or below the first field.
    /// Example: "0.25;101;2" drops about a quarter of the time, passing 101 and 2 as ints with the
    /// character's middle position.
    /// </summary>
    public static void CharacterFightDrop(CharacterBase character, string str)
    {
        string[] dropItems = Util.GetStringArrayFromString(str, '|');
        if (dropItems == null || dropItems.Length == 0)
        {
            return;
        }
        for (int i = 0; i < dropItems.Length; i++)
        {
            float[] items = Util.GetFloatArrayFromString(dropItems[i], ';');
            Vector3 itemDatas = Vector3.zero;
            if (items == null || items.Length < (int)Vector3Index.Vector3Length)
            {
                continue;
            }
            else
            {
                itemDatas = new Vector3(items[0], items[1], items[2]);
                if (UnityEngine.Random.Range(0f, 1f) <= itemDatas.x)
                {
                    DropItemManager.Instance.CreateDropItem(character.GetMiddlePosition(), (int)itemDatas.y, (int)itemDatas.z);
                }
            }
        }
    }

    /// <summary>
    /// Walks UserLevelData in stored order, keeping the Id of the last row whose Exp is met and
    /// stopping at the first row above exp; rows must be sorted by rising Exp. Example: thresholds
    /// 0, 100 and 300 for ids 1, 2 and 3 with exp 150 give level 2. Exp below every threshold gives
    /// 1.
    /// </summary>
    public static int CalculateLv(int exp)
    {
        int lv = 1;

        foreach (UserLevelData data in DataManager.UserLevelData)
        {
            if (exp >= data.Exp)
            {
                lv = data.Id;
            }
            else
            {
                return lv;
            }
        }
        return lv;
    }

    /// <summary>
    /// Formats in 24-hour time and also writes the result to the error log.
    /// </summary>
    public static string GetTimeStamp(DateTime st)
    {
        string res = st.ToString("yyyy-MM-dd HH:mm:ss");
        PGDebug.LogError(res);
        return res;
    }

    /// <summary>
    /// Opens the HUD for a navigation target after lock checks. Cave rush and royal duel have their
    /// own checks, and any HUD in SystemToHudsDict is blocked with a tip while its system is
    /// locked. Some HUDs open asynchronously and set _rHud in a callback; unless that callback runs
    /// before OpenHudAsync returns, the method returns null for them.
    /// </summary>
    public static HudBase GotoHud(HudType _hudType, string _param ,LoadImageController m_ImgCtrl = null )
    {
        HudBase _rHud = null;
        if (_hudType == HudType.HudCaveRushSelect && !SystemUtil.IsUnlockSystem(SystemType.CaveRush))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.CaveRush));
            return _rHud;
        }
        if (_hudType == HudType.HudRoyalDuel && !SystemUtil.IsUnlockSystem(SystemType.RoyalDuel))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.RoyalDuel));
            return _rHud;
        }
        // Only the first mapping to this HUD is checked, then the loop stops.
        foreach (KeyValuePair<SystemType, HudType> pair in SystemToHudsDict)
        {
            if (pair.Value == _hudType)
            {
                if (!SystemUtil.IsUnlockSystem(pair.Key))
                {
                    HudTips.Instance.PlayTip(SystemUtil.GetLockTip(pair.Key));
                    return _rHud;
                }
                break;
            }
        }

        if (_hudType == HudType.HudWeaponForg)
        {
            HudManager.Instance.OpenHudAsync(HudType.HudWeaponForg, false,
                (HudBase _hud) =>
                {
                    HudWeaponForg _weaponHud = _hud as HudWeaponForg;
                    if (_weaponHud != null)
                    {
                        _weaponHud.SetData();
                        _rHud = _weaponHud;
                    }
                });
        }
        else if (_hudType == HudType.HudFesDrop && m_ImgCtrl != null)
        {
            // The festival drop HUD needs an image controller and an active, unfiltered activity.
            // Its background archive is loaded from the HuoDong resource path while a waiting
            // panel shows; the completion callback closes the panel and opens the HUD with the
            // activity title.
            LevelFesDropActivity huodongData = ProxyUser.Instance.RecServerControl.FesDropActivity;
            if (huodongData == null || huodongData.FilterActivity())
            {
                return null;
            }
            string tHudName = string.Empty;
            if (ProxyUser.Instance.RecServerControl.FesDropActivity != null)
                tHudName = ProxyUser.Instance.RecServerControl.FesDropActivity.ActivityInfo.Title;
            string huodongBgName = ProxyUser.Instance.RecServerControl.FesDropActivity.ActivityInfo.BgImg;
            string register_path = GetResourcePath(ResourceSystemType.HuoDong) + huodongBgName + ".zip";

            if (m_ImgCtrl != null)
            {
                HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false);
                m_ImgCtrl.LoadImage(register_path, "HuoDong/Pic",  huodongBgName, TextureFormat.ETC_RGB4, false, () =>
                {
                    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
                    _rHud = HudManager.Instance.OpenHud(HudType.HudFesDrop, false, null, true, tHudName) as HudFesDrop;
                });
            }
        }
        else
        {
            if (_hudType == HudType.HudNewLottery)
            {
                // No lottery HUD is opened here: a broadcast is sent instead, with "3" selecting
                // the weapon lottery message. The method returns whatever lottery HUD is already
                // registered. _param must be non-null for Equals.
                if (_param.Equals("3"))
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString());
                }
                else
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString());
                }
                return _rHud = HudManager.Instance.GetHud(HudType.HudNewLottery);
            }
            else if (_hudType == HudType.HudCaveRushSelect)
            {
                // A player with no current layer starts at the selection screen; otherwise the
                // cave rush HUD itself opens.
                if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer <= 0)
                {
                    HudManager.Instance.OpenHudAsync(HudType.HudCaveRushSelect , false, (HudBase hud) => { _rHud = hud; });
                }
                else
                {
                    HudManager.Instance.OpenHudAsync(HudType.HudCaveRush , false, (HudBase hud) => { _rHud = hud; });
                }
            }
            else
            {
                HudBase _baseHud = HudManager.Instance.OpenHud(_hudType, true);
                if (_baseHud != null)
                {
                    _rHud = _baseHud;
                    if (!string.IsNullOrEmpty(_param))
                    {
                        _baseHud.GoTo(_param);
                    }
                    if (_hudType == HudType.HudLevelMap)
                    {
                        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLICK_MAO_XIAN.ToString());
                        HudLevelMap _levelMap = _baseHud as HudLevelMap;
                        // int.Parse throws on an empty or non-numeric _param, so level map
                        // navigation needs a number, which GoTo above has also received.
                        _levelMap.GotoMode((LevelSystemType)int.Parse(_param));
                    }
                }
            }
        }
        return _rHud;
    }

    /// <summary>
    /// Linear search that returns the first matching value, or 0 when the enum has no row.
    /// </summary>
    public static float GetStaticData(StaticDataEnum type)
    {
        foreach (StaticData data in DataManager.StaticData)
        {
            if (type == data.StaticDataEnum)
            {
                return data.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reads the unlock rule from LoveData. Index X of UnlockLikingValueArr names a beauty and
    /// index Y a minimum liking level; an X of 0 means no liking requirement. The player's level
    /// must also reach UnlockUserLv. With webCheck, the same fields are read from
    /// WebServerMonitor's login data instead of ProxyUser's record.
    /// </summary>
    public static bool UnlockLover(int loveId, bool webCheck = false)
    {
        LoveData lData = Ex.GetObject(DataManager.LoveData, loveId);
        int[] unlockLv = lData.UnlockLikingValueArr;
        if (loveId == 0 || unlockLv == null || unlockLv.Length < (int)Vector2Index.Vector2Length)
        {
            return false;
        }

        int beautyIndex = unlockLv[(int)Vector2Index.IndexX];

        if (!webCheck)
        {

            // Liking is converted to a level through GetLikingLvData before the comparison;
            // BeautyInfo must hold beautyIndex.
            if ((beautyIndex != 0 && DataManager.GetLikingLvData(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[beautyIndex].Liking).Id >= unlockLv[(int)Vector2Index.IndexY])
                    || beautyIndex == 0)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Lv >= lData.UnlockUserLv)
                {
                    return true;
                }
            }
        }
        else
        {
            if ((beautyIndex != 0 && DataManager.GetLikingLvData(WebServerMonitor.Instance.LoginData.UserInfo.BeautyInfo[beautyIndex].Liking).Id >= unlockLv[(int)Vector2Index.IndexY])
                    || beautyIndex == 0)
            {
                if (WebServerMonitor.Instance.LoginData.UserInfo.Lv >= lData.UnlockUserLv)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //been cached so don't call many times for performance.
    static string _reallyDeviceId = string.Empty;

    /// <summary>
    /// Priority order: a saved test id when the config allows phone override, then a configured
    /// test id, then the real device id from GetReallyDeviceId.
    /// </summary>
    public static string DeviceId()
    {
        string deviceId = string.Empty;
        if (ConfigManager.Instance.PhoneChangeDeviceIdInterface)
        {
            string instanceId = PGPlayerPrefs.GetString(PlayerPrefsEnum.PhoneTestDeviceId.ToString(), string.Empty);

            if (!string.IsNullOrEmpty(instanceId))
            {
                deviceId = instanceId;
                return deviceId;
            }
        }

        if (!string.IsNullOrEmpty(ConfigManager.Instance.TestDeviceId))
        {
            deviceId = ConfigManager.Instance.TestDeviceId;
        }
        else
        {
            deviceId = GetReallyDeviceId();
        }

        return deviceId;
    }

    public static string GetReallyDeviceId()
    {
        // Fetched once from the analytics library and kept in _reallyDeviceId. An empty result is
        // not kept, so it is requested again on the next call.
        if (string.IsNullOrEmpty(_reallyDeviceId))
        {
            _reallyDeviceId = TalkingDataGA.GetDeviceId();
        }
        return _reallyDeviceId;
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string GetOS()
    {
        return SystemInfo.operatingSystem;
    }



    /// <summary>
    /// Reads up to three '|'-separated floats into closeX, farX and halfY, in that order. Missing
    /// trailing fields leave the caller's values unchanged, and an empty string changes nothing.
    /// float.Parse throws on non-numeric text.
    /// </summary>
    public static void SkillRangeParse(string datas, ref float closeX, ref float farX, ref float halfY)
    {
        if (string.IsNullOrEmpty(datas))
        {
            return;
        }

        string[] splits = datas.Split('|');

        int index = 0;
        if (splits != null && splits.Length > index)
        {
            closeX = float.Parse(splits[index++]);
        }
        if (splits != null && splits.Length > index)
        {
            farX = float.Parse(splits[index++]);
        }
        if (splits != null && splits.Length > index)
        {
            halfY = float.Parse(splits[index++]);
        }
    }

    /// <summary>
    /// Builds a skill hit rectangle from "offset|width|halfHeight", given in hundredths of a unit,
    /// beside the character: in front when not flipped, mirrored when flipped. Example: "50|200|30"
    /// at (1, 0) gives x 1.5, width 2, y -0.3 and height 0.6. Flipped, x becomes 1 − 0.5 − 2 =
    /// −1.5, spanning −1.5 to 0.5. Empty input returns a zero rectangle.
    /// </summary>
    public static Rect SkillRangeParse(string datas, Vector2 chaPos, bool isFlipped)
    {
        if (string.IsNullOrEmpty(datas))
        {
            return new Rect();
        }

        string[] splits = datas.Split('|');

        float x = 0;
        float width = 0;
        float halfY = 0;

        int index = 0;
        if (splits != null && splits.Length > index)
        {
            x = float.Parse(splits[index++]) * 0.01f;
        }
        if (splits != null && splits.Length > index)
        {
            width = float.Parse(splits[index++]) * 0.01f;
        }
        if (splits != null && splits.Length > index)
        {
            halfY = float.Parse(splits[index++]) * 0.01f;
        }

        Rect tempRang = new Rect(0, 0, width, halfY * 2);
        tempRang.y = chaPos.y - halfY;
        if (!isFlipped)
        {
            tempRang.x = chaPos.x + x;
        }
        else
        {
            tempRang.x = chaPos.x - x - width;
        }
        return tempRang;
    }

    /// <summary>
    /// Builds a pool of item rows for the special type, then draws number times uniformly with
    /// replacement, counting repeats. Example: number 3 drawing ids 7, 9 and 7 gives {7: 2, 9: 1}.
    /// The pool must be non-empty whenever number is positive; unlisted types leave it empty.
    /// </summary>
    public static Dictionary<int, int> RandomItem(ItemIdSpecialType type, int number)
    {
        List<NewItemData> newItemData = new List<NewItemData>();

        if (type == ItemIdSpecialType.RandomB2CCard)
        {
            // Card ids are used directly as item ids; cards without an item row are skipped.
            foreach (CardData data in DataManager.CardData)
            {
                if (data.Level == (int)CARD_LEVEL.B || data.Level == (int)CARD_LEVEL.C)
                {
                    NewItemData newData = Ex.GetObject(DataManager.NewItemData, data.Id);
                    if (newData != null)
                    {
                        newItemData.Add(newData);
                    }
                }
            }
        }
        else if (type == ItemIdSpecialType.Random2S2A2B2CCard)
        {
            foreach (NewItemData data in DataManager.NewItemData)
            {
                if (data.ItemType == (int)NewItemType.Card && data.Id > 0)
                {
                    newItemData.Add(data);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomEquipMaterial)
        {
            foreach (NewItemData data in DataManager.NewItemData)
            {
                if (data.ItemType == (int)NewItemType.EquipMaterial && data.Id > 0)
                {
                    newItemData.Add(data);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomWuGongMaterial)
        {
            foreach (NewItemData data in DataManager.NewItemData)
            {
                if (data.ItemType == (int)NewItemType.WuGongMaterial && data.Id > 0)
                {
                    newItemData.Add(data);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomCardStepMaterial)
        {
            foreach (NewItemData data in DataManager.NewItemData)
            {
                if (data.ItemType == (int)NewItemType.CardStepMaterial && data.Id > 0)
                {
                    newItemData.Add(data);
                }
            }
        }
        else if (type == ItemIdSpecialType.RandomExchangeMaterial)
        {
            foreach (NewItemData data in DataManager.NewItemData)
            {
                if (data.ItemType == (int)NewItemType.Material_Xchg && data.Id > 0)
                {
                    newItemData.Add(data);
                }
            }
        }

        Dictionary<int, int> retData = new Dictionary<int, int>();

        for (int i = 0; i < number; i++)
        {
            // The int overload of Random.Range excludes Count, so index stays inside the pool.
            int index = UnityEngine.Random.Range(0, newItemData.Count);

            if (!retData.ContainsKey(newItemData[index].Id))
            {
                retData.Add(newItemData[index].Id, 0);
            }

            retData[newItemData[index].Id]++;
        }

        return retData;
    }

    /// <summary>
    /// For each VIP refresh type, sets the extra reset count from VipRefreshData at the player's
    /// VIP level, clamped to the table size. With deltaReset, the counter is instead raised by the
    /// increase from the level recorded before the exp gain, and never lowered. Example: old level
    /// allows 2, new allows 5, so an existing counter of 1 becomes 4. A missing ResetCount is
    /// created first.
    /// </summary>
    public static void ResetAllVipRefreshData(RecLogin recLogin, bool deltaReset = false)
    {
        if (recLogin.UserInfo.ResetCount == null) recLogin.UserInfo.ResetCount = new Dictionary<int, EncryptInt>();

        foreach (VipRefreshType vipType in Enum.GetValues(typeof(VipRefreshType)))
        {
            // None (no refresh type) has no rows.
            if (vipType == VipRefreshType.None)
                continue;
            if (!recLogin.UserInfo.ResetCount.ContainsKey((int)vipType))
                recLogin.UserInfo.ResetCount.Add((int)vipType, 0);

            Dictionary<int, VipRefreshData> tmpDic = DataManager.GetVipRefreshData(vipType);

            // tmpDic is indexed by VIP level, so the clamp expects keys from 0 to Count − 1.
            if (!deltaReset)
                recLogin.UserInfo.ResetCount[(int)vipType] = tmpDic[Mathf.Clamp(recLogin.UserInfo.VipLv, 0, tmpDic.Count - 1)].AddCount;
            else
            {
                int oldValue = 0;
                VipRefreshData oldData = null;
                if (tmpDic.TryGetValue(ProxyVip.Instance.VipLvBeforeAddExp, out oldData))
                {
                    oldValue = oldData.AddCount;
                }
                recLogin.UserInfo.ResetCount[(int)vipType] += Mathf.Max(0, tmpDic[Mathf.Clamp(recLogin.UserInfo.VipLv, 0, tmpDic.Count - 1)].AddCount - oldValue);
            }
        }
    }

    /// <summary>
    /// Applies the sorting layer and order to every SpriteRenderer under obj, inactive ones
    /// included; a null obj is ignored.
    /// </summary>
    public static void ChangeSpriteRenderLayer(string layer, int order, GameObject obj)
    {
        if (obj == null)
            return;

        SpriteRenderer[] srs = obj.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer item in srs)
        {
            item.sortingLayerName = layer;
            item.sortingOrder = order;
        }
    }

    /// <summary>
    /// Turns the level's ';'-separated scene character ids into cards keyed by character id,
    /// skipping 0. Star comes from the owned card when it is above 0, otherwise 1. Weapon is the
    /// player's current fashion, and skin is the scene character's skin row or 0. Two scene
    /// characters with the same character id make Dictionary.Add throw.
    /// </summary>
    public static Dictionary<int, CardInfo> GetAppointCharacters(NewLevelData levelData)
    {
        Dictionary<int, CardInfo> result = new Dictionary<int, CardInfo>();

        int[] sceneCharacterIds = Util.GetIntArrayFromString(levelData.AppointCharacterIds, ';');

        if (sceneCharacterIds != null && sceneCharacterIds.Length > 0)
        {
            for (int i = 0; i < sceneCharacterIds.Length; i++)
            {
                if (sceneCharacterIds[i] != 0)
                {
                    CardInfo appointCard = new CardInfo();

                    // The scene character row must exist.
                    SceneCharacterData sceneData = Ex.GetObject(DataManager.SceneCharacterData, sceneCharacterIds[i]);

                    SkinData skinData = DataManager.GetSkinDataFromSceneCharacter(sceneData.Id);

                    appointCard.CardId = sceneData.CharacterId;

                    appointCard.CardStar = 1;

                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(appointCard.CardId) && ProxyUser.Instance.RecLogin.UserInfo.Cards[appointCard.CardId] > 0)
                    {
                        appointCard.CardStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[appointCard.CardId];
                    }

                    appointCard.WeaponId = ProxyUser.Instance.GetCurrectFashionId(appointCard.CardId, ItemType.Weapon);
                    
                    appointCard.SkinId = skinData != null ? skinData.Id : 0;

                    result.Add(appointCard.CardId, appointCard);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Closes the waiting panel and ends any running guide; only error code 0 shows the network
    /// tip.
    /// </summary>
    public static void RequestFailedCallback(int errorResult)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true);

        if (errorResult == 0)
        {
            HudTips.Instance.PlayTip("网络连接错误,请重试");
        }
        GuideManager.Instance.End();
    }

    /// <summary>
    /// Builds a resource URL prefix: the CDN or plain resource base by config, then a type folder.
    /// Card, HuoDong and Data use language-specific paths, and Data also adds a config version
    /// folder. STREET adds nothing, and other types append their enum name. Example: Data with
    /// config version v gives base + "Data/v/".
    /// </summary>
    public static string GetResourcePath(ResourceSystemType type)
    {
        string _path = string.Empty;

        bool isKuaiSu = ConfigManager.Instance.CDNFast;

        if (isKuaiSu)
        {
            _path += Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.CDN_PATH);
        }
        else
        {
            _path += Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.RESOURCE_PATH);
        }

		if (type != ResourceSystemType.STREET) {
            if (type == ResourceSystemType.Card)
            {
                if (ConfigManager.Instance.IsTraditional)
                {
                    _path += "Lang/Traditional/Card/" ;
                }else
                {
                    _path += "Card/";
                }
            }
            else if (type == ResourceSystemType.HuoDong)
            {
                if (ConfigManager.Instance.IsTraditional)
                {
                    _path += "Lang/Traditional/HuoDong/Pic/";
                }
                else
                {
                    _path += "HuoDong/Pic/";
                }
            }
            else if (type == ResourceSystemType.Data)
            {
                if (ConfigManager.Instance.IsTraditional)
                {
                    _path += string.Format("Lang/Traditional/{0}/{1}/" , ResourceSystemType.Data.ToString() , ConfigManager.Instance.ConfigVersion);
                }
                else
                {
                    _path += string.Format("{0}/{1}/" , ResourceSystemType.Data.ToString() , ConfigManager.Instance.ConfigVersion);
                }
            }
            else
                _path += type.ToString() + "/";
        }

        return _path;
    }

    /// <summary>
    /// Reuses duanWeiItem while its GameObject name equals the rank data id. Otherwise it destroys
    /// the old one and instantiates the prefab named after the paragraph type, at the origin with
    /// unit scale, named after the id so the next call can reuse it. Init and UpdateUI run in both
    /// cases.
    /// </summary>
    public static void CreateDuanWeiIcon(ParagraphData duanWeiData, Transform parent, ref DuanWeiItem duanWeiItem ,bool showDuanWeiLbl = false)
    {
        if (duanWeiItem == null || duanWeiItem.name != duanWeiData.Id.ToString())
        {
            if (duanWeiItem != null)
            {
                GameObject.Destroy(duanWeiItem.gameObject);
            }

            GameObject temp = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/" + (PARAGRAPH_TYPE)duanWeiData.ParagraphType + "DuanWeiItem") as GameObject;

            duanWeiItem = GameObject.Instantiate<GameObject>(temp).GetComponent<DuanWeiItem>();

            duanWeiItem.transform.parent = parent;
            duanWeiItem.transform.localPosition = Vector3.zero;
            duanWeiItem.transform.localScale = Vector3.one;

            duanWeiItem.name = duanWeiData.Id.ToString();
        }
        duanWeiItem.Init(showDuanWeiLbl);
        duanWeiItem.UpdateUI(duanWeiData);
    }

    /// <summary>
    /// Picks a random gift bag of the type, preferring the first list from DataManager. If that
    /// list is empty and mustGet is true, it picks from the second list instead; otherwise it
    /// returns null.
    /// </summary>
    public static GiftBagData RandomGiftBagByRule(GiftBagType giftBagType , bool mustGet = true)
    {
        GiftBagData tGiftBagData = null;

        IList<GiftBagData> currectList = DataManager.GetGiftBagData(giftBagType, true, true);

        IList<GiftBagData> mayBeList = DataManager.GetGiftBagData(giftBagType, true, false);

        // Both lists are filtered by the server switches before any pick.
        ServerControlSomeGiftBags(ref currectList);

        ServerControlSomeGiftBags(ref mayBeList);

        if (currectList.Count != 0)
        {
            tGiftBagData = currectList[UnityEngine.Random.Range(0, currectList.Count)];
        }
        else
        {
            if (mustGet)
            {
                tGiftBagData = mayBeList[UnityEngine.Random.Range(0, mayBeList.Count)];
            }
        }

        return tGiftBagData;
    }

    /// <summary>
    /// Returns a single character for 0 through 10 and an empty string for any other number.
    /// </summary>
    public static string GetChineseNum(int num)
    {
        string result = string.Empty;
        switch (num)
        {
            case 0:
                result = "零";
                break;
            case 1:
                result = "一";
                break;
            case 2:
                result = "二";
                break;
            case 3:
                result = "三";
                break;
            case 4:
                result = "四";
                break;
            case 5:
                result = "五";
                break;
            case 6:
                result = "六";
                break;
            case 7:
                result = "七";
                break;
            case 8:
                result = "八";
                break;
            case 9:
                result = "九";
                break;
            case 10:
                result = "十";
                break;
                
        }
        return result;
    }

    /// <summary>
    /// Sums ItemNum per ItemId, ignoring FirstPass and every other flag.
    /// </summary>
    public static Dictionary<int, int> LevelRewardItemDatasToDict(List<LevelRewardItemData> items)
    {
        Dictionary<int, int> temp = new Dictionary<int, int>();
        for (int i = 0; i < items.Count;i++ )
        {
            if (!temp.ContainsKey(items[i].ItemId) )
            {
                temp.Add(items[i].ItemId, 0);
            }
            temp[items[i].ItemId] += items[i].ItemNum;
        }
        return temp;
    }


    /// <summary>
    /// Aspect ratio relative to 16:9. Example: 1920×1080 gives 1.0, and 2340×1080 gives about 2.167
    /// / 1.778 ≈ 1.22.
    /// </summary>
    public static float GetScreenAdjustValue()
    {
        return ((float)Screen.width / Screen.height) / (16f / 9f);
    }

    /// <summary>
    /// Borrows a pooled effect from the Fx resource folder and attaches it to the character; a null
    /// character or a missing FxBase returns null. With localPos the position is relative to the
    /// character, otherwise it is a world position. Scale is reset to one, and Init receives the
    /// same resource name used to borrow it.
    /// </summary>
    public static FxBase CreateCharacterFx(string buffName, CharacterBase character, Vector3 pos, Vector3 euler, bool localPos = true)
    {
        if (character == null)
        {
            return null;
        }

        FxBase fxBase = null;

        string fxResourceName = ResourceType.Fx + "/" + buffName;

        GameObject fxGameObject = Singleton<PoolManager>.Instance.BorrowResource(fxResourceName);

        if (fxGameObject != null)
        {
            fxBase = fxGameObject.GetComponent<FxBase>();
        }
        
        if (fxBase != null)
        {
            // Clearing the parent first detaches the effect from any previous owner before
            // reparenting.
            fxBase.transform.parent = null;
            fxBase.transform.parent = character.transform;
            fxBase.transform.localScale = Vector3.one;
            if (localPos)
            {
                fxBase.transform.localPosition = pos;
            }
            else
            {
                fxBase.transform.position = pos;
            }
            fxBase.transform.localEulerAngles = euler;
            fxBase.Init(fxResourceName);
            fxBase.gameObject.SetActive(true);
        }

        return fxBase;
    }

    public static Vector3 GetJiFenShaiAdversaryLANSALIX(Adversary data)
    {
        int _attack = 0;
        int _defence = 0;
        int _health = 0;
        // The config override replaces the opponent's stats only when both its attack and health
        // are positive; its defence may be 0.
        if (ConfigManager.Instance.Test3vs3TheirTeamLANSALIX.x > 0
            && ConfigManager.Instance.Test3vs3TheirTeamLANSALIX.z > 0)
        {
            _attack = (int)ConfigManager.Instance.Test3vs3TheirTeamLANSALIX.x;
            _defence = (int)ConfigManager.Instance.Test3vs3TheirTeamLANSALIX.y;
            _health = (int)ConfigManager.Instance.Test3vs3TheirTeamLANSALIX.z;
        }
        else
        {
            _attack = data.attack;
            _defence = data.defence;
            _health = data.health;
        }
        Vector3 returnValue = Vector3.zero;
        returnValue.x = _attack;
        returnValue.y = _defence;
        returnValue.z = _health;
        return returnValue;
    }

    public static List<CardInfo> GetJiFenShaiAdversaryCardIds(Adversary data)
    {
        List<CardInfo> returnValue = new List<CardInfo>();
        CardInfo _card1 = new CardInfo();
        CardInfo _card2 = new CardInfo();
        CardInfo _card3 = new CardInfo();
        // The config team replaces the opponent's cards only with exactly three entries and a
        // first entry that is not the null character. The override cards carry ids only, with
        // every other field at its default.
        if (ConfigManager.Instance.Test3vs3TheirTeams.Length == 3
            && ConfigManager.Instance.Test3vs3TheirTeams[0] != (int)CHARACTER.NUllCHA)
        {
            _card1.CardId = ConfigManager.Instance.Test3vs3TheirTeams[0];
            _card2.CardId = ConfigManager.Instance.Test3vs3TheirTeams[1];
            _card3.CardId = ConfigManager.Instance.Test3vs3TheirTeams[2];
        }
        else
        {
            _card1 = data.card1;
            _card2 = data.card2;
            _card3 = data.card3;
        }
        returnValue.Add(_card1);
        returnValue.Add(_card2);
        returnValue.Add(_card3);
        return returnValue;
    }

    /// <summary>
    /// x is the player's team capacity from the integral data cards; y is the opponent's, or 0 when
    /// adversary is null. Both records must be loaded.
    /// </summary>
    public static Vector2 GetCPPoints(Adversary adversary)
    {
        UserInfo _userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        UserIntegralData integralData = ProxyUser.Instance.RecGetUserIntegralData.info;
        int _cp1 = Common.CalculateTeamFightingCapacity(_userInfo.Attack, _userInfo.Defence, _userInfo.Health, integralData.Card1, integralData.Card2, integralData.Card3);

        int _cp2 = 0;
        if (adversary != null)
        {
            List<CardInfo> _jisfCards = Common.GetJiFenShaiAdversaryCardIds(adversary);
            _cp2 = Common.CalculateTeamFightingCapacity(adversary.attack, adversary.defence, adversary.health, _jisfCards[0], _jisfCards[1], _jisfCards[2]);
        }
        return new Vector2(_cp1, _cp2);
    }

    /// <summary>
    /// Stores the current server time under the enum name plus suffix; the reader below passes it
    /// to IsAnotherDay.
    /// </summary>
    public static void SaveLastFinishTimeByFuck(PlayerPrefsEnum playerPrefsEnum, string prefsExtern = "")
    {
        PlayerPrefsUtil.SetString(playerPrefsEnum.ToString() + prefsExtern, ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// Falls back to LongLongTime when nothing is stored, so a key never written reports a new day
    /// unless the current day string equals that value.
    /// </summary>
    public static bool IsFirstFuckToday(PlayerPrefsEnum playerPrefsEnum, string prefsExtern = "")
    {
        string lastTime = PlayerPrefsUtil.GetString(playerPrefsEnum.ToString() + prefsExtern, Common.LongLongTime);

        return Common.IsAnotherDay(lastTime);
    }

    /// <summary>
    /// With no bag given, a normal gift bag is drawn without the fallback list, so nothing opens
    /// when none fits.
    /// </summary>
    public static void PopNormalGift(GiftBagData giftBagData = null , Callback _callBack = null)
    {
        if (giftBagData == null)
        {
            giftBagData = Common.RandomGiftBagByRule(GiftBagType.NormalGiftBag,false);
        }

        if (giftBagData != null)
        {
            HudBuyGiftBag _buyGiftHud = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag, true) as HudBuyGiftBag;
            _buyGiftHud.SetData(giftBagData.Id, false, true);
            _buyGiftHud.Invoke_CloseCallback = _callBack;
        }
    }

    /// <summary>
    /// Unloads unused assets, then forces a managed garbage collection.
    /// </summary>
    public static void GCCollect()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// VipData is indexed by VIP level, which must be within its range.
    /// </summary>
    public static int GetTiLiMaxValue()
    {
        int currectVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;

        return DataManager.VipData[currectVipLv].TiLiMaxValue;
    }

    public static int GetTiLiRecoverTime()
    {
        int currectVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;

        return DataManager.VipData[currectVipLv].TiLiRecoverTime;
    }

    /// <summary>
    /// Packs a dotted version into one int: "1.2.3" gives 10203. Fewer than three parts give 0, and
    /// extra parts are ignored. A part of 100 or more spills into the next position.
    /// </summary>
    public static int GetVersionValue(string version)
    {
        int[] vs = Util.GetIntArrayFromString(version, '.');
        if (vs == null || vs.Length < 3)
        {
            return 0;
        }
        return vs[0] * 10000 + vs[1] * 100 + vs[2];
    }

    /// <summary>
    /// True only when the system row exists and its flag is positive.
    /// </summary>
    public static bool CanOpenHudWhenLock(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);

        if (systemData != null && systemData.CanOpenHudWhenLock > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the ultra skill UI asset by the default skin's short model name, then borrows it from
    /// the pool or instantiates it; a missing asset returns null. The object is renamed to the
    /// short model name and initialised with the layer offset and animation speed.
    /// </summary>
    public static UltralSkillUI CreateUlTralSkillUI(CharacterData data, int addLayer, bool pool, float animSpeed = 1f)
    {
        UltralSkillUI ultralSkillUI = null;

        SkinData skinData = DataManager.SkinData.GetObject(data.DefaultSkin, true);

        string resPath = AssetBundleManager.Convert2AssetBundlePath("Ultral_" + skinData.ShortModelName, ResourceType.UltraUI);

        if (pool)
        {
            GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(resPath, 0);
            if (obj == null)
            {
                return null;
            }
            ultralSkillUI = obj.GetComponent<UltralSkillUI>();
        }
        else
        {
            GameObject temp = GameRunningData.Instance.Load(resPath) as GameObject;
            if (temp == null)
            {
                return null;
            }
            ultralSkillUI = GameObject.Instantiate<GameObject>(temp).GetComponent<UltralSkillUI>();
        }

        if (ultralSkillUI != null)
        {
            ultralSkillUI.name = skinData.ShortModelName;
            ultralSkillUI.Init(addLayer, animSpeed);
        }

        return ultralSkillUI;
    }

    /// <summary>
    /// True while a month card has days left and daily task 15 is unfinished. False when the login
    /// record or its finished-task list is missing.
    /// </summary>
    public static bool CanGetMonthCardDailyTaskAward()
    {
        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo.HasFinishDailyTasks == null)
        {
            return false;
        }

        DailyTaskData dailyTaskData = Ex.GetObject(DataManager.DailyTaskData, 15);

        if (ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime > 0 && !ProxyUser.Instance.IsFinishDailyTask(dailyTaskData))
        {
            return true;
        }
        return false;
    }

    public static string OnlineSDKChannel = "egameOnline";


   /// <summary>
   /// Built on first access and then kept. OnlineSDKChannel is copied in at that moment, so later
   /// changes to it are not seen.
   /// </summary>
   public static List<string> JpqqLikeChannels
    {
        get {
            if (null == jpqqLikeChannels)
            {
                jpqqLikeChannels = new List<string>() { "jpqq", "jpqq_gw" };
                jpqqLikeChannels.Add(OnlineSDKChannel);
            }
            return jpqqLikeChannels;
        }
    }
    static List<string> jpqqLikeChannels = null;

    /// <summary>
    /// Compares the app channel reported by CallJavaManager against the list.
    /// </summary>
    public static bool IsJPQQLikeChannel()
    {
        return JpqqLikeChannels.Contains(CallJavaManager.Instance.GetTDAppChannel());
    }

    /// <summary>
    /// True only when server control and login both exist, the packet list is non-empty, the switch
    /// is on, and more packets exist than the locally saved count.
    /// </summary>
    public static bool IsOpenHongBao()
    {
        if (ProxyUser.Instance.RecServerControl == null )
        {
            return false;
        }

        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl.RedPacket == null || ProxyUser.Instance.RecServerControl.RedPacket.Count <= 0)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl.SwitchControl.RedPacket == 0)
        {
            return false;
        }

        int _zcmCount = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZCMCount.ToString());

        if (ProxyUser.Instance.RecServerControl.RedPacket.Count <= _zcmCount)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The VIP level is clamped to the table, so levels above 4 reuse the last colour.
    /// </summary>
    public static Color SetVipEffectColor()
    {
        int currectVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        return vipEffColorArr[Mathf.Clamp(currectVipLv, 0, vipEffColorArr.Length - 1)];
    }
    static Color[] vipEffColorArr =  {
                                         Color.white,
                                         new Color(0.8588235f,0.8313726f,0.7215686f,1f),
                                         new Color(1f,0.7254902f,0f,1f),
                                         new Color(0f,0.627451f,1f,1f),
                                         new Color(0f,0.627451f,1f,1f)
                                     };

    public static List<int> BigCostGiftBagIds = new List<int>{ 66, 67, 68, 69, 10006 };

    /// <summary>
    /// Drops bags disabled by server switches: large-cost ids while LargeGoods is 0, and the
    /// three-unit gift while ThreeRMBGoods is 0. A missing server control disables both. Removals
    /// are collected first so the list is not changed during enumeration, and the list is changed
    /// in place.
    /// </summary>
    public static void ServerControlSomeGiftBags(ref IList<GiftBagData> datas)
    {
        List<GiftBagData> removeList = new List<GiftBagData>();

        foreach (GiftBagData giftBagData in datas)
        {
            if (Common.BigCostGiftBagIds.Contains(giftBagData.Id))
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
                {
                    removeList.Add(giftBagData);
                }
            }
            else if (giftBagData.Id == (int)NormalGift.ThreeRMBGift)
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.ThreeRMBGoods == 0))
                {
                    removeList.Add(giftBagData);
                }
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            datas.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// The same filtering, applied to a list of gift bag ids.
    /// </summary>
    public static void ServerControlSomeGiftBags(ref IList<int> datas)
    {
        List<int> removeList = new List<int>();

        foreach (int giftBagData in datas)
        {
            if (Common.BigCostGiftBagIds.Contains(giftBagData))
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
                {
                    removeList.Add(giftBagData);
                }
            }
            else if (giftBagData == (int)NormalGift.ThreeRMBGift)
            {
                if (ProxyUser.Instance.RecServerControl == null ||
                    (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.ThreeRMBGoods == 0))
                {
                    removeList.Add(giftBagData);
                }
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            datas.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// False only for a large-cost id while large goods are switched off or server control is
    /// missing.
    /// </summary>
    public static bool ServerControlBigCostCost(int giftBagId)
    {
        if (Common.BigCostGiftBagIds.Contains(giftBagId))
        {
            if (ProxyUser.Instance.RecServerControl == null ||
                (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.LargeGoods == 0))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Ranks 1 to 5 have fixed colours; any other index gets white.
    /// </summary>
    public static Color SetIntegralDuanWeiLevelColor(int DuanWeiIndex)
    {
        if (DuanWeiIndex == 1)
        {
            return new UnityEngine.Color(0.25882354f, 0.20784314f, 0.15294118f);
        }
        if (DuanWeiIndex == 2)
        {
            return new UnityEngine.Color(0.019607844f, 0.101960786f, 0.34117648f);
        }
        if (DuanWeiIndex == 3)
        {
            return new UnityEngine.Color(0.28235295f, 0.08627451f, 0f);
        }
        if (DuanWeiIndex == 4)
        {
            return new UnityEngine.Color(0.70980394f, 0.105882354f, 0f);
        }
        if (DuanWeiIndex == 5)
        {
            return new UnityEngine.Color(0.91764706f, 0.7882353f, 0.972549f);
        }
        return UnityEngine.Color.white;
    }

    /// <summary>
    /// Gathers the passive skills active at a card star into a map from skill type to parameter
    /// string. PassiveSkillArr entry j belongs to star j + 1 − CardStarShowAdd, and the top star
    /// also adds MaxStarPassiveSkill. Example: with CardStarShowAdd 0 and five entries, star 3
    /// takes entry 2, and star 5 takes entry 4 plus the max-star skill.
    /// </summary>
    public static Dictionary<PassiveSkillType, string> GetPassiveSkills(int characterId, int cardStar)
    {
        Dictionary<PassiveSkillType, string> psDic = new Dictionary<PassiveSkillType, string>();
        CardData data = Ex.GetObject(DataManager.CardData, characterId);

        if (data != null)
        {
            List<int> passiveSkills = new List<int>();

            //Clear the psDic, may be need
            psDic.Clear();

            if (data.PassiveSkillArr != null && data.PassiveSkillArr.Length > 0)
            {
                for (int j = 0; j < data.PassiveSkillArr.Length; j++)
                {
                    if (cardStar == j + 1 - data.CardStarShowAdd)
                    {
                        int pId = data.PassiveSkillArr[j];
                        if (pId != 0)
                        {
                            passiveSkills.Add(pId);
                        }
                    }
                }
            }

            if (cardStar == data.PassiveSkillArr.Length - data.CardStarShowAdd)
            {
                passiveSkills.Add(data.MaxStarPassiveSkill);
            }

            for (int j = 0; j < passiveSkills.Count; j++)
            {
                if (passiveSkills[j] != 0)
                {
                    PassiveSkillData psData = Ex.GetObject(DataManager.PassiveSkillData, passiveSkills[j]);
                    if (psData != null)
                    {
                        // Mix skills expand into their '|'-separated id list. For each skill type
                        // only the first parameter found is kept.
                        if (psData.PassiveSkillType == PassiveSkillType.Mix)
                        {
                            int[] arr = Util.GetIntArrayFromString(psData.PassiveSkillParam, '|');
                            for (int k = 0, readDataLen = arr.Length; k < readDataLen; ++k)
                            {
                                psData = Ex.GetObject(DataManager.PassiveSkillData, arr[k]);
                                if (!psDic.ContainsKey(psData.PassiveSkillType))
                                {
                                    psDic.Add(psData.PassiveSkillType, psData.PassiveSkillParam);
                                }
                            }
                        }
                        else
                        {
                            if (!psDic.ContainsKey(psData.PassiveSkillType))
                            {
                                psDic.Add(psData.PassiveSkillType, psData.PassiveSkillParam);
                            }
                        }

                    }
                }
            }
        }
        return psDic;
    }

    /// <summary>
    /// Normal tasks use the bare id. Charge tasks add the achieve type number and AdditionalKey.
    /// All other tasks join id, type number, AchieveValue2, optionally AchieveValue1, and
    /// AdditionalKey with underscores. The same task gives different keys with and without
    /// containParam1.
    /// </summary>
    public static string GetDailyTaskProgressKey(DailyTaskData dailyTaskData, bool containParam1 = true)
    {
        if (dailyTaskData == null)
        {
            return string.Empty;
        }
        string key = string.Empty;

        switch (dailyTaskData.TaskAchieveType)
        {
            case TaskAchieveType.Normal:
                key = dailyTaskData.Id.ToString();
                break;
            case TaskAchieveType.ChongZhi:
            case TaskAchieveType.ContinueCharge:
            case TaskAchieveType.ContinueChargeFinal:
                key = dailyTaskData.Id + "_" + (int)dailyTaskData.TaskAchieveType + "_" + dailyTaskData.AdditionalKey;
                break;
            default:
                if (containParam1)
                {
                    key = dailyTaskData.Id + "_" + (int)dailyTaskData.TaskAchieveType + "_" + dailyTaskData.AchieveValue2 + "_" + dailyTaskData.AchieveValue1 + "_" + dailyTaskData.AdditionalKey;
                }
                else
                {
                    key = dailyTaskData.Id + "_" + (int)dailyTaskData.TaskAchieveType + "_" + dailyTaskData.AchieveValue2 + "_" + dailyTaskData.AdditionalKey;
                }
                break;
        }

        return key;
    }
    /// <summary>
    /// Scratch string overwritten by every GetDailyTaskKey call.
    /// </summary>
    static string _tempStr = string.Empty;

    /// <summary>
    /// Always builds the long form, matching GetDailyTaskProgressKey's default branch with
    /// containParam1 true, whatever the task type.
    /// </summary>
    public static string GetDailyTaskKey(DailyTaskData dailyTaskData)
    {
        if (dailyTaskData == null)
        {
            return string.Empty;
        }

        _tempStr = dailyTaskData.Id + "_" + (int)dailyTaskData.TaskAchieveType + "_" + dailyTaskData.AchieveValue2 + "_" + dailyTaskData.AchieveValue1 + "_" + dailyTaskData.AdditionalKey;

        return _tempStr;
    }




    /// <summary>
    /// True only after server time is synced and within seven days of the time stored under the
    /// FBGame key; a missing key gives false.
    /// </summary>
    public static bool ShowXingShouTaskFlag()
    {
        if (ServerTime.Instance.syncTimeFlag)
        {
            string lastTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty);

            if (string.IsNullOrEmpty(lastTime))
            {
                return false;
            }

            DateTime lastDT = DateTime.Parse(lastTime);

            if ((ServerTime.Instance.GetTime(true) - lastDT).TotalDays > 7)
            {
                return false;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts accumulate-charge activities that have at least one award and a non-zero activity id.
    /// Returns 0 before time sync or without data.
    /// </summary>
    public static int GetChongZhiTaskNum()
    {
        if (ServerTime.Instance.syncTimeFlag)
        {
            if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.AccumulateChargeList == null)
            {
                return 0;
            }
            if (ProxyUser.Instance.RecServerControl.AccumulateChargeList.Count <= 0)
            {
                return 0;
            }
            int num = 0;

            foreach (AccumulateChargeActitivy data in ProxyUser.Instance.RecServerControl.AccumulateChargeList)
            {
                if (data.Awards.Count > 0 && data.ActivityInfo.Id != 0)
                {
                    num++;
                }
            }
            return num;
        }
        return 0;
    }

    /// <summary>
    /// Scans gift bags of three types in table order and returns the first whose reward string
    /// includes cardId, or 0 when none does. The inner break ends one bag; the check at the top of
    /// the outer loop then ends the scan.
    /// </summary>
    public static int GetPopGiftId(int cardId)
    {
        int retValue = 0;

        foreach (GiftBagData data in DataManager.GiftBagData)
        {
            if (retValue != 0)
            {
                break;
            }
            else
            {
                if (data.GiftBagType == GiftBagType.NormalGiftBag || data.GiftBagType == GiftBagType.BuySilverVIP || data.GiftBagType == GiftBagType.BuyGoldVIP)
                {
                    List<Vector2> huodongItems = GetRewardItemsByStr(data.Reward, '|', ';');

                    if (huodongItems == null || huodongItems.Count == 0)
                        continue;

                    for (int i = 0; i < huodongItems.Count; i++)
                    {
                        if (huodongItems[i].x == cardId)
                        {
                            retValue = data.Id;
                            break;
                        }
                    }
                }
            }
        }

        return retValue;
    }

    /// <summary>
    /// Filters server activities by tab mode and style. index −1 returns all matches; any other
    /// index returns a one-item list, or an empty list when out of range.
    /// </summary>
    public static List<HuoDong> GetHuoDongs(bool singleTab, int index ,int huoDongStyle = 1)
    {
        List<HuoDong> huoDongs = new List<HuoDong>();
        List<HuoDong> retVal = new List<HuoDong>();

        if (ProxyUser.Instance.RecServerControl != null)
        {
            for (int i = 0; i < ProxyUser.Instance.RecServerControl.HuoDong.Count; i++)
            {
                HuoDong tempHuoDong = ProxyUser.Instance.RecServerControl.HuoDong[i];

                if (tempHuoDong.isSingleTab == singleTab && tempHuoDong.HuoDongStyle == huoDongStyle)
                {
                    huoDongs.Add(ProxyUser.Instance.RecServerControl.HuoDong[i]);
                }
            }
        }
        if (index != -1)
        {
            if (huoDongs.Count - 1 >= index)
            {
                retVal.Add(huoDongs[index]);
            }
        }
        else
        {
            retVal = huoDongs;
        }

        return retVal;
    }

    /// <summary>
    /// Replaces a name only while the server switch CardName equals None and NoIpName has an entry
    /// for it; otherwise the name is returned unchanged.
    /// </summary>
    public static string GetNameByIp(string oldName)
    {
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            return oldName;
        }
        if (NoIpName.ContainsKey(oldName))
        {
            return NoIpName[oldName];
        }
        return oldName;
    }

    /// <summary>
    /// The card row must exist.
    /// </summary>
    public static string GetNameByIp(int xiaKeID)
    {
        CardData cardData = Ex.GetObject(DataManager.CardData, xiaKeID);

        string oldName = cardData.Name;

        return GetNameByIp(oldName);
    }

    /// <summary>
    /// Lookup table for GetNameByIp, keyed by the configured card name; a few entries map a name to
    /// itself.
    /// </summary>
    public static Dictionary<string, string> NoIpName = new Dictionary<string, string>
    {
        {"杨过","杨少侠"},
        {"神雕大侠","神雕侠"},
        {"小龙女","龙女"},
        {"陆无双","无双"},
        {"黄蓉","蓉儿"},
        {"郭芙","郭芙蓉"},
        {"郭襄","襄女"},
        {"梅超风","超风"},
        {"李莫愁","女魔头"},
        {"程英","程音"},
        {"华筝","公主"},
        {"尹志平","龙骑士"},
        {"赵志敬","赵道长"},
        {"公孙止","公孙谷主"},
        {"达尔巴","二师兄"},
        {"金轮法王","国师"},
        {"郭靖","靖儿"},
        {"霍都","小藩王"},
        {"洪七公","北丐"},
        {"欧阳锋","西毒"},
        {"黄药师","东邪"},
        {"柯镇恶","柯公公"},
        {"丘处机","丘处机"},
        {"裘千仞","裘铁掌"},
        {"一灯大师","南帝"},
        {"周伯通","老顽童"},
        {"程瑶迦","女道士"},
        {"史红石","女丐帮"},
        {"曲傻姑","女山贼"},
        {"独孤求败","独孤剑魔"},
        {"鲁有脚","鲁长老"},
        {"靖儿","靖儿"},
    };

    /// <summary>
    /// Loads a prefab and returns the sprite of its UI2DSprite component, or null when the prefab
    /// is missing; the component must be present.
    /// </summary>
    public static Sprite GetSpriteFromResources(string path, bool gameRunningData = false)
    {
        _tempObj = GameRunningData.Instance.Load(path) as GameObject;

        if (_tempObj != null)
        {
            _tempSprite = _tempObj.GetComponent<UI2DSprite>();
            return _tempSprite.sprite2D;
        }
        return null;
    }

    public static Sprite GetSprite(string path)
    {
        return GameRunningData.Instance.Load<Sprite>(path);
    }

    /// <summary>
    /// Compares the game day of lastTime with the current game day, where a day starts at 05:00.
    /// Date-only strings get " 05:00:00" appended, and times before 05:00 belong to the previous
    /// day. Example: 03:00 maps to the previous date's 05:00 mark, and 06:00 to its own date's
    /// mark. Empty input gives true.
    /// </summary>
    public static bool IsAnotherDay(string lastTime)
    {
        if (string.IsNullOrEmpty(lastTime))
        {
            return true;
        }

        if (!lastTime.Contains(" ") || lastTime.Length <= 11)
        {
            lastTime += " 05:00:00";
        }

        DateTime lastDT = DateTime.Parse(lastTime);

        if (lastDT.Hour < 5)
        {
            lastDT = lastDT.AddDays(-1);
        }

        lastTime = lastDT.ToString("yyyy-MM-dd") + " 05:00:00";

        string curTime = GetStandardCurDateTimeStr(true);

        // False when both day marks match, and also when the current mark equals LongLongTime.
        if (!curTime.Equals(lastTime) && !curTime.Equals(LongLongTime))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calendar-day comparison at midnight, without the 05:00 shift.
    /// </summary>
    public static bool IsReallyAnotherDay(string lastTime)
    {
        if (string.IsNullOrEmpty(lastTime))
        {
            return true;
        }

        DateTime lastDT = DateTime.Parse(lastTime);
        DateTime curDT = ServerTime.Instance.GetTime(true);

        string lastDay = lastDT.ToString("yyyy-MM-dd");
        string curDay = curDT.ToString("yyyy-MM-dd");

        return !lastDay.Equals(curDay);
    }

    /// <summary>
    /// Keeps only the date part of the parsed time.
    /// </summary>
    public static string GetReallyDayStr(string timeStr)
    {
        DateTime dateTime = DateTime.Parse(timeStr);
        return GetReallyDayStr(dateTime);
    }

    public static string GetReallyDayStr(DateTime date)
    {
        return date.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Round-trips through the date string to get midnight of that day.
    /// </summary>
    public static DateTime GetReallyDayDate(string timeStr)
    {
        string dayStr = GetReallyDayStr(timeStr);
        return DateTime.Parse(dayStr);
    }

    public static DateTime GetReallyDayDate(DateTime dateTime)
    {
        string dayStr = GetReallyDayStr(dateTime);
        return DateTime.Parse(dayStr);
    }

    /// <summary>
    /// Returns the current game day as "yyyy-MM-dd 05:00:00", cached per frame. ServerTime.IsTimely
    /// forces one fresh, uncached time read and then clears the flag.
    /// </summary>
    public static string GetStandardCurDateTimeStr(bool cachedTime = true)
    {
        if (ServerTime.IsTimely)
        {
            cachedTime = false;
            ServerTime.IsTimely = false;
        }

        // A cached value equal to LongLongTime is never reused, so that result is recomputed on
        // the next call.
        if (_frameCount2 == Time.frameCount && cachedTime && !_standardCurDateTimeStr.Equals(LongLongTime))
        {
            return _standardCurDateTimeStr;
        }

        _nowTime = ServerTime.Instance.GetTime(cachedTime);

        // Times before 05:00 count as the previous game day.
        if (_nowTime.Hour < 5)
        {
            _nowTime = _nowTime.AddDays(-1);
        }

        _standardCurDateTimeStr = _nowTime.ToString("yyyy-MM-dd") + " 05:00:00";
        _frameCount2 = Time.frameCount;

        return _standardCurDateTimeStr;
    }

    /// <summary>
    /// Day of month of the current game day, computed at most once per frame.
    /// </summary>
    public static int GetStandardCurDay()
    {
        if (_frameCount == Time.frameCount)
        {
            return _curDate;
        }

        _curDate = DateTime.Parse(GetStandardCurDateTimeStr(true)).Day;
        _frameCount = Time.frameCount;

        return _curDate;
    }

    /// <summary>
    /// Converts a parseable time string to its game-day mark, memoised per input string. Example: a
    /// time at 04:59 yields the previous date at 05:00:00.
    /// </summary>
    public static string GetStandardTimeStr(string timeStr)
    {
        string standardStr = string.Empty;

        if (string.IsNullOrEmpty(timeStr))
        {
            return string.Empty;
        }

        if (m_CachedStandTimeStrDic.TryGetValue(timeStr, out standardStr))
        {
            return standardStr;
        }

        DateTime dateTime = DateTime.Parse(timeStr);

        if (dateTime.Hour < 5)
        {
            dateTime = dateTime.AddDays(-1);
        }

        standardStr = dateTime.ToString("yyyy-MM-dd") + " 05:00:00";

        m_CachedStandTimeStrDic.Add(timeStr, standardStr);

        return standardStr;
    }

    /// <summary>
    /// Same shift as GetStandardTimeStr for a DateTime, remembering only the last input.
    /// </summary>
    public static DateTime GetStandardDateTime(DateTime dateTime)
    {
        if (DateTime.Equals(_standInput, dateTime))
        {
            return _standResult;
        }

        DateTime inputTime = dateTime;

        if (dateTime.Hour < 5)
        {
            dateTime = dateTime.AddDays(-1);
        }

        _standResult = DateTime.Parse(dateTime.ToString("yyyy-MM-dd") + " 05:00:00");
        _standInput = inputTime;

        return _standResult;
    }

    /// <summary>
    /// Both rows must exist; the format string puts the level number before the name.
    /// </summary>
    public static string GetHunShiFullName(int itemID)
    {
        HunShiData hunShiData = DataManager.GetHunShiDataByItemId(itemID);
        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, itemID);

        return string.Format("{0}级{1}", hunShiData.Level, newItemData.Name);
    }

    /// <summary>
    /// Falls back to the given name when no soul stone row matches.
    /// </summary>
    public static string GetHunShiFullName(int itemID, string nameWithoutLevel)
    {
        HunShiData hunShiData = DataManager.GetHunShiDataByItemId(itemID);

        if (hunShiData == null)
        {
            return nameWithoutLevel;
        }

        return string.Format("{0}级{1}", hunShiData.Level, nameWithoutLevel);
    }

    /// <summary>
    /// Only binding channels shorten names: more than 8 characters become the first 6 plus "...".
    /// Example: a 10-character name shows 6 characters and the dots, while an 8-character name
    /// stays whole.
    /// </summary>
    public static string GetShowNickName(string nickName)
    {
        if (!ConfigManager.Instance.IsBindingChannels)
        {
            return nickName;
        }

        _showNickName = nickName;

        if (_showNickName.Length > 8)
        {
            _showNickName = _showNickName.Substring(0, 6) + "...";
        }

        return _showNickName;
    }

    /// <summary>
    /// Walks the bytes in pairs, counting every even-index byte and an odd-index byte only when it
    /// is non-zero, until length is reached. If it stops on an odd index, it steps back past a
    /// non-zero byte or forward past a zero one, so the cut falls on a pair boundary before
    /// decoding with Encoding.Default.
    /// </summary>
    static string cutSubstring(byte[] bytes, int length)
    {
        int count = 0;
        int i = 0;

        for (; i < bytes.GetLength(0) && count < length; i++)
        {
            if (i % 2 == 0)
            {
                count++;
            }
            else if (bytes[i] > 0)
            {
                count++;
            }
        }

        if (i % 2 == 1)
        {
            if (bytes[i] > 0)
            {
                i--;
            }
            else
            {
                i++;
            }
        }

        return Encoding.Default.GetString(bytes, 0, i);
    }

    /// <summary>
    /// Clamps x and y into the scene's MoveRange; z is left as given.
    /// </summary>
    public static Vector3 GetLimitPos(Vector3 pos)
    {
        Rect moveRange = SceneManager.Instance.MoveRange;

        if (pos.x < moveRange.xMin)
        {
            pos.x = moveRange.xMin;
        }
        if (pos.y < moveRange.yMin)
        {
            pos.y = moveRange.yMin;
        }
        if (pos.x > moveRange.xMax)
        {
            pos.x = moveRange.xMax;
        }
        if (pos.y > moveRange.yMax)
        {
            pos.y = moveRange.yMax;
        }

        return pos;
    }

    /// <summary>
    /// Parses the love row's single or one-key drop string into (id, count, weight) vectors.
    /// Example: "101;2;30" gives (101, 2, 30). Entries with fewer than three numbers are skipped.
    /// </summary>
    public static List<Vector3> GetMajorMayDropItems(int loveId, bool oneKey)
    {
        List<Vector3> allItems = new List<Vector3>();

        LoveData loveData = Ex.GetObject(DataManager.LoveData, loveId);

        string[] temps;

        if (!oneKey)
        {
            temps = Util.GetStringArrayFromString(loveData.OnceDropReward, '|');
        }
        else
        {
            temps = Util.GetStringArrayFromString(loveData.OneKeyDropReward, '|');
        }

        if (temps != null && temps.Length != 0)
        {
            for (int i = 0; i < temps.Length; i++)
            {
                float[] items = Util.GetFloatArrayFromString(temps[i], ';');
                if (items == null || items.Length < 3)
                {
                    continue;
                }
                int itemId = (int)items[0];
                int itemCount = (int)items[1];
                float weight = items[2];

                allItems.Add(new Vector3(itemId, itemCount, weight));
            }
        }

        return allItems;
    }

    /// <summary>
    /// Draws majorCount rewards by weight from the love row's drop table, using the one-key table
    /// when majorCount is above 1. Returns an empty map when the server switch SpecialDoubleMajor
    /// is 0; a missing server control does not block the draw.
    /// </summary>
    public static Dictionary<int, int> GetMajorReward(int loveId, int majorCount)
    {
        Dictionary<int, int> rewards = new Dictionary<int, int>();

        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
        {
            return rewards;
        }

        List<Vector3> mayDropItems = new List<Vector3>();

        LoveData loveData = Ex.GetObject(DataManager.LoveData, loveId);

        if (majorCount > 1)
        {
            mayDropItems = GetMajorMayDropItems(loveId, true);
        }
        else
        {
            mayDropItems = GetMajorMayDropItems(loveId, false);
        }

        float totalWeight = 0;
        float randomValue = 0;
        float[] weightRanges = new float[mayDropItems.Count];

        // Builds cumulative weights: 30, 50 and 20 become 30, 80 and 100, so a random value of 45
        // falls under 80 and picks the second item.
        for (int i = 0; i < mayDropItems.Count; i++)
        {
            if (i == 0)
            {
                weightRanges[i] = mayDropItems[i].z;
            }
            else
            {
                weightRanges[i] = weightRanges[i - 1] + mayDropItems[i].z;
            }

            if (ConfigManager.Instance.OpenMajorLotteLog)
            {
                PGDebug.LogError("物品序号：" + i + "\t  id：" + mayDropItems[i].x + "\t  数量：" + mayDropItems[i].y + "\t  权重范围：" + (i > 0 ? weightRanges[i - 1].ToString() + " ~ " + weightRanges[i].ToString() : "0 ~ " + weightRanges[i].ToString()));
            }

            totalWeight += mayDropItems[i].z;
        }

        if (ConfigManager.Instance.OpenMajorLotteLog)
        {
            PGDebug.LogError("权重总和：" + totalWeight);
        }

        for (int i = 0; i < majorCount; i++)
        {
            // The float overload of Random.Range can return totalWeight itself, which matches no
            // range, so that draw gives nothing.
            randomValue = UnityEngine.Random.Range(0f, totalWeight);

            for (int j = 0; j < weightRanges.Length; j++)
            {
                if (randomValue < weightRanges[j])
                {
                    if (!rewards.ContainsKey((int)mayDropItems[j].x))
                    {
                        rewards.Add((int)mayDropItems[j].x, (int)mayDropItems[j].y);
                    }
                    else
                    {
                        rewards[(int)mayDropItems[j].x] += (int)mayDropItems[j].y;
                    }

                    if (ConfigManager.Instance.OpenMajorLotteLog)
                    {
                        PGDebug.LogError("当前随机数：" + randomValue + "\t  获得奖励id：" + mayDropItems[j].x + "\t  数量：" + (int)mayDropItems[j].y);
                    }
                    break;
                }
            }

            // Id 0 entries act as empty draws and are removed after each draw.
            if (rewards.ContainsKey(0))
            {
                rewards.Remove(0);
            }

            // The global Unity random seed is shifted after every draw, which also affects every
            // later UnityEngine.Random call.
            UnityEngine.Random.seed += 1101;
        }

        if (majorCount > 1)
        {
            // For one-key draws, the must-drop pair "id;count" guarantees at least that count:
            // added if absent, raised if lower, left alone if already higher.
            int[] mustDrop = Util.GetIntArrayFromString(loveData.OneKeyMustDrop, ';');

            if (mustDrop != null && mustDrop.Length == 2)
            {
                if (!rewards.ContainsKey(mustDrop[0]))
                {
                    rewards.Add(mustDrop[0], mustDrop[1]);
                }
                else if (rewards[mustDrop[0]] < mustDrop[1])
                {
                    rewards[mustDrop[0]] = mustDrop[1];
                }
            }
        }

        if (ConfigManager.Instance.OpenMajorLotteLog)
        {
            int index = 1;
            foreach (KeyValuePair<int, int> pair in rewards)
            {
                PGDebug.LogError("最终奖励序号：" + index++ + "\t  获得奖励id：" + pair.Key + "\t  数量：" + pair.Value);
            }
        }

        return rewards;
    }

    /// <summary>
    /// Rebuilds the two-level cache from all RewardsData rows, keeping each group's rows in table
    /// order.
    /// </summary>
    static Dictionary<int, Dictionary<int, List<RewardsData>>> CacheRewardsData()
    {
        m_RewardsDataCacheDic.Clear();

        for (int i = 0, count = DataManager.RewardsData.Count; i < count; i++)
        {
            RewardsData rewardsData = DataManager.RewardsData[i];

            if (!m_RewardsDataCacheDic.ContainsKey(rewardsData.Id))
            {
                m_RewardsDataCacheDic.Add(rewardsData.Id, new Dictionary<int, List<RewardsData>>());
            }

            if (!m_RewardsDataCacheDic[rewardsData.Id].ContainsKey(rewardsData.Group))
            {
                m_RewardsDataCacheDic[rewardsData.Id].Add(rewardsData.Group, new List<RewardsData>());
            }

            m_RewardsDataCacheDic[rewardsData.Id][rewardsData.Group].Add(rewardsData);
        }

        return m_RewardsDataCacheDic;
    }

    /// <summary>
    /// Keeps the first array stored for an ID; later calls for the same ID are ignored.
    /// </summary>
    static void AddToRewardsStructCache(int ID, RewardsStruct[] rewardsArr)
    {
        if (m_RewardsStructCacheDic.ContainsKey(ID))
        {
            return;
        }

        m_RewardsStructCacheDic.Add(ID, new List<RewardsStruct>());

        for (int i = 0, count = rewardsArr.Length; i < count; i++)
        {
            m_RewardsStructCacheDic[ID].Add(rewardsArr[i]);
        }
    }

    /// <summary>
    /// Rolls a reward table group by group. A group with one row yields all its rewards, each count
    /// rolled separately. A group with several rows picks one by Weight, and only that row's
    /// rewards roll. Zero or negative rolls are dropped. With getFinalRewards, items whose config
    /// names another reward table are replaced by that table's result, recursively.
    /// </summary>
    public static List<NewItemStruct> GetRewardsByID(int rewardsID, bool getFinalRewards = true, int randSeed = -1)
    {
        if (m_RewardsDataCacheDic.Count == 0)
        {
            CacheRewardsData();
        }

        // Cached structs are rolled again through ConvertRewardsStructToNewItemStruct, so cached
        // results still vary, but group selection is skipped entirely.
        if (needCacheRewardsStruct)
        {
            List<RewardsStruct> cachedStructs = null;

            if (m_RewardsStructCacheDic.TryGetValue(rewardsID, out cachedStructs))
            {
                List<NewItemStruct> cachedRewards = new List<NewItemStruct>();

                for (int i = 0, count = cachedStructs.Count; i < count; i++)
                {
                    NewItemStruct item = ConvertRewardsStructToNewItemStruct(cachedStructs[i]);

                    if ((int)item.num <= 0)
                    {
                        continue;
                    }
                    cachedRewards.Add(item);
                }

                return cachedRewards;
            }
        }

        List<NewItemStruct> rewards = new List<NewItemStruct>();

        Dictionary<int, List<RewardsData>> groups = null;

        // Unknown ids log an error and return an empty list.
        if (!m_RewardsDataCacheDic.TryGetValue(rewardsID, out groups))
        {
            PGDebug.LogError(string.Format("不存在ID为{0}的配置", rewardsID));
            return rewards;
        }

        int groupIndex = 0;
        RewardsStruct[] rewardsArr = null;

        foreach (KeyValuePair<int, List<RewardsData>> pair in groups)
        {
            groupIndex++;

            if (pair.Value.Count == 1)
            {
                rewardsArr = Singleton<SplitUtils>.Instance.ParseToRewardsStruct(pair.Value[0].Rewards, '|', ';');

                if (needCacheRewardsStruct)
                {
                    AddToRewardsStructCache(rewardsID, rewardsArr);
                }

                for (int i = 0, count = rewardsArr.Length; i < count; i++)
                {
                    int num = 0;

                    // randSeed −1 means unseeded rolls; any other value rolls reward i with
                    // randSeed + i.
                    if (randSeed == -1)
                    {
                        num = rewardsArr[i].Random(randSeed);
                    }
                    else
                    {
                        num = rewardsArr[i].Random(randSeed + i);
                    }

                    if (num <= 0)
                    {
                        continue;
                    }

                    rewards.Add(new NewItemStruct((int)rewardsArr[i].itemID, num));
                }
            }
            else
            {
                int totalWeight = 0;
                List<int> weightRanges = new List<int>();

                // Running totals: weights 10, 30 and 60 become 10, 40 and 100, so a value of 25
                // picks the second row. A seeded pick uses System.Random with randSeed plus the
                // group's position, so a fixed seed repeats the group choice.
                for (int i = 0, count = pair.Value.Count; i < count; i++)
                {
                    totalWeight += pair.Value[i].Weight;
                    weightRanges.Add(totalWeight);
                }

                int randomValue = 0;

                if (randSeed == -1)
                {
                    randomValue = UnityEngine.Random.Range(0, totalWeight);
                }
                else
                {
                    System.Random random = new System.Random(randSeed + groupIndex);
                    randomValue = random.Next(0, totalWeight);
                }

                for (int i = 0, count = weightRanges.Count; i < count; i++)
                {
                    if (randomValue < weightRanges[i])
                    {
                        rewardsArr = Singleton<SplitUtils>.Instance.ParseToRewardsStruct(pair.Value[i].Rewards, '|', ';');

                        if (needCacheRewardsStruct)
                        {
                            AddToRewardsStructCache(rewardsID, rewardsArr);
                        }

                        for (int j = 0, length = rewardsArr.Length; j < length; j++)
                        {
                            // Rewards in a row picked by weight always roll unseeded, even when
                            // randSeed is given.
                            int num = rewardsArr[j].Random(-1);

                            if (num <= 0)
                            {
                                continue;
                            }

                            rewards.Add(new NewItemStruct((int)rewardsArr[j].itemID, num));
                        }
                        break;
                    }
                }
            }
        }

        // Raw results may still hold package items and repeated ids.
        if (!getFinalRewards)
        {
            return rewards;
        }

        List<NewItemStruct> finalRewards = new List<NewItemStruct>();
        NewItemData itemData = null;

        // A sub-table result is merged with everything collected so far, so duplicate ids add up.
        // Final items are appended and merged later only if a following sub-table triggers
        // CombineItemList.
        for (int i = 0, count = rewards.Count; i < count; i++)
        {
            itemData = Ex.GetObject(DataManager.NewItemData, (int)rewards[i].id);

            // RewrdDataID 0 marks an item as final rather than a package.
            if (itemData.RewrdDataID == 0)
            {
                finalRewards.Add(rewards[i]);
            }
            else
            {
                List<NewItemStruct> subRewards = GetRewardsByID(itemData.RewrdDataID, true, -1);
                finalRewards = CombineItemList(finalRewards, subRewards);
            }
        }

        return finalRewards;
    }

    /// <summary>
    /// Each conversion rolls a fresh count.
    /// </summary>
    public static NewItemStruct ConvertRewardsStructToNewItemStruct(RewardsStruct rewardsStruct)
    {
        return new NewItemStruct((int)rewardsStruct.itemID, rewardsStruct.Random(-1));
    }

    public static LotteryRewardsStruct ConvertHeroLotteryStructToLotteryRewardsStruct(HeroLotteryStruct _heroLottery)
    {
        return new LotteryRewardsStruct(_heroLottery.ItemId, _heroLottery.IndexId, _heroLottery.GroupId, _heroLottery.Random(-1), _heroLottery.UnCommon, _heroLottery.BroadcastId);
    }

    /// <summary>
    /// Sums counts for repeated ids; the first appearance creates the entry.
    /// </summary>
    public static Dictionary<int, int> ConvertItemCollectionToDic(IEnumerable<NewItemStruct> items)
    {
        Dictionary<int, int> itemDic = new Dictionary<int, int>();

        foreach (NewItemStruct item in items)
        {
            if (!itemDic.ContainsKey((int)item.id))
            {
                itemDic.Add((int)item.id, (int)item.num);
            }
            else
            {
                itemDic[(int)item.id] = itemDic[(int)item.id] + (int)item.num;
            }
        }

        return itemDic;
    }

    /// <summary>
    /// CardStepCostMap must hold Lv. The stored dictionary is returned by reference, so callers
    /// editing it change the card data.
    /// </summary>
    public static Dictionary<int, int> GetCardStepMaterial(int cardId, int Lv)
    {
        CardData cardData = Ex.GetObject(DataManager.CardData, cardId);
        return cardData.CardStepCostMap[Lv];
    }

    /// <summary>
    /// Plays only while the server's OpenningAnim switch is non-zero, with hidden controls and
    /// aspect-fit scaling on black.
    /// </summary>
    public static void PlayMovie(string moviePath)
    {
        if (ProxyUser.Instance.RecServerControl.SwitchControl.OpenningAnim == 0)
        {
            return;
        }

        Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
    }

    /// <summary>
    /// Numbers up to 9999 are shown whole; larger ones in units of ten thousand with one truncated
    /// decimal and a "w" suffix. Example: 12345 gives 1 + 0.2 = "1.2w", and 19999 gives "1.9w".
    /// </summary>
    public static string GetEasyNumStr(int num)
    {
        if (num <= 9999)
        {
            return num.ToString();
        }

        return (num / 10000 + Mathf.Floor(num % 10000 / 1000f) / 10f).ToString("#0.0") + "w";
    }

    /// <summary>
    /// Sorts accessory views in place by swapping their local positions. Items ranking higher by
    /// suit type, then accessory level, then CalculAccessoryZDL value move toward the top-left.
    /// isBehind means item i sits later in reading order than j: a lower row, or the same row
    /// further right.
    /// </summary>
    public static void OrderAccessoryItems(Dictionary<int, AccessoryItem> _dic, bool _NeedGuide = false)
    {
        List<int> keys = new List<int>(_dic.Keys);

        for (int i = 0; i < _dic.Count; i++)
        {
            AccessorySavaInfo infoI = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[keys[i]];
            AccessoryData dataI = DataManager.GetAccessoryDataById(infoI.AccessoryID);
            SuitType suitTypeI = dataI.SuitType;
            AccessoryLevel accessoryLevelI = dataI.AccessoryLevel;
            int zdlI = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(infoI);

            for (int j = 0; j < _dic.Count; j++)
            {
                AccessorySavaInfo infoJ = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[keys[j]];
                AccessoryData dataJ = DataManager.GetAccessoryDataById(infoJ.AccessoryID);
                SuitType suitTypeJ = dataJ.SuitType;
                AccessoryLevel accessoryLevelJ = dataJ.AccessoryLevel;
                int zdlJ = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(infoJ);

                Vector3 posI = _dic[keys[i]].transform.localPosition;
                Vector3 posJ = _dic[keys[j]].transform.localPosition;

                bool isBehind = posI.y < posJ.y || (posI.x > posJ.x && posI.y == posJ.y);

                // The two items swap when i is behind j but ranks higher, or is ahead of j but
                // ranks lower.
                if (isBehind)
                {
                    if (suitTypeI > suitTypeJ)
                    {
                        SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                    }
                    else if (suitTypeI == suitTypeJ && accessoryLevelI > accessoryLevelJ)
                    {
                        SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                    }
                    else if (suitTypeI == suitTypeJ && accessoryLevelI == accessoryLevelJ && zdlI > zdlJ)
                    {
                        SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                    }
                }
                else if (suitTypeI < suitTypeJ)
                {
                    SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                }
                else if (suitTypeI == suitTypeJ && accessoryLevelI < accessoryLevelJ)
                {
                    SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                }
                else if (suitTypeI == suitTypeJ && accessoryLevelI == accessoryLevelJ && zdlI < zdlJ)
                {
                    SwapAccessoryItems(_dic, keys, i, ref suitTypeI, ref accessoryLevelI, ref zdlI, j, suitTypeJ, accessoryLevelJ, zdlJ);
                }
            }
        }

        // The item now under keys[0] becomes guide button 150, gaining the component if it lacks
        // one.
        if (_NeedGuide && keys != null && keys.Count > 0 && _dic.ContainsKey(keys[0]) && _dic[keys[0]] != null)
        {
            GuideBtn guideBtn = _dic[keys[0]].GetComponent<GuideBtn>();

            if (guideBtn == null)
            {
                guideBtn = _dic[keys[0]].gameObject.AddComponent<GuideBtn>();
            }

            guideBtn.GuideBtnId = 150;
        }
    }

    /// <summary>
    /// Swaps the two views' positions and their keys, then copies j's ranking values into i's
    /// locals, because slot i now holds j's item.
    /// </summary>
    static void SwapAccessoryItems(Dictionary<int, AccessoryItem> _dic, List<int> _list, int i, ref SuitType _suitTypeI, ref AccessoryLevel _accessoryLevelI, ref int zdlI, int j, SuitType _suitTypeJ, AccessoryLevel _accessoryLevelJ, int zdlJ)
    {
        Vector3 tempPos = _dic[_list[i]].transform.localPosition;
        _dic[_list[i]].transform.localPosition = _dic[_list[j]].transform.localPosition;
        _dic[_list[j]].transform.localPosition = tempPos;

        int tempKey = _list[i];
        _list[i] = _list[j];
        _list[j] = tempKey;

        _suitTypeI = _suitTypeJ;
        _accessoryLevelI = _accessoryLevelJ;
        zdlI = zdlJ;
    }

    /// <summary>
    /// Same pairwise exchange as OrderAccessoryItems, ranked by item quality only, with higher
    /// quality moving earlier.
    /// </summary>
    public static void OrderAccessoryFragmentItems(Dictionary<int, AccessoryItem> _dic)
    {
        List<int> keys = new List<int>(_dic.Keys);

        for (int i = 0; i < _dic.Count; i++)
        {
            NewItemData itemDataI = Ex.GetObject(DataManager.NewItemData, keys[i]);
            int qualityI = itemDataI.ItemQuality;

            for (int j = 0; j < _dic.Count; j++)
            {
                NewItemData itemDataJ = Ex.GetObject(DataManager.NewItemData, keys[j]);
                int qualityJ = itemDataJ.ItemQuality;

                Vector3 posI = _dic[keys[i]].transform.localPosition;
                Vector3 posJ = _dic[keys[j]].transform.localPosition;

                bool isBehind = posI.y < posJ.y || (posI.x > posJ.x && posI.y == posJ.y);

                if (isBehind ? qualityI > qualityJ : qualityI < qualityJ)
                {
                    Vector3 tempPos = _dic[keys[i]].transform.localPosition;
                    _dic[keys[i]].transform.localPosition = _dic[keys[j]].transform.localPosition;
                    _dic[keys[j]].transform.localPosition = tempPos;

                    int tempKey = keys[i];
                    keys[i] = keys[j];
                    keys[j] = tempKey;

                    qualityI = qualityJ;
                }
            }
        }
    }

    /// <summary>
    /// Resets a bag slot view to an empty placeholder: blank text, black sprites, a hidden icon and
    /// the QUALITY_NONE frame. Its collider stays enabled with drag scrolling, so the grid still
    /// scrolls when the slot is touched.
    /// </summary>
    public static void _UpdateDefaultPackageItemUI(NewItem item)
    {
        item.Init(0, 1, false, true, false, 0);

        QUALITY_EMUM quality = QUALITY_EMUM.QUALITY_NONE;

        Sprite bgSprite = GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quality.ToString(), false);

        item.m_spritebg.sprite2D = bgSprite;
        item.m_itemname.text = string.Empty;
        item.m_numLabel.text = string.Empty;
        item.gameObject.SetActive(true);
        item.SetSpritesColor(Color.black);
        item.m_icon.gameObject.SetActive(false);
        if (item.Collider2D.gameObject.GetComponent<UIDragScrollView>() == null) item.Collider2D.gameObject.AddComponent<UIDragScrollView>();
        item.Collider2D.enabled = true;
    }

    /// <summary>
    /// Borrows a placeholder from the pool, places it at _position under _parent with unit scale,
    /// and adds it to _list.
    /// </summary>
    public static void SetDefaultPackageItem(List<NewItem> _list, Transform _parent, Vector3 _position)
    {
        GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/PackageItem", 0);

        obj.transform.parent = _parent;
        obj.transform.localPosition = _position;
        obj.transform.localScale = Vector3.one;

        NewItem item = obj.GetComponent<NewItem>();

        _UpdateDefaultPackageItemUI(item);

        _list.Add(item);
    }

    /// <summary>
    /// Returns the earliest placeholder position in reading order and destroys that placeholder.
    /// When none remain, it first adds a row of four from grid index _itemCount on a 74 × 71 grid.
    /// Example: _itemCount 5 adds slots at (74, −71), (148, −71), (222, −71) and (0, −142).
    /// </summary>
    public static Vector3 FindVaildPosFrombag(List<NewItem> _list, Transform _parent, int _itemCount)
    {
        if (_list.Count == 0)
        {
            int startIndex = _itemCount;

            for (int i = startIndex; i < startIndex + 4; i++)
            {
                SetDefaultPackageItem(_list, _parent, new Vector3(i % 4 * 74, i / 4 * -71, 0));
            }
        }

        OrderByPosition(_list);

        Vector3 pos = _list[0].transform.localPosition;

        GameObject.Destroy(_list[0].gameObject);

        _list.RemoveAt(0);

        return pos;
    }

    /// <summary>
    /// Reading-order sort: higher y first, then smaller x. Each i is compared with every later j
    /// and swapped whenever j comes earlier.
    /// </summary>
    public static void OrderByPosition(List<NewItem> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            for (int j = i; j < _list.Count; j++)
            {
                Vector3 posI = _list[i].transform.localPosition;
                Vector3 posJ = _list[j].transform.localPosition;

                if (posI.y < posJ.y || (posI.x > posJ.x && posI.y == posJ.y))
                {
                    NewItem temp = _list[i];
                    _list[i] = _list[j];
                    _list[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Moves each accessory into the earliest free slot when that slot comes before its current
    /// spot, leaving a placeholder behind; otherwise the slot's placeholder is put back. Trailing
    /// placeholders are then trimmed toward at most 16 cells, in whole rows of four. Example: 9
    /// placeholders and 11 accessories are 4 over, so the last 4 go; 6 over also removes only 4.
    /// </summary>
    public static void AlignmentItems(Dictionary<int, AccessoryItem> _dic, List<NewItem> _bagList, Transform _parent)
    {
        foreach (KeyValuePair<int, AccessoryItem> pair in _dic)
        {
            Vector3 itemPos = pair.Value.transform.localPosition;
            Vector3 vaildPos = FindVaildPosFrombag(_bagList, _parent, _dic.Count);

            bool needMove = itemPos.y < vaildPos.y || (itemPos.x > vaildPos.x && itemPos.y == vaildPos.y);

            if (needMove)
            {
                SetDefaultPackageItem(_bagList, _parent, pair.Value.transform.localPosition);
                pair.Value.transform.localPosition = vaildPos;
            }
            else
            {
                SetDefaultPackageItem(_bagList, _parent, vaildPos);
            }
        }

        OrderByPosition(_bagList);

        if (_bagList.Count + _dic.Count <= 16)
        {
            return;
        }

        int overCount = _bagList.Count + _dic.Count - 16;
        int removeCount = Mathf.Min(overCount, _bagList.Count);

        // end keeps removeCount % 4 placeholders, so the loop deletes the largest multiple of four
        // not above removeCount from the end of the sorted list.
        if (removeCount >= 4)
        {
            for (int i = _bagList.Count, end = _bagList.Count - removeCount + removeCount % 4; i > end; i--)
            {
                GameObject.Destroy(_bagList[i - 1].gameObject);
                _bagList.RemoveAt(i - 1);
            }
        }
    }

    /// <summary>
    /// Clears cached lottery data in DataManager and the pool manager, then calls the optional
    /// callback. Setting the parameter to null afterwards has no effect for the caller.
    /// </summary>
    public static void ClearLotteryData(Callback _successCallBack = null)
    {
        DataManager.ClearAllLotteryData();
        Singleton<LotteryPoolManager>.Instance.ClearData();

        if (_successCallBack != null)
        {
            _successCallBack();
            _successCallBack = null;
        }
    }

    public static void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// A listed special level not yet recorded in StageDic clears the HUD to return to after
    /// battle.
    /// </summary>
    public static void HandleBackToMain(int levelID)
    {
        bool isSpecialLevel = Ex.Contains(_specialLevelIDsArr, levelID);

        if (isSpecialLevel && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(levelID))
        {
            GameRunningData.Instance.BattleToMainHud = HudType.None;
        }
    }

    /// <summary>
    /// Formats rewards as "name*num" entries joined with '|'; items without a config row are left
    /// out.
    /// </summary>
    public static string ConvertToPGCollectItemInfo(string rewardsStr, char splitChar1 = '|', char SplitChar2 = ';')
    {
        StringBuilder builder = new StringBuilder();

        List<NewItemStruct> items = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(rewardsStr, splitChar1, SplitChar2);

        NewItemData itemData = null;

        for (int i = 0, count = items.Count; i < count; i++)
        {
            itemData = Ex.GetObject(DataManager.NewItemData, (int)items[i].id);

            if (itemData != null)
            {
                if (i == count - 1)
                {
                    builder.Append(string.Format("{0}*{1}", itemData.Name, items[i].num));
                }
                else
                {
                    builder.Append(string.Format("{0}*{1}|", itemData.Name, items[i].num));
                }
            }
        }

        return builder.ToString();
    }
}
