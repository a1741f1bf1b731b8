/*
 * Holds one row of the weapon skin table: a position number, a resource name, an exclusive-weapon
 * field and a weapon name. Init reads four comma-separated fields. ToString and GetString write
 * them back in the same order.
 */
using UnityEngine;


[ReadOnly("文件", @"武器皮膚.csv")]
public class WeaponSoul : IClassInit<WeaponSoul>
{
    private int _ID; ///<位置编号

    private string _WeaponPic; ///<枪械资源名

    /// <summary>
    /// The label describes a yes-or-no choice, but the value is an int parsed from column 2. A
    /// blank cell leaves it at 0 on a new instance.
    /// </summary>
    private int _ExclusiveWeaponId; ///<是否创造专武

    private string _Weapon; ///<创造的专武名

		#region IIndex Members
    public int ID
    {
        get{ return _ID; }
				set{ _ID = value; }
    }

    public string WeaponPic
    {
        get{ return _WeaponPic; }
				set{ _WeaponPic = value; }
    }

    public int ExclusiveWeaponId
    {
        get{ return _ExclusiveWeaponId; }
				set{ _ExclusiveWeaponId = value; }
    }

    public string Weapon
    {
        get{ return _Weapon; }
				set{ _Weapon = value; }
    }

		#endregion

    #region ICsv Members

    public WeaponSoul Init(string _param)
    {
        // Fewer than four fields make indexing throw. The two text columns are copied verbatim.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _ID = int.Parse(strArray[0]);
        _WeaponPic = strArray[1];
        if (!string.IsNullOrEmpty(strArray[2]))
            _ExclusiveWeaponId = int.Parse(strArray[2]);
        _Weapon = strArray[3];
        return this;
    }

    public override string ToString()
    {
        return ID + "," + WeaponPic + "," + ExclusiveWeaponId + "," + Weapon;
    }

    public string GetString()
    {
        return ID + "\t" + WeaponPic + "\t" + ExclusiveWeaponId + "\t" + Weapon;
    }

    #endregion
}
