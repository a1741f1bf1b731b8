/*
 * Holds one row of the affix table, parsed from eight comma-separated fields by Init and written
 * back in that order by ToString or GetString. TargetIdLst turns the semicolon-separated
 * TargetChaIds text into a cached list of integers on first read.
 */
using System;
using System.Collections.Generic;

/******************************************************
文件：资源名称_数据库_词缀数据 (AffixData)
功能：<data>
			<concls name="词缀Id" type="int" for="Key"/>
			<concls name="词缀名称" type="string" for="Value1"/>
			<concls name="词缀类型" type="int" for="Value1"/>
			<concls name="词缀类型" type="int" for="Value1"/>
			<concls name="词缀参数数值库" type="string" for="Value1"/>
			<concls name="目标chaId" type="string" for="Value1"/>
			<concls name="是否需要特效" type="bool" for="Value1"/>
			<concls name="描述" type="string" for="Value1"/>
		</data>
********************************************************/

public class AffixData:IClassInit<AffixData>
{
    #region Fields
    private Int32 _Id;
    private String _Name;
    private AffixType _AffixType;
    private Int32 _Type;
    private String _AffixParams;
    private String _TargetChaIds;
    private Boolean _IsNeedShowFx;
    private String _Descript;
    #endregion

    #region Property
    /// <summary>
    ///词缀Id
    /// </summary>
    public int Id { get { return _Id; } set { _Id = value; } }

    /// <summary>
    ///词缀名称
    /// </summary>
    public string Name { get { return _Name; } set { _Name = value; } }

    /// <summary>
    ///词缀类型
    /// </summary>
    public AffixType AffixType { get { return _AffixType; } set { _AffixType = value; } }

    /// <summary>
    ///词缀类型
    /// </summary>
    public int Type { get { return _Type; } set { _Type = value; } }

    /// <summary>
    ///词缀参数数值库
    /// </summary>
    public string AffixParams { get { return _AffixParams; } set { _AffixParams = value; } }

    /// <summary>
    ///目标chaId
    /// </summary>
    public string TargetChaIds { get { return _TargetChaIds; } set { _TargetChaIds = value; } }

    /// <summary>
    ///是否需要特效
    /// </summary>
    public bool IsNeedShowFx { get { return _IsNeedShowFx; } set { _IsNeedShowFx = value; } }

    /// <summary>
    ///描述
    /// </summary>
    public string Descript { get { return _Descript; } set { _Descript = value; } }
    #endregion
    #region Methods

    //初始化数据
    public AffixData Init(string _param)
    {
        // Needs at least eight fields. Name, AffixParams, TargetChaIds and Descript are raw text
        // and must not contain commas; TargetIdLst later splits the ids on ';'.
        string[] sArray = _param.Split(',');
            if (!String.IsNullOrEmpty(sArray[0]))
            {
                _Id = Int32.Parse(sArray[0]);
            }
            _Name = sArray[1];
            if (!String.IsNullOrEmpty(sArray[2]))
            {
                _AffixType = sArray[2].Convert2EnumType<AffixType>();
            }
            if (!String.IsNullOrEmpty(sArray[3]))
            {
                _Type = Int32.Parse(sArray[3]);
            }
            _AffixParams = sArray[4];
            _TargetChaIds = sArray[5];
            if (!String.IsNullOrEmpty(sArray[6]))
            {
                // Boolean.Parse accepts True or False in any letter case and throws
                // FormatException on anything else, such as 1 or 0.
                _IsNeedShowFx = Boolean.Parse(sArray[6]);
            }
            _Descript = sArray[7];
        return this;
    }

    public override string ToString()
    {
        // The list built by TargetIdLst is not written. TargetChaIds goes out as its original
        // text.
        return Id + "," + Name + "," + AffixType + "," + Type + "," + AffixParams + "," + TargetChaIds + "," + IsNeedShowFx + "," + Descript ;
    }
    public string GetString()
    {
        return Id + "\t" + Name + "\t" + AffixType + "\t" + Type + "\t" + AffixParams + "\t" + TargetChaIds + "\t" + IsNeedShowFx + "\t" + Descript ;
    }

    private List<int> _targetIdLst;
    public List<int> TargetIdLst
    {
        get
        {
            // Built on first read and never rebuilt, so later changes to TargetChaIds are not
            // reflected.
            if (_targetIdLst == null)
            {
                
                _targetIdLst = new List<int>();

                // For example, "1001;1002" gives the list [1001, 1002]. An empty TargetChaIds
                // splits into one empty piece, which int.Parse rejects with FormatException.
                string[] idStrArr = _TargetChaIds.Split(';');

                for (int i = 0; i < idStrArr.Length; i++)
                {

                    // If a piece fails to parse, the exception leaves _targetIdLst already
                    // assigned and partly filled. The next read then returns that partial list
                    // instead of retrying.
                    int id = int.Parse(idStrArr[i]);
                    _targetIdLst.Add(id);

                }

            }
            
            return _targetIdLst;


        }
    }
    #endregion
}
