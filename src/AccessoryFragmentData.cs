/*
 * Holds one row of the fragment table, keyed by ItemId. Init builds it from a four-field
 * comma-separated string, and ToString or GetString write it back in the same order.
 */
using System;
/******************************************************
文件：资源名称_数据库_碎片合成表 (Item_Fragment)
功能：<data>
			<concls name="资源ID" type="int" for="Key"/>
			<concls name=" 武备碎片名称" type="string" for="Value1"/>
			<concls name="材料对应ID$材料对应数量" type="string" for="Value1"/>
			<concls name="需求数量" type="int" for="Value1"/>
		</data>
********************************************************/

public class AccessoryFragmentData : IClassInit<AccessoryFragmentData>
{
    #region Fields
    private EncryptInt _ItemId;
    private String _AsyFragment;
    private String _Id;
    private EncryptInt _DecomposeOrders;
    #endregion
    #region Property
    
    public int ItemId { get { return _ItemId; } set { _ItemId = value; } }
    public string AsyFragment { get { return _AsyFragment; } set { _AsyFragment = value; } }
    /// <summary>
    /// Id is kept as raw text rather than a number, so any separators inside it must differ from
    /// the comma that splits the row.
    /// </summary>
    public string Id { get { return _Id; } set { _Id = value; } }
    public int DecomposeOrders { get { return _DecomposeOrders; } set { _DecomposeOrders = value; } }
    #endregion
    #region Methods
    
    //初始化数据
    public AccessoryFragmentData Init(string _param)
    {
        // Needs at least four fields. A blank numeric field leaves ItemId or DecomposeOrders
        // unchanged.
        string[] sArray = _param.Split(',');
        if (!string.IsNullOrEmpty(sArray[0]))
        {
            _ItemId = int.Parse(sArray[0]);
        }
        _AsyFragment = sArray[1];
        _Id = sArray[2];
        if (!string.IsNullOrEmpty(sArray[3]))
        {
            _DecomposeOrders = int.Parse(sArray[3]);
        }
        return this;
    }

    public override string ToString()
    {
        return ItemId + "," + AsyFragment + "," + Id + "," + DecomposeOrders;
    }
    public string GetString()
    {
        return ItemId + "\t" + AsyFragment + "\t" + Id + "\t" + DecomposeOrders;
    }
    #endregion
}
