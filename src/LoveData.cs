/*
 * Holds one fifteen-column comma-separated record as typed fields. Init assigns cells to fields by
 * position, and UnlockLikingValueArr parses the UnlockLikingValue text into ints on its first read
 * and caches them. ToString writes all fifteen values tab-separated in Init's order.
 * AddHappinessWhenMajor is kept in an EncryptInt field but read and written as a plain int.
 */
using System;

public class LoveData : IClassInit<LoveData>
{
    protected int[] unlockLikingValueArr;
    /// <summary>
    /// Splits UnlockLikingValue on ';' into ints on first read and keeps the array. Changing
    /// UnlockLikingValue afterwards, directly or through Init, does not refresh it.
    /// </summary>
    public int[] UnlockLikingValueArr
    {
        get
        {
            if(unlockLikingValueArr == null)
            {
                unlockLikingValueArr = Util.GetIntArrayFromString(UnlockLikingValue, ';');
            }
            return unlockLikingValueArr;
        }
    }


    /// <summary>
    /// 编号
    /// </summary>
    private int _Id;
    public int Id{
        get{
            return _Id;
        }
        set{
            _Id = value;
        }
    }

    /// <summary>
    /// 解锁好感度 V3 v2,v5|v1,v1也可以解锁...
    /// </summary>
    private string _UnlockLikingValue;
    /// <summary>
    /// Column 1 is copied as text even when empty; it is the source that UnlockLikingValueArr
    /// parses.
    /// </summary>
    public string UnlockLikingValue{
        get{
            return _UnlockLikingValue;
        }
        set{
            _UnlockLikingValue = value;
        }
    }

    /// <summary>
    /// 解锁玩家等级 V1 V2 v1,v1又可以解锁...
    /// </summary>
    private int _UnlockUserLv;
    public int UnlockUserLv{
        get{
            return _UnlockUserLv;
        }
        set{
            _UnlockUserLv = value;
        }
    }

    /// <summary>
    /// 进行主线任务后奖励好感度 V1
    /// </summary>
    private EncryptInt _AddHappinessWhenMajor;
    /// <summary>
    /// The property is int while its backing field is EncryptInt, so the getter and setter go
    /// through that type's conversions to and from int. Init stores the int.Parse result into the
    /// field the same way.
    /// </summary>
    public int AddHappinessWhenMajor{
        get{
            return _AddHappinessWhenMajor;
        }
        set{
            _AddHappinessWhenMajor = value;
        }
    }

    /// <summary>
    /// 进行主线任务后奖励道具 V1 v1,v2                            \t-\t-= 以此类推...
    /// </summary>
    private string _RewardsWhenMajor;
    public string RewardsWhenMajor{
        get{
            return _RewardsWhenMajor;
        }
        set{
            _RewardsWhenMajor = value;
        }
    }

    /// <summary>
    /// 表情图片 sheet_0
    /// </summary>
    private string _IconSprite;
    public string IconSprite{
        get{
            return _IconSprite;
        }
        set{
            _IconSprite = value;
        }
    }

    /// <summary>
    /// 名称 天使狗蛋   v4接口用简体显示
    /// </summary>
    private string _Name;
    public string Name{
        get{
            return _Name;
        }
        set{
            _Name = value;
        }
    }

    /// <summary>
    /// 名称 无倾向时 天使狗蛋   v4接口用简体显示
    /// </summary>
    private string _NameNoIp;
    public string NameNoIp{
        get{
            return _NameNoIp;
        }
        set{
            _NameNoIp = value;
        }
    }

    /// <summary>
    /// 这个NPC是否显示状态槽 0 不显示 1 好感度 2 之心 3 信仰 4 守望 5 爱欲偏差...
    /// </summary>
    private HappinessType _LockShowHappiness;
    public HappinessType LockShowHappiness{
        get{
            return _LockShowHappiness;
        }
        set{
            _LockShowHappiness = value;
        }
    }

    /// <summary>
    /// 点击后姐姐的话 语言ID ( ´･ω･｀)
    /// </summary>
    private string _BubbleTip;
    public string BubbleTip{
        get{
            return _BubbleTip;
        }
        set{
            _BubbleTip = value;
        }
    }

    /// <summary>
    /// 开始主线时,主线完成度会减少此值,主线3将无视此设置 5
    /// </summary>
    private int _ReduceMajorCount;
    public int ReduceMajorCount{
        get{
            return _ReduceMajorCount;
        }
        set{
            _ReduceMajorCount = value;
        }
    }

    /// <summary>
    /// 主角管理员 直接一发 和 投币 所需的三圣石
    /// </summary>
    private int _SanShengShiCost;
    public int SanShengShiCost{
        get{
            return _SanShengShiCost;
        }
        set{
            _SanShengShiCost = value;
        }
    }

    /// <summary>
    /// 道具掉落 从 宝箱池 或者 自定义 ")
    /// </summary>
    private string _OnceDropReward;
    public string OnceDropReward{
        get{
            return _OnceDropReward;
        }
        set{
            _OnceDropReward = value;
        }
    }

    /// <summary>
    /// 道具掉落 从 宝箱池 或者 自定义 ")
    /// </summary>
    private string _OneKeyDropReward;
    public string OneKeyDropReward{
        get{
            return _OneKeyDropReward;
        }
        set{
            _OneKeyDropReward = value;
        }
    }

    /// <summary>
    /// 道具掉落 从 宝箱池 或者 自定义 ")
    /// </summary>
    private string _OneKeyMustDrop;
    public string OneKeyMustDrop{
        get{
            return _OneKeyMustDrop;
        }
        set{
            _OneKeyMustDrop = value;
        }
    }
    /// <summary>
    /// Needs at least fifteen cells (indices 0 to 14), or indexing throws IndexOutOfRangeException.
    /// Cells 0, 2, 3, 8, 10 and 11 are parsed only when non-empty, so an empty one keeps the
    /// current value; every other cell is copied as text. A non-numeric value in a numeric column
    /// makes int.Parse throw FormatException, and the fields before it stay assigned.
    /// </summary>
    public LoveData Init(string _param)
    {
        string[] _list = _param.Split(',');
        if(!string.IsNullOrEmpty(_list[0]))
        {
            _Id = int.Parse(_list[0]);
        }
        _UnlockLikingValue = _list[1];
        if(!string.IsNullOrEmpty(_list[2]))
        {
            _UnlockUserLv = int.Parse(_list[2]);
        }
        if(!string.IsNullOrEmpty(_list[3]))
        {
            _AddHappinessWhenMajor = int.Parse(_list[3]);
        }
        _RewardsWhenMajor = _list[4];
        _IconSprite = _list[5];
        _Name = _list[6];
        _NameNoIp = _list[7];
        if(!string.IsNullOrEmpty(_list[8]))
        {
            // Only a non-empty cell reaches Convert2EnumType. An empty column 8 leaves
            // LockShowHappiness unchanged, which on a new object is the enum's default.
            _LockShowHappiness = _list[8].Convert2EnumType<HappinessType>();
        }
        _BubbleTip = _list[9];
        if(!string.IsNullOrEmpty(_list[10]))
        {
            _ReduceMajorCount = int.Parse(_list[10]);
        }
        if(!string.IsNullOrEmpty(_list[11]))
        {
            _SanShengShiCost = int.Parse(_list[11]);
        }
        // Columns 12 to 14 are kept as raw text; nothing in this class splits or checks them.
        _OnceDropReward = _list[12];
        _OneKeyDropReward = _list[13];
        _OneKeyMustDrop = _list[14];
        return this;
    }

    /// <summary>
    /// AddHappinessWhenMajor is printed through its int getter and LockShowHappiness through the
    /// enum's ToString. The tab separators mean the output cannot be used as Init input.
    /// </summary>
    public override string ToString()
    {
        return Id + "\t" + UnlockLikingValue + "\t" + UnlockUserLv + "\t" + AddHappinessWhenMajor + "\t" + RewardsWhenMajor + "\t" + IconSprite + "\t" + Name + "\t" + NameNoIp + "\t" + LockShowHappiness + "\t" + BubbleTip + "\t" + ReduceMajorCount + "\t" + SanShengShiCost + "\t" + OnceDropReward + "\t" + OneKeyDropReward + "\t" + OneKeyMustDrop;
    }
}
