/*
 * Holds one row of a fifteen-column comma-separated table describing a street: ids and type, a
 * prefab name, minimum and maximum spacing, minimum and maximum Y, a starting X, an initial
 * generation count, two speeds, two flags and a music name. Init parses a line into the fields,
 * and ToString and GetString write them back with commas or tabs. Clone gives an independent copy
 * of the row. Nothing is derived or cached, so each property reads and writes its field directly.
 */
using System;
using System.Globalization;

public class StreetData : ICloneable, IClassInit<StreetData>
{
    private int _Id;
    private int _StreetId;
    private int _Type;
    private string _Prefab;
    private float _MinSpacing;
    private float _MaxSpacing;
    private float _MinY;
    private float _MaxY;
    private float _InitX;
    private int _InitGenerates;
    private float _MoveSpeed;
    private float _MoveSpeedY;
    /// <summary>
    /// MoveSelf and IsDynamic come from bool.Parse and stay false on a new instance when their
    /// column is empty.
    /// </summary>
    private bool _MoveSelf;
    private string _Music;
    private bool _IsDynamic;

    public StreetData()
    {

    }

    /// <summary>
    /// Explicit ICloneable implementation that forwards to the typed Clone, so callers using the
    /// interface get the same copy, typed as object.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone copies every field. Each field is a value type or an immutable string, so
    /// changing the copy through its setters leaves the original unchanged.
    /// </summary>
    public StreetData Clone()
    {
        return (StreetData)this.MemberwiseClone();
    }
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
    public int StreetId
    {
        get
        {
            return _StreetId;
        }
        set
        {
            _StreetId = value;
        }

    }
    public int Type
    {
        get
        {
            return _Type;
        }
        set
        {
            _Type = value;
        }

    }
    public string Prefab
    {
        get
        {
            return _Prefab;
        }
        set
        {
            _Prefab = value;
        }

    }
    public float MinSpacing
    {
        get
        {
            return _MinSpacing;
        }
        set
        {
            _MinSpacing = value;
        }

    }
    public float MaxSpacing
    {
        get
        {
            return _MaxSpacing;
        }
        set
        {
            _MaxSpacing = value;
        }

    }
    public float MinY
    {
        get
        {
            return _MinY;
        }
        set
        {
            _MinY = value;
        }

    }
    public float MaxY
    {
        get
        {
            return _MaxY;
        }
        set
        {
            _MaxY = value;
        }

    }
    public float InitX
    {
        get
        {
            return _InitX;
        }
        set
        {
            _InitX = value;
        }

    }
    public int InitGenerates
    {
        get
        {
            return _InitGenerates;
        }
        set
        {
            _InitGenerates = value;
        }

    }
    public float MoveSpeed
    {
        get
        {
            return _MoveSpeed;
        }
        set
        {
            _MoveSpeed = value;
        }

    }
    public float MoveSpeedY
    {
        get
        {
            return _MoveSpeedY;
        }
        set
        {
            _MoveSpeedY = value;
        }

    }
    public bool MoveSelf
    {
        get
        {
            return _MoveSelf;
        }
        set
        {
            _MoveSelf = value;
        }

    }
    public string Music
    {
        get
        {
            return _Music;
        }
        set
        {
            _Music = value;
        }

    }
    public bool IsDynamic
    {
        get
        {
            return _IsDynamic;
        }
        set
        {
            _IsDynamic = value;
        }

    }

    /// <summary>
    /// Needs at least fifteen columns, or indexing v throws, and extra columns are ignored. Empty
    /// numeric or flag columns leave their fields unchanged, while Prefab and Music take the column
    /// text as it is, empty included. For example, a fifth column of "2.5" sets MinSpacing to 2.5.
    /// </summary>
    public StreetData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        if (!string.IsNullOrEmpty(v[1]))
        {
            _StreetId = int.Parse(v[1]);
        }
        if (!string.IsNullOrEmpty(v[2]))
        {
            _Type = int.Parse(v[2]);
        }
        _Prefab = v[3];
        if (!string.IsNullOrEmpty(v[4]))
        {
            // float.Parse uses the invariant culture, so a value like "1.5" reads the same under
            // any locale. A comma inside a value would still break the column split.
            _MinSpacing = float.Parse(v[4], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[5]))
        {
            _MaxSpacing = float.Parse(v[5], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[6]))
        {
            _MinY = float.Parse(v[6], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[7]))
        {
            _MaxY = float.Parse(v[7], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[8]))
        {
            _InitX = float.Parse(v[8], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[9]))
        {
            // Integer columns use int.Parse with the current culture, unlike the float columns.
            _InitGenerates = int.Parse(v[9]);
        }
        if (!string.IsNullOrEmpty(v[10]))
        {
            _MoveSpeed = float.Parse(v[10], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[11]))
        {
            _MoveSpeedY = float.Parse(v[11], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(v[12]))
        {
            // bool.Parse accepts "True" or "false" in any letter case and throws on other text
            // such as "1", so the flag columns must hold those words.
            _MoveSelf = bool.Parse(v[12]);
        }
        _Music = v[13];
        if (!string.IsNullOrEmpty(v[14]))
        {
            _IsDynamic = bool.Parse(v[14]);
        }
        return this;
    }
    public override string ToString()
    {
        // Floats and bools go through their default string forms, for example "1.5" and "True".
        // Init parses floats with the invariant culture, so they read back only where the current
        // culture writes a dot as the decimal separator.
        return Id + "," + StreetId + "," + Type + "," + Prefab + "," + MinSpacing + "," + MaxSpacing + "," + MinY + "," + MaxY + "," + InitX + "," + InitGenerates + "," + MoveSpeed + "," + MoveSpeedY + "," + MoveSelf + "," + Music + "," + IsDynamic;
    }
    /// <summary>
    /// Same columns and formatting as ToString, separated by tabs instead of commas. A comma set
    /// into Prefab or Music through its setter therefore does not shift later columns here.
    /// </summary>
    public string GetString()
    {
        return Id + "\t" + StreetId + "\t" + Type + "\t" + Prefab + "\t" + MinSpacing + "\t" + MaxSpacing + "\t" + MinY + "\t" + MaxY + "\t" + InitX + "\t" + InitGenerates + "\t" + MoveSpeed + "\t" + MoveSpeedY + "\t" + MoveSelf + "\t" + Music + "\t" + IsDynamic;
    }
}
