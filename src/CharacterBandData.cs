/*
 * Holds one row of a character-band table parsed from a comma-separated line, together with views
 * derived from it and checks on how much of it the user has collected. Init fills the nine raw
 * columns. The list, array and dictionary properties split those raw strings on first read and
 * then keep the result. CountPercentum, IsCollectFinish and IsCollect test the band's character
 * ids against the card dictionary of ProxyUser.Instance's logged-in user. CharacterBandTypeData is
 * a separate two-column row built the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class CharacterBandData : IClassInit<CharacterBandData>, IComparable<CharacterBandData>
{
	private int _ID;
	public int ID
	{
		get { return _ID; }
		set { _ID = value; }
	}
	private int _Sequence;
	public int Sequence
	{
		get { return _Sequence; }
		set { _Sequence = value; }
	}
	private int _BandType;
	public int BandType
	{
		get { return _BandType; }
		set { _BandType = value; }
	}
	private string _CharacterGroup;
	public string CharacterGroup
	{
		get { return _CharacterGroup; }
		set { _CharacterGroup = value; }
	}
	private string _EventName;
	public string EventName
	{
		get { return _EventName; }
		set { _EventName = value; }
	}
	private string _BandRewardS;
	public string BandRewardS
	{
		get { return _BandRewardS; }
		set { _BandRewardS = value; }
	}
	private string _BandDescribe;
	public string BandDescribe
	{
		get { return _BandDescribe; }
		set { _BandDescribe = value; }
	}
	private string _AttributeType;
	public string AttributeType
	{
		get { return _AttributeType; }
		set { _AttributeType = value; }
	}
	private string _BandAttribute;
	public string BandAttribute
	{
		get { return _BandAttribute; }
		set { _BandAttribute = value; }
	}

	/// <summary>
	/// Needs at least nine cells, because fewer throws IndexOutOfRangeException. An empty numeric
	/// cell leaves its field as it was, and a non-numeric one makes Int32.Parse throw.
	/// </summary>
	public CharacterBandData Init(string _param)
	{
		String[] t_valuses = _param.Split(",".ToCharArray());
		if (!string.IsNullOrEmpty(t_valuses[0]))
		{
			this._ID = Int32.Parse(t_valuses[0]);
		}
		if (!string.IsNullOrEmpty(t_valuses[1]))
		{
			this._Sequence = Int32.Parse(t_valuses[1]);
		}
		if (!string.IsNullOrEmpty(t_valuses[2]))
		{
			this._BandType = Int32.Parse(t_valuses[2]);
		}
		this._CharacterGroup = t_valuses[3];
		this._EventName = t_valuses[4];
		this._BandRewardS = t_valuses[5];
		this._BandDescribe = t_valuses[6];
		this._AttributeType = t_valuses[7];
		this._BandAttribute = t_valuses[8];
		return this;
	}

	/// <summary>
	/// Uses Init's column order, so the text reads back through Init as long as no string column
	/// holds a comma.
	/// </summary>
	public override string ToString()
	{
		return this.ID + "," +
				this.Sequence + "," +
				this.BandType + "," +
				this.CharacterGroup + "," +
				this.EventName + "," +
				this.BandRewardS + "," +
				this.BandDescribe + "," +
				this.AttributeType + "," +
				this.BandAttribute;
	}

	public string GetString()
	{
		return this.ID + "\t" +
				this.Sequence + "\t" +
				this.BandType + "\t" +
				this.CharacterGroup + "\t" +
				this.EventName + "\t" +
				this.BandRewardS + "\t" +
				this.BandDescribe + "\t" +
				this.AttributeType + "\t" +
				this.BandAttribute;
	}

	/// <summary>
	/// These caches fill on the first read of the matching property, and setting the raw string
	/// properties afterwards does not reset them.
	/// </summary>
	protected List<int> characterGroupList;
	protected List<string> bandRewardList;
	protected int[] attributeTypes;
	protected IList<BandAttribute> bandAttributeList;
	protected Dictionary<int, int> itemIdNumDict;

	#region Options

	public List<int> CharacterGroupList { 
		get 
		{
			if (characterGroupList == null)
			{
				characterGroupList = Util.GetIntLstFromString(CharacterGroup, ';');
			}
			return characterGroupList;
		}
	}

	public List<string> BandRewardList { 
		get
		{
			if (bandRewardList == null)
			{
				string[] array = Util.GetStringArrayFromString(BandRewardS, '|');
				bandRewardList = array.ToDynList<string>();
			}
			return bandRewardList;
		}
	}

	public int[] AttributeTypes
	{
		get
		{
			if (attributeTypes == null)
			{
				attributeTypes = Util.GetIntArrayFromString(AttributeType, '|');
			}
			return attributeTypes;
		}
	}

	/// <summary>
	/// Parses each '|'-separated segment with BandAttribute.TryParse. A segment that fails is
	/// logged along with the whole raw string and left out, so the list can be shorter than the
	/// number of segments.
	/// </summary>
	public IList<BandAttribute> BandAttributeList {
		get
		{
			if (bandAttributeList == null) {
				bandAttributeList = new List<BandAttribute>();

				var strArr = Util.GetStringArrayFromString(BandAttribute, '|').ToDynList<string>();
				for (int i = 0, count = strArr.Count; i < count; i++)
				{
					BandAttribute band = new BandAttribute();
					if (band.TryParse(strArr[i]))
					{
						bandAttributeList.Add(band);
					}
					else
					{
						Debug.LogError(string.Format("侠缘属性加成配置出错: {0}", this.BandAttribute));
					}
				}
			}
			return bandAttributeList;
		}
	}

	/// <summary>
	/// Reads no field of this row and only splits its argument on ';'.
	/// </summary>
	public int[] GetBandAttribute(string _str)
	{
		return Util.GetIntArrayFromString(_str, ';');
	}

	/// <summary>
	/// Each reward entry must read "itemId;num"; for example, "1001;5" splits into "1001" and "5".
	/// An entry without ';' throws, and so does a repeated item id in Dictionary.Add, which leaves
	/// the cache partly filled.
	/// </summary>
	public Dictionary<int, int> ItemIdNumDict
	{
		get {
			if (itemIdNumDict == null)
			{
				itemIdNumDict = new Dictionary<int, int>();

				for (int i = 0; i < BandRewardList.Count; ++i) {
					String[] t_values = BandRewardList[i].Split(";".ToCharArray());
					EncryptInt itemId = (EncryptInt)Int32.Parse(t_values[0]);
					EncryptInt num = (EncryptInt)Int32.Parse(t_values[1]);
					itemIdNumDict.Add(itemId, num);
				}
			}
			return itemIdNumDict;
		}
	}

	/// <summary>
	/// Formats owned/total. Owning 2 of 3 puts the first tag around the 2, and owning 3 of 3 uses
	/// the second. An empty group gives 0/0 with the second tag.
	/// </summary>
	public string CountPercentum(bool _isRich = true)
	{
		int count = 0;
		for (int i = 0; i < CharacterGroupList.Count; ++i)
		{
			if (IsCollect(CharacterGroupList[i]))
				++count;
		}
		
		StringBuilder sb = new StringBuilder ();
		if (_isRich)
		{
			// Reading the field directly works because the loop condition above has already called
			// the CharacterGroupList getter, which fills it.
			if (count != characterGroupList.Count)
				sb.AppendFormat("[a12828]{0}[-][63403AFF]/{1}[-]", count, characterGroupList.Count);
			else
				sb.AppendFormat("[008058]{0}[-][63403AFF]/{1}[-]", count, characterGroupList.Count);
		} else {
			sb.AppendFormat("{0}/{1}", count, characterGroupList.Count);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Returns true for an empty group.
	/// </summary>
	public bool IsCollectFinish()
	{
		for (int i = 0; i < CharacterGroupList.Count; ++i)
		{
			if (!IsCollect(CharacterGroupList[i]))
				return false;
		}
		return true;
	}

	public bool IsCollect(int _characterCardId)
	{
		return ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_characterCardId);
	}

	/// <summary>
	/// Sorts bands by ascending Sequence. A null other throws NullReferenceException.
	/// </summary>
	public int CompareTo(CharacterBandData other) {
		return Sequence.CompareTo(other.Sequence);
	}
	
	#endregion
}

public class CharacterBandTypeData : IClassInit<CharacterBandTypeData>
{
	private int _Id;
	public int Id
	{
		get { return _Id; }
		set { _Id = value; }
	}
	private string _TypeName;
	public string TypeName
	{
		get { return _TypeName; }
		set { _TypeName = value; }
	}

	public CharacterBandTypeData Init(string _param)
	{
		String[] t_valuses = _param.Split(",".ToCharArray());
		if (!string.IsNullOrEmpty(t_valuses[0]))
		{
			this._Id = Int32.Parse(t_valuses[0]);
		}
		this._TypeName = t_valuses[1];
		return this;
	}

	public override string ToString()
	{
		return this.Id + "," + 
				this.TypeName;
	}

	public string GetString()
	{
		return this.Id + "\t" + 
				this.TypeName;
	}
}
