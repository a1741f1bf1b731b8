/*
 * Holds one row of a character table. Init splits a comma-separated line into 26 cells and parses
 * each one, in fixed column order, into an int, bool, float, enum or raw string field. ToString
 * and GetString write the same fields back in that order, joined by commas and by tabs
 * respectively. The class keeps no derived state: every property is a plain backing field that
 * Init or a caller sets.
 */
using System;
using System.Globalization;

/// <summary>
/// 角色
/// </summary>
public class CharacterData : IClassInit<CharacterData>
{
    private int _Id;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }
    private string _Name;
    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }
    private CharacterType2 _CharacterType2;
    public CharacterType2 CharacterType2
    {
        get { return _CharacterType2; }
        set { _CharacterType2 = value; }
    }
    private bool _IsObstacle;
    public bool IsObstacle
    {
        get { return _IsObstacle; }
        set { _IsObstacle = value; }
    }
    private bool _CanBeCaught;
    public bool CanBeCaught
    {
        get { return _CanBeCaught; }
        set { _CanBeCaught = value; }
    }
    private int _BanRotate;
    public int BanRotate
    {
        get { return _BanRotate; }
        set { _BanRotate = value; }
    }
    private bool _HaveCollider;
    public bool HaveCollider
    {
        get { return _HaveCollider; }
        set { _HaveCollider = value; }
    }
    private bool _CanStop;
    public bool CanStop
    {
        get { return _CanStop; }
        set { _CanStop = value; }
    }
    private bool _IsStatic;
    public bool IsStatic
    {
        get { return _IsStatic; }
        set { _IsStatic = value; }
    }
    private bool _HaveAnimation;
    public bool HaveAnimation
    {
        get { return _HaveAnimation; }
        set { _HaveAnimation = value; }
    }
    private bool _HaveDieAnimation;
    public bool HaveDieAnimation
    {
        get { return _HaveDieAnimation; }
        set { _HaveDieAnimation = value; }
    }
    private float _DisTimeDieAnima;
    public float DisTimeDieAnima
    {
        get { return _DisTimeDieAnima; }
        set { _DisTimeDieAnima = value; }
    }
    private string _Q_HeadAnim;
    public string Q_HeadAnim
    {
        get { return _Q_HeadAnim; }
        set { _Q_HeadAnim = value; }
    }
    private float _DefaultScale;
    public float DefaultScale
    {
        get { return _DefaultScale; }
        set { _DefaultScale = value; }
    }
    private int _DefaultWeapon;
    public int DefaultWeapon
    {
        get { return _DefaultWeapon; }
        set { _DefaultWeapon = value; }
    }
    private int _DefaultSkin;
    public int DefaultSkin
    {
        get { return _DefaultSkin; }
        set { _DefaultSkin = value; }
    }
    private string _SkinIDs;
    public string SkinIDs
    {
        get { return _SkinIDs; }
        set { _SkinIDs = value; }
    }
    private float _JiFenSaiRadioAttack;
    public float JiFenSaiRadioAttack
    {
        get { return _JiFenSaiRadioAttack; }
        set { _JiFenSaiRadioAttack = value; }
    }
    private float _JiFenSaiRadioDefence;
    public float JiFenSaiRadioDefence
    {
        get { return _JiFenSaiRadioDefence; }
        set { _JiFenSaiRadioDefence = value; }
    }
    private float _JiFenSaiRadioHealth;
    public float JiFenSaiRadioHealth
    {
        get { return _JiFenSaiRadioHealth; }
        set { _JiFenSaiRadioHealth = value; }
    }
    private int _CaveRushFakeSceneCharacterID;
    public int CaveRushFakeSceneCharacterID
    {
        get { return _CaveRushFakeSceneCharacterID; }
        set { _CaveRushFakeSceneCharacterID = value; }
    }
    private bool _IsShowInWuGong;
    public bool IsShowInWuGong
    {
        get { return _IsShowInWuGong; }
        set { _IsShowInWuGong = value; }
    }
    private CharQuality _CharacterQuality;
    public CharQuality CharacterQuality
    {
        get { return _CharacterQuality; }
        set { _CharacterQuality = value; }
    }
    private int _BeHitLevel;
    public int BeHitLevel
    {
        get { return _BeHitLevel; }
        set { _BeHitLevel = value; }
    }
    private int _ForceLandingValue;
    public int ForceLandingValue
    {
        get { return _ForceLandingValue; }
        set { _ForceLandingValue = value; }
    }
    private int _ForceLandingValuePVP;
    public int ForceLandingValuePVP
    {
        get { return _ForceLandingValuePVP; }
        set { _ForceLandingValuePVP = value; }
    }

    /// <summary>
    /// Needs at least 26 cells, indices 0 to 25, and ignores any extra cells. With fewer cells the
    /// first missing index throws IndexOutOfRangeException, and the fields before it already hold
    /// the new values.
    /// </summary>
    public CharacterData Init(string _param)
    {
        String[] t_valuses = _param.Split(",".ToCharArray());
        // A typed column is parsed only when its cell is non-empty, so an empty cell leaves the
        // field as it was. On a fresh instance that is 0, false or the enum default; when Init
        // runs again on the same object it is the previous row's value.
        if (!string.IsNullOrEmpty(t_valuses[0]))
        {
            this._Id = Int32.Parse(t_valuses[0]);
        }
        // Name is stored as-is, so an empty cell gives an empty string, not null.
        this._Name = t_valuses[1];
        if (!string.IsNullOrEmpty(t_valuses[2]))
        {
            // Enum columns go through Ex.Convert2EnumType, so the cell text must be something that
            // method accepts.
            this._CharacterType2 = Ex.Convert2EnumType<CharacterType2>(t_valuses[2]);
        }
        if (!string.IsNullOrEmpty(t_valuses[3]))
        {
            // Boolean.Parse accepts only "true" or "false" in any letter case, with surrounding
            // whitespace allowed. "1", "0" or "yes" throw FormatException, which aborts the rest
            // of the row.
            this._IsObstacle = Boolean.Parse(t_valuses[3]);
        }
        if (!string.IsNullOrEmpty(t_valuses[4]))
        {
            this._CanBeCaught = Boolean.Parse(t_valuses[4]);
        }
        if (!string.IsNullOrEmpty(t_valuses[5]))
        {
            // BanRotate is an int column, not a bool, so a cell like "1" is valid here but would
            // throw in the bool columns around it.
            this._BanRotate = Int32.Parse(t_valuses[5]);
        }
        if (!string.IsNullOrEmpty(t_valuses[6]))
        {
            this._HaveCollider = Boolean.Parse(t_valuses[6]);
        }
        if (!string.IsNullOrEmpty(t_valuses[7]))
        {
            this._CanStop = Boolean.Parse(t_valuses[7]);
        }
        if (!string.IsNullOrEmpty(t_valuses[8]))
        {
            this._IsStatic = Boolean.Parse(t_valuses[8]);
        }
        if (!string.IsNullOrEmpty(t_valuses[9]))
        {
            this._HaveAnimation = Boolean.Parse(t_valuses[9]);
        }
        if (!string.IsNullOrEmpty(t_valuses[10]))
        {
            this._HaveDieAnimation = Boolean.Parse(t_valuses[10]);
        }
        if (!string.IsNullOrEmpty(t_valuses[11]))
        {
            // float.Parse uses the invariant culture, so "0.5" reads the same under any locale;
            // commas inside the cell would break the column split.
            this._DisTimeDieAnima = float.Parse(t_valuses[11], CultureInfo.InvariantCulture);
        }
        // Q_HeadAnim is kept as raw text, including when the cell is empty.
        this._Q_HeadAnim = t_valuses[12];
        if (!string.IsNullOrEmpty(t_valuses[13]))
        {
            this._DefaultScale = float.Parse(t_valuses[13], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(t_valuses[14]))
        {
            // Int32.Parse takes plain digits with an optional sign; "1.0" throws FormatException.
            this._DefaultWeapon = Int32.Parse(t_valuses[14]);
        }
        if (!string.IsNullOrEmpty(t_valuses[15]))
        {
            this._DefaultSkin = Int32.Parse(t_valuses[15]);
        }
        // SkinIDs stays one raw string, and nothing in this class splits it into ids.
        this._SkinIDs = t_valuses[16];
        // The three ratio columns parse the same way as the floats above: a cell "1.25" gives
        // 1.25f, and an empty cell leaves 0 on a fresh instance.
        if (!string.IsNullOrEmpty(t_valuses[17]))
        {
            this._JiFenSaiRadioAttack = float.Parse(t_valuses[17], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(t_valuses[18]))
        {
            this._JiFenSaiRadioDefence = float.Parse(t_valuses[18], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(t_valuses[19]))
        {
            this._JiFenSaiRadioHealth = float.Parse(t_valuses[19], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(t_valuses[20]))
        {
            // CaveRushFakeSceneCharacterID is a plain int, and Init does not check it against any
            // other row.
            this._CaveRushFakeSceneCharacterID = Int32.Parse(t_valuses[20]);
        }
        if (!string.IsNullOrEmpty(t_valuses[21]))
        {
            this._IsShowInWuGong = Boolean.Parse(t_valuses[21]);
        }
        if (!string.IsNullOrEmpty(t_valuses[22]))
        {
            // Uses the same enum conversion as column 2.
            this._CharacterQuality = Ex.Convert2EnumType<CharQuality>(t_valuses[22]);
        }
        if (!string.IsNullOrEmpty(t_valuses[23]))
        {
            this._BeHitLevel = Int32.Parse(t_valuses[23]);
        }
        // ForceLandingValue and ForceLandingValuePVP are separate columns 24 and 25, each left
        // unchanged when its cell is empty.
        if (!string.IsNullOrEmpty(t_valuses[24]))
        {
            this._ForceLandingValue = Int32.Parse(t_valuses[24]);
        }
        if (!string.IsNullOrEmpty(t_valuses[25]))
        {
            this._ForceLandingValuePVP = Int32.Parse(t_valuses[25]);
        }
        // Returns the same instance, so a loader can write new CharacterData().Init(line) in one
        // expression.
        return this;
    }
    /// <summary>
    /// Writes the fields back in Init's column order, but bools come out as "True"/"False" and
    /// floats follow the current culture while Init parses them with the invariant culture, so the
    /// result only reads back where the current culture writes a dot as the decimal separator.
    /// </summary>
    public override string ToString()
    {
        return this.Id + "," +
                this.Name + "," +
                this.CharacterType2 + "," +
                this.IsObstacle + "," +
                this.CanBeCaught + "," +
                this.BanRotate + "," +
                this.HaveCollider + "," +
                this.CanStop + "," +
                this.IsStatic + "," +
                this.HaveAnimation + "," +
                this.HaveDieAnimation + "," +
                this.DisTimeDieAnima + "," +
                this.Q_HeadAnim + "," +
                this.DefaultScale + "," +
                this.DefaultWeapon + "," +
                this.DefaultSkin + "," +
                this.SkinIDs + "," +
                this.JiFenSaiRadioAttack + "," +
                this.JiFenSaiRadioDefence + "," +
                this.JiFenSaiRadioHealth + "," +
                this.CaveRushFakeSceneCharacterID + "," +
                this.IsShowInWuGong + "," +
                this.CharacterQuality + "," +
                this.BeHitLevel + "," +
                this.ForceLandingValue + "," +
                this.ForceLandingValuePVP;
    }

    /// <summary>
    /// Writes the same columns and formatting as ToString with tabs in place of commas, so a tab
    /// inside Name, Q_HeadAnim or SkinIDs would shift every later column.
    /// </summary>
    public string GetString()
    {
        return this.Id + "\t" +
                this.Name + "\t" +
                this.CharacterType2 + "\t" +
                this.IsObstacle + "\t" +
                this.CanBeCaught + "\t" +
                this.BanRotate + "\t" +
                this.HaveCollider + "\t" +
                this.CanStop + "\t" +
                this.IsStatic + "\t" +
                this.HaveAnimation + "\t" +
                this.HaveDieAnimation + "\t" +
                this.DisTimeDieAnima + "\t" +
                this.Q_HeadAnim + "\t" +
                this.DefaultScale + "\t" +
                this.DefaultWeapon + "\t" +
                this.DefaultSkin + "\t" +
                this.SkinIDs + "\t" +
                this.JiFenSaiRadioAttack + "\t" +
                this.JiFenSaiRadioDefence + "\t" +
                this.JiFenSaiRadioHealth + "\t" +
                this.CaveRushFakeSceneCharacterID + "\t" +
                this.IsShowInWuGong + "\t" +
                this.CharacterQuality + "\t" +
                this.BeHitLevel + "\t" +
                this.ForceLandingValue + "\t" +
                this.ForceLandingValuePVP;
    }
}
