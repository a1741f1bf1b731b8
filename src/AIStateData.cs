/*
 * Holds one AI state row parsed from an eleven-field comma-separated line. Init fills the fields
 * in column order, ToString writes them back in that order with commas, GetString does the same
 * with tabs, and Clone makes a shallow copy. The transition, condition and position columns stay
 * as raw strings and are not split here.
 */
using System;

public class AIStateData : IClassInit<AIStateData>, ICloneable
{
    public int Id
    {
        get
        {
            return _Id;
        }
        set
        {
           _Id = value;
        }
    }
        
    public int AIId
    {
        get
        {
            return _AIId;
        }
        set
        {
            _AIId = value;
        }
    }
        
    public int StateType
    {
        get
        {
             return _StateType;
        }
        set {
             _StateType = value;
        }

    }
        
    public string StateParam
    {
        get
        {
            return _StateParam;
        }
        set
        {
            _StateParam = value;
        }
    }
        
    public string ToStateIds
    {
        get
        {
            return _ToStateIds;
        }

        set
        {
            _ToStateIds = value;
        }
    }
        
    public string ConditionTypes
    {
        get
        {
            return _ConditionTypes;
        }

        set
        {
            _ConditionTypes = value;
        }
    }
        
    public string ConditionParams
    {
        get
        {
            return _ConditionParams;
        }

        set
        {
            _ConditionParams = value;
        }
    }
        
    public string Position
    {
        get
        {
            return _Position;
        }
        set
        {
            _Position = value;
        }
    }
        
    public string Descript
    {
        get
        {
            return _Descript;
        }

        set
        {
            _Descript = value;
        }
    }
        
    public string ConditionPos
    {
        get
        {
            return _ConditionPos;
        }

        set
        {
            _ConditionPos = value;
        }
    }
        
    public string AIName
    {
        get
        {
            return _AIName;
        }

        set
        {
            _AIName = value;
        }
    }

	/// <summary>
	/// Requires at least eleven fields after splitting on commas, or indexing throws; extra fields
	/// are ignored. An empty Id, AIId or StateType keeps its current value (0 on a new object), and
	/// non-numeric text makes int.Parse throw. Because the whole line is split on commas, no string
	/// column can hold a comma, so list values such as ToStateIds need some other separator inside
	/// their field.
	/// </summary>
	public AIStateData Init(string _param)
	{
		string[] _dataArray = _param.Split(',');
			
		if(!string.IsNullOrEmpty(_dataArray[0])) _Id = int.Parse(_dataArray[0]);
		if(!string.IsNullOrEmpty(_dataArray[1])) _AIId = int.Parse(_dataArray[1]);
		if(!string.IsNullOrEmpty(_dataArray[2])) _StateType = int.Parse(_dataArray[2]);
		StateParam = _dataArray[3];
		ToStateIds = _dataArray[4];
		ConditionTypes = _dataArray[5];
		ConditionParams = _dataArray[6];
		Position = _dataArray[7];
		Descript = _dataArray[8];
		ConditionPos = _dataArray[9];
		AIName = _dataArray[10];

		return this;
	}

	/// <summary>
	/// Produces the same column order Init reads, so Init(x.ToString()) rebuilds an equal row as
	/// long as no string field contains a comma; a null string field becomes empty text.
	/// </summary>
	public override string ToString(){
		return Id + "," + AIId + "," + StateType + "," + StateParam + "," + ToStateIds + "," + ConditionTypes + "," + ConditionParams + "," + Position + "," + Descript + "," + ConditionPos + "," + AIName;
	}

	public string GetString()
	{
		return Id + "\t" + AIId + "\t" + StateType + "\t" + StateParam + "\t" + ToStateIds + "\t" + ConditionTypes + "\t" + ConditionParams + "\t" + Position + "\t" + Descript + "\t" + ConditionPos + "\t" + AIName;
	}

	object ICloneable.Clone()
	{
		return this.Clone();
	}

	public AIStateData Clone ()
	{
		return (AIStateData)this.MemberwiseClone ();
	}

	private int _Id;
	private int _AIId;
	private int _StateType;
	private string _StateParam;
	private string _ToStateIds;
	private string _ConditionTypes;
	private string _ConditionParams;
	private string _Position;
	private string _Descript;
	private string _ConditionPos;
	private string _AIName;
}
