/*
 * Wraps an int that converts implicitly to and from int, so fields of this type read and write
 * like plain ints, and is serialized by Newtonsoft.Json as a bare number through the nested
 * converter. Equality, hashing, ordering and text all go through the held number, so two instances
 * with the same number are equal and sort together. On read the converter accepts looser input
 * than it produces on write.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// An int held for save and currency fields (UserInfo.Bag / Cards values, gold, exp ...). It
/// converts to and from int both ways and reads and writes in JSON as a plain number.
/// </summary>
[JsonConverter(typeof(EncryptInt.NumberConverter))]
public struct EncryptInt : IEquatable<EncryptInt>, IComparable<EncryptInt>
{
    private int _value;

    public EncryptInt(int value)
    {
        _value = value;
    }

    public static implicit operator EncryptInt(int value)
    {
        return new EncryptInt(value);
    }

    public static implicit operator int(EncryptInt value)
    {
        return value._value;
    }

    /// <summary>
    /// Returns a new instance, so x++ on a field reassigns it with the value one higher.
    /// </summary>
    public static EncryptInt operator ++(EncryptInt value)
    {
        return new EncryptInt(value._value + 1);
    }

    public static EncryptInt operator --(EncryptInt value)
    {
        return new EncryptInt(value._value - 1);
    }

    public bool Equals(EncryptInt other)
    {
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        if (obj is EncryptInt)
        {
            return _value == ((EncryptInt)obj)._value;
        }
        // A boxed int with the same number also compares equal here.
        if (obj is int)
        {
            return _value == (int)obj;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public int CompareTo(EncryptInt other)
    {
        return _value.CompareTo(other._value);
    }

    public override string ToString()
    {
        return _value.ToString();
    }

    public string ToString(string format)
    {
        return _value.ToString(format);
    }

    /// <summary>
    /// Writes EncryptInt as its number; reads a number, a numeric string or null (0).
    /// </summary>
    public class NumberConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Also claims the nullable form, so a JSON null can reach ReadJson for EncryptInt?.
            return objectType == typeof(EncryptInt) || objectType == typeof(EncryptInt?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue((int)(EncryptInt)value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // Null gives null only for the nullable target; a plain EncryptInt reads null
                    // as 0.
                    if (objectType == typeof(EncryptInt?))
                    {
                        return null;
                    }
                    return new EncryptInt(0);
                case JsonToken.Integer:
                    return new EncryptInt(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
                case JsonToken.Float:
                    // The cast drops the fraction toward zero: 2.9 reads as 2 and -2.9 as -2.
                    return new EncryptInt((int)Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
                case JsonToken.String:
                    {
                        // Surrounding spaces are trimmed and blank text reads as 0; other text
                        // must parse as an invariant-culture number, so "12.7" gives 12 and "1e3"
                        // gives 1000.
                        string s = ((string)reader.Value ?? string.Empty).Trim();
                        if (s.Length == 0)
                        {
                            return new EncryptInt(0);
                        }
                        double d;
                        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        {
                            return new EncryptInt((int)d);
                        }
                        // Non-numeric text such as "abc" stops deserialization with an exception
                        // rather than falling back to 0.
                        throw new JsonSerializationException("EncryptInt: '" + s + "' is not a number");
                    }
                default:
                    // Any other token, such as an object or a boolean, also throws.
                    throw new JsonSerializationException("EncryptInt: unexpected " + reader.TokenType);
            }
        }
    }
}
