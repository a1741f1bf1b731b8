/*
 * Holds one AI-defined variable row parsed from a comma-separated line. Init fills the fields from
 * the text, ToString writes them back in the same comma order, GetString writes them
 * tab-separated, and Clone gives a shallow copy.
 */
using System;

public class AISelfDefineVariable : IClassInit<AISelfDefineVariable>, ICloneable
{
    public int AIID
    {
        get
        {
            return _AIID;
        }
        set
        {
            _AIID = value;
        }
    }
    public int UniqueId
    {
        get
        {
            return _UniqueId;
        }
        set
        {
            _UniqueId = value;
        }
    }
        
    public string Name
    {
        get
        {
            return _Name;
        }

        set
        {
           _Name = value;
        }
    }
        
    public int AIVariableType
    {
        get
        {
            return _AIVariableType;
        }

        set
        {
             _AIVariableType = value;
        }
    }
        
    public string Variable
    {
        get
        {
            return _Variable;
        }

        set
        {
            _Variable = value;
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

	/// <summary>
	/// Needs at least six comma fields or indexing throws. An empty AIID, UniqueId or
	/// AIVariableType field leaves that field as it was (0 on a new object), while non-numeric text
	/// makes int.Parse throw. Example: "3,7,hp,1,100,start" gives AIID 3, UniqueId 7, Name hp, type
	/// 1 and Variable 100. A comma inside Variable or Descript shifts the later fields.
	/// </summary>
	public AISelfDefineVariable Init(string _param)
	{
		string[] _dataArray = _param.Split(',');
			
		if(!string.IsNullOrEmpty(_dataArray[0])) _AIID = int.Parse(_dataArray[0]);
		if(!string.IsNullOrEmpty(_dataArray[1])) _UniqueId = int.Parse(_dataArray[1]);
		_Name = _dataArray[2];
		if(!string.IsNullOrEmpty(_dataArray[3])) _AIVariableType = int.Parse(_dataArray[3]);
		_Variable = _dataArray[4];
		_Descript = _dataArray[5];

		return this;
	}

	public override string ToString(){
		return AIID + "," + UniqueId + "," + Name + "," + AIVariableType + "," + Variable + "," + Descript;
	}

	public string GetString()
	{
		return AIID + "\t" + UniqueId + "\t" + Name + "\t" + AIVariableType + "\t" + Variable + "\t" + Descript;
	}

	object ICloneable.Clone()
	{
		return this.Clone();
	}

	public AISelfDefineVariable Clone ()
	{
		return (AISelfDefineVariable)this.MemberwiseClone ();
	}

	private int _AIID;
	private int _UniqueId;
	private string _Name;
	private int _AIVariableType;
	private string _Variable;
	private string _Descript;
}
