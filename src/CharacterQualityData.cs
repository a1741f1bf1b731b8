/*
 * Holds a three-column row of Id, CharQuality and RyFactor. Init parses it from a comma-separated
 * line, ToString writes it back with commas and GetString writes it back with tabs.
 */
using System;
using System.Globalization;

public class CharacterQualityData : IClassInit<CharacterQualityData>
{
    private int _Id;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }
    private CharQuality _CharacterQuality;
    public CharQuality CharacterQuality
    {
        get { return _CharacterQuality; }
        set { _CharacterQuality = value; }
    }
    private float _RyFactor;
    public float RyFactor
    {
        get { return _RyFactor; }
        set { _RyFactor = value; }
    }

    /// <summary>
    /// Needs at least three cells. An empty cell leaves its field unchanged, and a malformed
    /// non-empty cell throws from Int32.Parse, the enum conversion or float.Parse.
    /// </summary>
    public CharacterQualityData Init(string _param)
    {
        String[] t_valuses = _param.Split(",".ToCharArray());
        if (!string.IsNullOrEmpty(t_valuses[0]))
        {
            this._Id = Int32.Parse(t_valuses[0]);
        }
        if (!string.IsNullOrEmpty(t_valuses[1]))
        {
            this._CharacterQuality = Ex.Convert2EnumType<CharQuality>(t_valuses[1]);
        }
        if (!string.IsNullOrEmpty(t_valuses[2]))
        {
            // float.Parse uses the invariant culture, so the decimal separator is always a dot.
            this._RyFactor = float.Parse(t_valuses[2], CultureInfo.InvariantCulture);
        }
        return this;
    }
    /// <summary>
    /// RyFactor is formatted with the current culture here, while Init always parses it with the
    /// invariant culture.
    /// </summary>
    public override string ToString()
    {
        return this.Id + "," +
                this.CharacterQuality + "," +
                this.RyFactor;
    }

    public string GetString()
    {
        return this.Id + "\t" +
                this.CharacterQuality + "\t" +
                this.RyFactor;
    }
}
