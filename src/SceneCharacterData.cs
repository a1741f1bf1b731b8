/*
 * Holds one scene character row of 23 columns. Init fills the backing fields from a
 * comma-separated line, reading the columns into the fields in declaration order, and ToString and
 * GetString write them back in that order with commas or tabs. The properties are plain accessors
 * without checks. Clone returns a memberwise copy; since every field is a number, a boolean, an
 * enum or an immutable string, the copy can be changed without affecting the source.
 */
using System;
using System.Globalization;

using UnityEngine;

[Serializable]
public class SceneCharacterData : ICloneable, IClassInit<SceneCharacterData>
{
	#region 字段
	/// <summary>
	/// Numeric, enum and boolean fields are set by Init only when their column is non-empty; the
	/// four string fields always take their column as is.
	/// </summary>
	private int _Id;
	private int _CharacterId;
	private int _SkinID;
	private string _Name;
	private string _Descript;
	private CharacterType _CharacterType;
	private float _ScaleFactor;
	private float _MoveSpeed;
	private float _MoveAnimaSpeed;
	private int _AIId;
	private int _Level;
	private int _BreakEndureValue;
	private int _Weight;
	private int _AutoSkillWhenZeroHealth;
	private string _TriggerEventWhenSkillComp;
	private string _TriggerEventWhenDie;
	private bool _CanBeAtkWhenDie;
	private bool _Invincible;
	private bool _CanShanShen;
	private bool _TriggerBaoYi;
	private float _DamageFactor;
	private bool _NeedShowHealthBar;
	private float _SafeRange;
	#endregion

	/// <summary>
	/// Leaves every field at its default until Init or the setters fill it.
	/// </summary>
	public SceneCharacterData()
	{
	}

	#region ICloneable
	/// <summary>
	/// The explicit interface method forwards to the typed Clone, so callers holding an ICloneable
	/// and callers holding this type get the same copy.
	/// </summary>
	object ICloneable.Clone()
	{
		return this.Clone();
	}

	/// <summary>
	/// MemberwiseClone copies every field in one step, so fields added to the class are copied too
	/// without editing this method.
	/// </summary>
	public SceneCharacterData Clone()
	{
		return (SceneCharacterData) this.MemberwiseClone();
	}
	#endregion

	#region 属性方法

	public int Id
	{
		get
		{
			return this._Id;
		}
		set
		{
			this._Id = value;
		}

	}

	public int CharacterId
	{
		get
		{
			return this._CharacterId;
		}
		set
		{
			this._CharacterId = value;
		}

	}

	public int SkinID
	{
		get
		{
			return this._SkinID;
		}
		set
		{
			this._SkinID = value;
		}

	}

	public string Name
	{
		get
		{
			return this._Name;
		}
		set
		{
			this._Name = value;
		}

	}

	public string Descript
	{
		get
		{
			return this._Descript;
		}
		set
		{
			this._Descript = value;
		}

	}

	public CharacterType CharacterType
	{
		get
		{
			return this._CharacterType;
		}
		set
		{
			this._CharacterType = value;
		}

	}

	public float ScaleFactor
	{
		get
		{
			return this._ScaleFactor;
		}
		set
		{
			this._ScaleFactor = value;
		}

	}

	public float MoveSpeed
	{
		get
		{
			return this._MoveSpeed;
		}
		set
		{
			this._MoveSpeed = value;
		}

	}

	public float MoveAnimaSpeed
	{
		get
		{
			return this._MoveAnimaSpeed;
		}
		set
		{
			this._MoveAnimaSpeed = value;
		}

	}

	public int AIId
	{
		get
		{
			return this._AIId;
		}
		set
		{
			this._AIId = value;
		}

	}

	public int Level
	{
		get
		{
			return this._Level;
		}
		set
		{
			this._Level = value;
		}

	}

	public int BreakEndureValue
	{
		get
		{
			return this._BreakEndureValue;
		}
		set
		{
			this._BreakEndureValue = value;
		}

	}

	public int Weight
	{
		get
		{
			return this._Weight;
		}
		set
		{
			this._Weight = value;
		}

	}

	public int AutoSkillWhenZeroHealth
	{
		get
		{
			return this._AutoSkillWhenZeroHealth;
		}
		set
		{
			this._AutoSkillWhenZeroHealth = value;
		}

	}

	public string TriggerEventWhenSkillComp
	{
		get
		{
			return this._TriggerEventWhenSkillComp;
		}
		set
		{
			this._TriggerEventWhenSkillComp = value;
		}

	}

	public string TriggerEventWhenDie
	{
		get
		{
			return this._TriggerEventWhenDie;
		}
		set
		{
			this._TriggerEventWhenDie = value;
		}

	}

	public bool CanBeAtkWhenDie
	{
		get
		{
			return this._CanBeAtkWhenDie;
		}
		set
		{
			this._CanBeAtkWhenDie = value;
		}

	}

	public bool Invincible
	{
		get
		{
			return this._Invincible;
		}
		set
		{
			this._Invincible = value;
		}

	}

	public bool CanShanShen
	{
		get
		{
			return this._CanShanShen;
		}
		set
		{
			this._CanShanShen = value;
		}

	}

	public bool TriggerBaoYi
	{
		get
		{
			return this._TriggerBaoYi;
		}
		set
		{
			this._TriggerBaoYi = value;
		}

	}

	public float DamageFactor
	{
		get
		{
			return this._DamageFactor;
		}
		set
		{
			this._DamageFactor = value;
		}

	}

	public bool NeedShowHealthBar
	{
		get
		{
			return this._NeedShowHealthBar;
		}
		set
		{
			this._NeedShowHealthBar = value;
		}

	}

	public float SafeRange
	{
		get
		{
			return this._SafeRange;
		}
		set
		{
			this._SafeRange = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least 23 comma-separated fields; with fewer, indexing throws partway through and
	/// the fields already read stay set. Extra fields are ignored.
	/// </summary>
	public SceneCharacterData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._Id = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._CharacterId = int.Parse(_paramArray[1]);
		}

		if (!string.IsNullOrEmpty( _paramArray[2]))
		{
			this._SkinID = int.Parse(_paramArray[2]);
		}

		// Name and Descript cannot contain commas, since a comma would shift every later column by
		// one.
		this._Name =  _paramArray[3];

		this._Descript =  _paramArray[4];

		// Enum text is converted by Convert2EnumType; an empty column leaves the previous type in
		// place.
		if (!string.IsNullOrEmpty( _paramArray[5]))
		{
			this._CharacterType = _paramArray[5].Convert2EnumType<CharacterType>();
		}

		if (!string.IsNullOrEmpty( _paramArray[6]))
		{
			// float.Parse uses the invariant culture, so a decimal point in the table reads the same
			// under any culture the game runs under.
			this._ScaleFactor = float.Parse(_paramArray[6], CultureInfo.InvariantCulture);
		}

		if (!string.IsNullOrEmpty( _paramArray[7]))
		{
			this._MoveSpeed = float.Parse(_paramArray[7], CultureInfo.InvariantCulture);
		}

		if (!string.IsNullOrEmpty( _paramArray[8]))
		{
			this._MoveAnimaSpeed = float.Parse(_paramArray[8], CultureInfo.InvariantCulture);
		}

		// Empty integer columns keep the field's current value, which is zero on a fresh instance;
		// non-numeric text makes int.Parse throw.
		if (!string.IsNullOrEmpty( _paramArray[9]))
		{
			this._AIId = int.Parse(_paramArray[9]);
		}

		if (!string.IsNullOrEmpty( _paramArray[10]))
		{
			this._Level = int.Parse(_paramArray[10]);
		}

		if (!string.IsNullOrEmpty( _paramArray[11]))
		{
			this._BreakEndureValue = int.Parse(_paramArray[11]);
		}

		if (!string.IsNullOrEmpty( _paramArray[12]))
		{
			this._Weight = int.Parse(_paramArray[12]);
		}

		if (!string.IsNullOrEmpty( _paramArray[13]))
		{
			this._AutoSkillWhenZeroHealth = int.Parse(_paramArray[13]);
		}

		// Event strings are stored unparsed, empty included.
		this._TriggerEventWhenSkillComp =  _paramArray[14];

		this._TriggerEventWhenDie =  _paramArray[15];

		// Boolean.Parse accepts true or false in any letter case with surrounding spaces; other
		// text, such as 1 or 0, throws.
		if (!string.IsNullOrEmpty( _paramArray[16]))
		{
			this._CanBeAtkWhenDie = Boolean.Parse(_paramArray[16]);
		}

		if (!string.IsNullOrEmpty( _paramArray[17]))
		{
			this._Invincible = Boolean.Parse(_paramArray[17]);
		}

		if (!string.IsNullOrEmpty( _paramArray[18]))
		{
			this._CanShanShen = Boolean.Parse(_paramArray[18]);
		}

		if (!string.IsNullOrEmpty( _paramArray[19]))
		{
			this._TriggerBaoYi = Boolean.Parse(_paramArray[19]);
		}

		if (!string.IsNullOrEmpty( _paramArray[20]))
		{
			this._DamageFactor = float.Parse(_paramArray[20], CultureInfo.InvariantCulture);
		}

		if (!string.IsNullOrEmpty( _paramArray[21]))
		{
			this._NeedShowHealthBar = Boolean.Parse(_paramArray[21]);
		}

		if (!string.IsNullOrEmpty( _paramArray[22]))
		{
			this._SafeRange = float.Parse(_paramArray[22], CultureInfo.InvariantCulture);
		}

		return this;
	}

	/// <summary>
	/// Writes the 23 fields in Init's order. Floats here format with the current culture while Init
	/// parses them with the invariant culture, and enums print by name.
	/// </summary>
	public override string ToString()
	{
		return Id + "," + CharacterId + "," + SkinID + "," + Name + "," + Descript + "," + CharacterType + "," + ScaleFactor + "," + MoveSpeed + "," + MoveAnimaSpeed + "," + AIId + "," + Level + "," + BreakEndureValue + "," + Weight + "," + AutoSkillWhenZeroHealth + "," + TriggerEventWhenSkillComp + "," + TriggerEventWhenDie + "," + CanBeAtkWhenDie + "," + Invincible + "," + CanShanShen + "," + TriggerBaoYi + "," + DamageFactor + "," + NeedShowHealthBar + "," + SafeRange;
	}

	/// <summary>
	/// Same fields as ToString, separated by tabs.
	/// </summary>
	public string GetString()
	{
		return Id + "\t" + CharacterId + "\t" + SkinID + "\t" + Name + "\t" + Descript + "\t" + CharacterType + "\t" + ScaleFactor + "\t" + MoveSpeed + "\t" + MoveAnimaSpeed + "\t" + AIId + "\t" + Level + "\t" + BreakEndureValue + "\t" + Weight + "\t" + AutoSkillWhenZeroHealth + "\t" + TriggerEventWhenSkillComp + "\t" + TriggerEventWhenDie + "\t" + CanBeAtkWhenDie + "\t" + Invincible + "\t" + CanShanShen + "\t" + TriggerBaoYi + "\t" + DamageFactor + "\t" + NeedShowHealthBar + "\t" + SafeRange;
	}

}
