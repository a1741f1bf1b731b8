/*
 * Holds one row of the affix-group table: an id, a '|'-separated list of affix ids and a
 * description. AffixDataLst resolves those ids to AffixData rows through DataManager on first read
 * and caches the result.
 */
using System;
using System.Collections.Generic;

/******************************************************
文件：资源名称_数据库_词缀组数据 (AffixGroupData)
功能：<data>
			<concls name="词缀组Id" type="int" for="Key"/>
			<concls name="词缀Id组参数" type="string" for="Value1"/>
			<concls name="描述" type="string" for="Value1"/>
		</data>
********************************************************/

public class AffixGroupData : IClassInit<AffixGroupData>
{
    #region Fields
        private Int32 _Id;
        private String _AffixGroups;
        private String _Descript;
    #endregion

    #region Property
    public int Id { get { return _Id; } set { _Id = value; } }
    public string AffixGroups { get { return _AffixGroups; } set { _AffixGroups = value; } }
    public string Descript { get { return _Descript; } set { _Descript = value; } }
    
    
    #endregion
    #region Methods

    //初始化数据
    public AffixGroupData Init(string _param)
    {
        // Needs at least three comma-separated fields. A blank Id leaves the current value.
        string[] sArray = _param.Split(',');
            if (!String.IsNullOrEmpty(sArray[0]))
            {
                _Id = Int32.Parse(sArray[0]);
            }
            _AffixGroups = sArray[1];
            _Descript = sArray[2];
        return this;
    }

    public override string ToString()
    {
        return Id + "," + AffixGroups + "," + Descript ;
    }
    public string GetString()
    {
        return Id + "\t" + AffixGroups + "\t" + Descript;
    }
    private List<AffixData> _affixDataLst;
    public List<AffixData> AffixDataLst
    {
        get
        {
            if (_affixDataLst == null)
            {
                _affixDataLst = new List<AffixData>();
                // For example, "5|9" looks up AffixData rows 5 and 9, in that order. An empty
                // AffixGroups gives one empty piece, and int.Parse throws.
                string[] proStrArr = _AffixGroups.Split('|');

                for (int i = 0; i < proStrArr.Length; i++)
                {

                    int  id = int.Parse(proStrArr[i]);
                    // Whatever GetObject returns for the id is added as is. The table is consulted
                    // only on this first read, and the list is not refreshed afterwards.
                    var data = DataManager.GetObject(DataManager.AffixData, id);
                    _affixDataLst.Add(data);
                }
            }
                return _affixDataLst;
            

        }
    }
    #endregion
}
