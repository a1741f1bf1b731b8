/*
 * Holds one row of an accessory evolution table, parsed from four comma-separated fields by Init
 * and written back in that order by ToString or GetString.
 */
using System;

public class AccessroyRevolution: IClassInit<AccessroyRevolution>
{
    #region Fields
    private Int32 _ID;
    private Int32 _AssociatedID;
    private String _EvolveResource;

    private Int32 _CostMoney;
  
    #endregion

    #region Property
    public Int32 ID { get { return _ID; } set { _ID = value; } }
    public Int32 AssociatedID { get { return _AssociatedID; } set { _AssociatedID = value; } }

    public String EvolveResource { get { return _EvolveResource; } set { _EvolveResource = value; } }
    public Int32 CostMoney { get { return _CostMoney; } set { _CostMoney = value; } }

    #endregion

    #region Methods
    
      //初始化数据
    public AccessroyRevolution Init(string _param)
    {
        // Fields 0, 1 and 3 are numeric and keep their previous value when blank. EvolveResource
        // at index 2 is taken as raw text, so it cannot contain a comma.
        string[] sArray = _param.Split(',');
        if (!String.IsNullOrEmpty(sArray[0]))
        {
            _ID = Int32.Parse(sArray[0]);
        }
        if (!String.IsNullOrEmpty(sArray[1]))
        {
            _AssociatedID = Int32.Parse(sArray[1]);
        }
        _EvolveResource = sArray[2];
        if (!String.IsNullOrEmpty(sArray[3]))
        {
            _CostMoney = Int32.Parse(sArray[3]);
        }
        return this;
    }

    public override string ToString()
    {
        // Blank numeric columns come back as 0 on a fresh object.
        return ID + "," + AssociatedID + "," + EvolveResource + "," + CostMoney ;
    }
    public string GetString()
    {
        return ID + "\t" + AssociatedID + "\t" + EvolveResource + "\t" + CostMoney ;
    }
    #endregion
}
