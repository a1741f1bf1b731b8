/*
 * Holds one comma-separated record as typed fields. Init splits the row on ',' and assigns each
 * cell to a field by position, and LoversArr turns the Lovers text into an int array on its first
 * read. ToString writes the same eight values back in Init's order, separated by tabs.
 */
using System;

public class HappinessData : IClassInit<HappinessData>
{
    protected int[] loversArr;
    /// <summary>
    /// Built by Util.GetIntArrayFromString from Lovers split on ';' the first time it is read, then
    /// cached in loversArr. It therefore reflects Lovers as it stood at that first read; later
    /// assignments to Lovers or another Init call do not rebuild it.
    /// </summary>
    public int[] LoversArr
    {
        get
        {
            if(loversArr == null)
            {
                loversArr = Util.GetIntArrayFromString(Lovers, ';');
            }
            return loversArr;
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
    /// 对应姐姐ID
    /// </summary>
    private int _LoveId;
    public int LoveId{
        get{
            return _LoveId;
        }
        set{
            _LoveId = value;
        }
    }

    /// <summary>
    /// 最小需求好感度 30
    /// </summary>
    private int _MinHappiness;
    public int MinHappiness{
        get{
            return _MinHappiness;
        }
        set{
            _MinHappiness = value;
        }
    }

    /// <summary>
    /// 好感度 1 之心 2 信仰 3 守望...
    /// </summary>
    private HappinessType _HappinessType;
    public HappinessType HappinessType{
        get{
            return _HappinessType;
        }
        set{
            _HappinessType = value;
        }
    }

    /// <summary>
    /// 进入获得道具...
    /// </summary>
    private string _Rewards;
    public string Rewards{
        get{
            return _Rewards;
        }
        set{
            _Rewards = value;
        }
    }

    /// <summary>
    /// 适配的状态组合 给出意义说明 好感度增加1000 每点好感度的持续动作 V7 v1,v5 80%时倾心动作(初态时,初来/每日首次) V9 v1,v3...  
    /// </summary>
    private string _Lovers;
    public string Lovers{
        get{
            return _Lovers;
        }
        set{
            _Lovers = value;
        }
    }

    /// <summary>
    /// 立绘 sheet_0
    /// </summary>
    private string _SpriteName;
    public string SpriteName{
        get{
            return _SpriteName;
        }
        set{
            _SpriteName = value;
        }
    }

    /// <summary>
    /// 吸引球旁的文字 >_<
    /// </summary>
    private string _MajorPaoPaoTip;
    public string MajorPaoPaoTip{
        get{
            return _MajorPaoPaoTip;
        }
        set{
            _MajorPaoPaoTip = value;
        }
    }
    /// <summary>
    /// Needs at least eight cells, or indexing throws IndexOutOfRangeException; extra cells are
    /// ignored. Cells 0 to 3 are parsed only when non-empty, so an empty cell keeps the field's
    /// current value, and a non-numeric cell makes int.Parse throw FormatException. Cells 4 to 7
    /// are copied as text even when empty. For example "5,2,30,,x,1;2,s,t" sets Id 5, LoveId 2 and
    /// MinHappiness 30, leaves HappinessType as it was and sets Lovers to "1;2".
    /// </summary>
    public HappinessData Init(string _param)
    {
        string[] _list = _param.Split(',');
        if(!string.IsNullOrEmpty(_list[0]))
        {
            _Id = int.Parse(_list[0]);
        }
        if(!string.IsNullOrEmpty(_list[1]))
        {
            _LoveId = int.Parse(_list[1]);
        }
        if(!string.IsNullOrEmpty(_list[2]))
        {
            _MinHappiness = int.Parse(_list[2]);
        }
        if(!string.IsNullOrEmpty(_list[3]))
        {
            _HappinessType = _list[3].Convert2EnumType<HappinessType>();
        }
        _Rewards = _list[4];
        _Lovers = _list[5];
        _SpriteName = _list[6];
        _MajorPaoPaoTip = _list[7];
        return this;
    }

    /// <summary>
    /// The output is tab-separated, so it is not in the comma form that Init reads.
    /// </summary>
    public override string ToString()
    {
        return Id + "\t" + LoveId + "\t" + MinHappiness + "\t" + HappinessType + "\t" + Rewards + "\t" + Lovers + "\t" + SpriteName + "\t" + MajorPaoPaoTip;
    }
}
