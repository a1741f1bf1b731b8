/*
 * Holds one base output row read from a comma-separated line by Init and written back in the same
 * column order by ToString and GetString.
 */
using System;

using UnityEngine;

public class ShakeBaseOutData : IClassInit<ShakeBaseOutData>
{
	#region 字段
	private int _ID;
	private int _TreeLevel;
	private string _CharacterLevel;
	/// <summary>
	/// Kept as EncryptInt; the int BaseOutPut property and Init convert to and from it implicitly,
	/// so callers only see int.
	/// </summary>
	private EncryptInt _BaseOutPut;
	#endregion

	public ShakeBaseOutData()
	{
	}

	#region 属性方法

	public int ID
	{
		get
		{
			return this._ID;
		}
		set
		{
			this._ID = value;
		}

	}

	public int TreeLevel
	{
		get
		{
			return this._TreeLevel;
		}
		set
		{
			this._TreeLevel = value;
		}

	}

	public string CharacterLevel
	{
		get
		{
			return this._CharacterLevel;
		}
		set
		{
			this._CharacterLevel = value;
		}

	}

	public int BaseOutPut
	{
		get
		{
			return this._BaseOutPut;
		}
		set
		{
			this._BaseOutPut = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least four fields. CharacterLevel is stored as raw text, and empty numeric columns
	/// keep their current values.
	/// </summary>
	public ShakeBaseOutData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._ID = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._TreeLevel = int.Parse(_paramArray[1]);
		}

		this._CharacterLevel =  _paramArray[2];

		if (!string.IsNullOrEmpty( _paramArray[3]))
		{
			this._BaseOutPut = int.Parse(_paramArray[3]);
		}

		return this;
	}

	public override string ToString()
	{
		return ID + "," + TreeLevel + "," + CharacterLevel + "," + BaseOutPut;
	}

	public string GetString()
	{
		return ID + "\t" + TreeLevel + "\t" + CharacterLevel + "\t" + BaseOutPut;
	}

}
