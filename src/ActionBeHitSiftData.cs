/******************************************************
文件：动作被击过滤数据 (ActionBeHitSiftData)
功能：<data>
			<concls name="过滤类型Id" type="int" for="Key"/>
			<concls name="动作触发类型" type="int" for="Value1"/>
			<concls name="筛选动作" type="string" for="Value1"/>
			<concls name="目标动作" type="string" for="Value1"/>
		</data>
********************************************************/

using System;
using System.Diagnostics;
using Object = UnityEngine.Object;

public class ActionBeHitSiftData:IClassInit<ActionBeHitSiftData>
{
    #region Fields
    private Int32 _SiftType;
    private ActionCheckType _CheckType;
    private String _SiftActions;
    private String _FilterAction;
    #endregion
    #region Property
    
    public int SiftType { get { return _SiftType; } set { _SiftType = value; } }
    public ActionCheckType CheckType { get { return _CheckType; } set { _CheckType = value; } }
    public string SiftActions { get { return _SiftActions; } set { _SiftActions = value; } }
    public string FilterAction { get { return _FilterAction; } set { _FilterAction = value; } }
    #endregion
    #region Methods

    //初始化数据
    public ActionBeHitSiftData Init(string _param)
    {
        // Needs at least four fields. SiftActions and FilterAction are stored as raw '|'-separated
        // text and are only parsed into arrays on the first read of SiftArr or FilterArr.
        string[] sArray = _param.Split(',');
        if (!string.IsNullOrEmpty(sArray[0]))
        {
            _SiftType = int.Parse(sArray[0]);
        }
        if (!string.IsNullOrEmpty(sArray[1]))
        {
            _CheckType = sArray[1].Convert2EnumType<ActionCheckType>();
        }
            _SiftActions = sArray[2];
            _FilterAction = sArray[3];
        return this;
    }

    public override string ToString()
    {
        // Writes the four stored fields in Init's order, with CheckType shown through
        // Enum.ToString. The parsed arrays are not included.
        return SiftType + "," + CheckType + "," + SiftActions + "," + FilterAction ;
    }
    public string GetString()
    {
        return SiftType + "\t" + CheckType + "\t" + SiftActions + "\t" + FilterAction ;
    }

    /// <summary>
    /// Lazily built cache of SiftActions converted to ActionType values. Null means it has not been
    /// built yet.
    /// </summary>
    private int[] _siftArr;
    public int[] SiftArr
    {
        get
        {
            // Built once and never cleared, so later changes to SiftActions are not reflected.
            if (_siftArr == null)
            {
                    
                string[] arr = Util.GetStringArrayFromString(SiftActions, '|');
                // The array has one slot per piece even when a piece fails to parse, so indices
                // stay aligned with the text.
                _siftArr = new int[arr.Length];
                for (int i = 0, len = arr.Length; i < len; i++)
                {
                    ActionType result;
                    // A piece that is not a valid ActionType is logged together with the row's
                    // SiftType and left at 0, the array's default, rather than being dropped or
                    // thrown.
                    if (EnumUtil.TryParse(arr[i], out result))
                    {
                        // For example, "A|B" with both names defined yields their two numeric enum
                        // values, in that order.
                        _siftArr[i] = (int) result;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(string.Format("ActionBeHitSiftData，SiftType: {0} SiftActions解析错误: {1}", SiftType, arr[i]));

                    }
                }
                
            }
            return _siftArr;
        }
    }

    
    /// <summary>
    /// Same lazy cache scheme as _siftArr, applied to FilterAction.
    /// </summary>
    private int[] _filterArr;
    public int[] FilterArr
    {
        get
        {
            if (_filterArr == null)
            {
                string[] arr = Util.GetStringArrayFromString(FilterAction, '|');
                _filterArr = new int[arr.Length];
                for (int i = 0, len = arr.Length; i < len; i++)
                {
                    ActionType result;
                    // Invalid pieces are handled as in SiftArr: logged and left at 0.
                    if (EnumUtil.TryParse(arr[i], out result))
                    {
                        _filterArr[i] = (int)result;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(string.Format("ActionBeHitSiftData，SiftType: {0} FilterAction解析错误: {1}", SiftType, arr[i]));

                    }
                    
                }
            }
            return _filterArr;
        }
    }
    #endregion
}
