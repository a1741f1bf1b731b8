/*
 * Holds one goods entry for the weapon store: a key, a page id, a reward list, a weight, a cost
 * list and a purchase limit. Init reads six comma-separated fields and parses only the key, the id
 * and the weight as numbers. ToString and GetString write the six values in column order.
 */
using UnityEngine;


// 武器商品表
// KEYID	编号	奖励	权重	购买条件	次数
// INT	INT	ARRAY-INT	ARRAY-INT	ARRAY-INT	ARRAY-INT	

[ReadOnly("文件", @"武器商品.csv")]
public class WeaponStoreItemData : IClassInit<WeaponStoreItemData>
{
    /// <summary>
    /// The key comes from column 0, and Id comes from column 1.
    /// </summary>
    private int _KeyID;

    private int _Id; ///<页面编号

    /// <summary>
    /// Rewards, Cost and LimitBuyCount hold the raw cell text; this class does not split them.
    /// </summary>
    private string _Rewards; ///<奖励列表

    private int _Weight; ///<权重

    private string _Cost; ///<消费列表

    private string _LimitBuyCount; ///<限购次数

		#region IIndex Members
    public int KeyID
    {
        get{ return _KeyID; }
				set{ _KeyID = value; }
    }

    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public string Rewards
    {
        get{ return _Rewards; }
				set{ _Rewards = value; }
    }

    public int Weight
    {
        get{ return _Weight; }
				set{ _Weight = value; }
    }

    public string Cost
    {
        get{ return _Cost; }
				set{ _Cost = value; }
    }

    public string LimitBuyCount
    {
        get{ return _LimitBuyCount; }
				set{ _LimitBuyCount = value; }
    }

		#endregion

    #region ICsv Members

    public WeaponStoreItemData Init(string _param)
    {
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _KeyID = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _Id = int.Parse(strArray[1]);
        _Rewards = strArray[2];
        // Weight is parsed as one int, so the cell must hold a single number. A cell with more
        // than one number makes int.Parse throw.
        if (!string.IsNullOrEmpty(strArray[3]))
            _Weight = int.Parse(strArray[3]);
        _Cost = strArray[4];
        _LimitBuyCount = strArray[5];
        return this;
    }

    public override string ToString()
    {
        return KeyID + "," + Id + "," + Rewards + "," + Weight + "," + Cost + "," + LimitBuyCount;
    }

    public string GetString()
    {
        return KeyID + "\t" + Id + "\t" + Rewards + "\t" + Weight + "\t" + Cost + "\t" + LimitBuyCount;
    }

    #endregion
}
