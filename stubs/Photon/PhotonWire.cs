// Stand-in for the Photon client library: frame and value encoding of the peer's wire protocol
// (the protocol is described at the top of PhotonPeer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Frames here are JSON objects written behind a 4-byte big-endian length, whereas the Photon
    /// client library's own wire protocol uses a binary encoding.
    /// </summary>
    internal static class PhotonWire
    {
        /// <summary>Frames longer than this are a protocol error.</summary>
        public const int MaxFrameLength = 16 * 1024 * 1024;

        public static byte[] Frame(byte[] json)
        {
            byte[] frame = new byte[4 + json.Length];
            frame[0] = (byte)(json.Length >> 24);
            frame[1] = (byte)(json.Length >> 16);
            frame[2] = (byte)(json.Length >> 8);
            frame[3] = (byte)json.Length;
            Buffer.BlockCopy(json, 0, frame, 4, json.Length);
            return frame;
        }

        /// <summary>{"t":"connect","app":...}</summary>
        public static byte[] ConnectFrame(string applicationName)
        {
            return Write(w =>
            {
                w.WriteString("t", "connect");
                w.WriteString("app", applicationName ?? string.Empty);
            });
        }

        /// <summary>{"t":"op","code":N,"rel":bool,"p":{...}}</summary>
        public static byte[] OperationFrame(byte code, Dictionary<byte, object> parameters, bool reliable)
        {
            return Write(w =>
            {
                w.WriteString("t", "op");
                w.WriteNumber("code", code);
                w.WriteBoolean("rel", reliable);
                w.WritePropertyName("p");
                WriteParameters(w, parameters);
            });
        }

        /// <summary>{"t":"disconnect"}</summary>
        public static byte[] DisconnectFrame()
        {
            return Write(w => w.WriteString("t", "disconnect"));
        }

        static byte[] Write(Action<Utf8JsonWriter> body)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
                {
                    w.WriteStartObject();
                    body(w);
                    w.WriteEndObject();
                }
                return Frame(ms.ToArray());
            }
        }

        static void WriteParameters(Utf8JsonWriter w, Dictionary<byte, object> parameters)
        {
            w.WriteStartObject();
            if (parameters != null)
            {
                foreach (KeyValuePair<byte, object> pair in parameters)
                {
                    w.WritePropertyName(pair.Key.ToString());
                    WriteValue(w, pair.Value);
                }
            }
            w.WriteEndObject();
        }

        static void WriteTagged(Utf8JsonWriter w, string tag, Action<Utf8JsonWriter> value)
        {
            w.WriteStartObject();
            w.WriteString("$", tag);
            w.WritePropertyName("v");
            value(w);
            w.WriteEndObject();
        }

        static void WriteArray<T>(Utf8JsonWriter w, string tag, T[] items, Action<Utf8JsonWriter, T> item)
        {
            WriteTagged(w, tag, x =>
            {
                x.WriteStartArray();
                foreach (T i in items)
                    item(x, i);
                x.WriteEndArray();
            });
        }

        /// <summary>Writes one value with its type tag; a type the protocol lacks throws.</summary>
        static void WriteValue(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case byte v: WriteTagged(w, "byte", x => x.WriteNumberValue(v)); break;
                case short v: WriteTagged(w, "short", x => x.WriteNumberValue(v)); break;
                case int v: WriteTagged(w, "int", x => x.WriteNumberValue(v)); break;
                case long v: WriteTagged(w, "long", x => x.WriteNumberValue(v)); break;
                case float v: WriteTagged(w, "float", x => x.WriteNumberValue(v)); break;
                case double v: WriteTagged(w, "double", x => x.WriteNumberValue(v)); break;
                case bool v: WriteTagged(w, "bool", x => x.WriteBooleanValue(v)); break;
                case string v: WriteTagged(w, "string", x => x.WriteStringValue(v)); break;
                case byte[] v: WriteTagged(w, "byte[]", x => x.WriteBase64StringValue(v)); break;
                case short[] v: WriteArray(w, "short[]", v, (x, i) => x.WriteNumberValue(i)); break;
                case int[] v: WriteArray(w, "int[]", v, (x, i) => x.WriteNumberValue(i)); break;
                case long[] v: WriteArray(w, "long[]", v, (x, i) => x.WriteNumberValue(i)); break;
                case float[] v: WriteArray(w, "float[]", v, (x, i) => x.WriteNumberValue(i)); break;
                case double[] v: WriteArray(w, "double[]", v, (x, i) => x.WriteNumberValue(i)); break;
                case bool[] v: WriteArray(w, "bool[]", v, (x, i) => x.WriteBooleanValue(i)); break;
                case string[] v: WriteArray(w, "string[]", v, (x, i) => x.WriteStringValue(i)); break;
                case object[] v: WriteArray(w, "object[]", v, WriteValue); break;
                case Dictionary<byte, object> v: WriteTagged(w, "dict", x => WriteParameters(x, v)); break;
                default:
                    throw new ArgumentException("Photon stand-in cannot serialize a value of type " + value.GetType());
            }
        }

        /// <summary>Reads the "p" object of a frame (missing or null gives an empty dictionary).</summary>
        public static Dictionary<byte, object> ReadParameters(JsonElement frame)
        {
            JsonElement p;
            if (!frame.TryGetProperty("p", out p) || p.ValueKind == JsonValueKind.Null)
                return new Dictionary<byte, object>();
            return ReadDictionary(p);
        }

        static Dictionary<byte, object> ReadDictionary(JsonElement obj)
        {
            if (obj.ValueKind != JsonValueKind.Object)
                throw new FormatException("parameters must be a JSON object");
            Dictionary<byte, object> result = new Dictionary<byte, object>();
            foreach (JsonProperty prop in obj.EnumerateObject())
            {
                byte key;
                if (!byte.TryParse(prop.Name, out key))
                    throw new FormatException("parameter key '" + prop.Name + "' is not a byte");
                result[key] = ReadValue(prop.Value);
            }
            return result;
        }

        static T[] ReadArray<T>(JsonElement array, Func<JsonElement, T> item)
        {
            T[] result = new T[array.GetArrayLength()];
            int i = 0;
            foreach (JsonElement e in array.EnumerateArray())
                result[i++] = item(e);
            return result;
        }

        /// <summary>Reads a tagged value, or a plain JSON value with the default types.</summary>
        public static object ReadValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return ReadNumber(e);
                case JsonValueKind.Array:
                    return ReadPlainArray(e);
                case JsonValueKind.Object:
                    JsonElement tag;
                    if (!e.TryGetProperty("$", out tag))
                        return ReadDictionary(e);
                    JsonElement v = e.GetProperty("v");
                    switch (tag.GetString())
                    {
                        case "byte": return v.GetByte();
                        case "short": return v.GetInt16();
                        case "int": return v.GetInt32();
                        case "long": return v.GetInt64();
                        case "float": return v.GetSingle();
                        case "double": return v.GetDouble();
                        case "bool": return v.GetBoolean();
                        case "string": return v.GetString();
                        case "byte[]": return v.GetBytesFromBase64();
                        case "short[]": return ReadArray(v, x => x.GetInt16());
                        case "int[]": return ReadArray(v, x => x.GetInt32());
                        case "long[]": return ReadArray(v, x => x.GetInt64());
                        case "float[]": return ReadArray(v, x => x.GetSingle());
                        case "double[]": return ReadArray(v, x => x.GetDouble());
                        case "bool[]": return ReadArray(v, x => x.GetBoolean());
                        case "string[]": return ReadArray(v, x => x.GetString());
                        case "object[]": return ReadArray(v, ReadValue);
                        case "dict": return ReadDictionary(v);
                    }
                    throw new FormatException("unknown type tag '" + tag.GetString() + "'");
            }
            throw new FormatException("unexpected JSON value " + e.ValueKind);
        }

        static object ReadNumber(JsonElement e)
        {
            int i;
            if (e.TryGetInt32(out i))
                return i;
            long l;
            if (e.TryGetInt64(out l))
                return l;
            return e.GetDouble();
        }

        /// <summary>An untagged array: int[] if all are ints, string[] if all are strings, else object[].</summary>
        static object ReadPlainArray(JsonElement e)
        {
            bool allInt = true, allString = true;
            int n;
            foreach (JsonElement x in e.EnumerateArray())
            {
                if (x.ValueKind != JsonValueKind.Number || !x.TryGetInt32(out n))
                    allInt = false;
                if (x.ValueKind != JsonValueKind.String)
                    allString = false;
            }
            if (e.GetArrayLength() > 0 && allInt)
                return ReadArray(e, x => x.GetInt32());
            if (e.GetArrayLength() > 0 && allString)
                return ReadArray(e, x => x.GetString());
            return ReadArray(e, ReadValue);
        }
    }
}
