/*
 * Static helpers shared by table loading, UI and network code. The text splitters differ in how
 * they treat bad pieces: array parsers return null for empty input, int arrays turn bad pieces
 * into 0 while float arrays give up on the whole text, and list parsers drop bad pieces and never
 * return null; all read numbers in the invariant culture. Award and rank parsing pull digit runs
 * out of text with a regex and pair them up. DecompressFileLZMA drives a private range-coder
 * decoder whose growing output buffer is also its dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using PG;

/// <summary>
/// 通用工具: splitting table/prefs text into arrays, time text, award parsing, the LZMA
/// decompression of packed pictures and small web helpers.
/// </summary>
public static class Util
{
    /// <summary>
    /// Used when a caller gives no separator: the two separators the tables and prefs use.
    /// </summary>
    private static readonly char[] _defaultSeparators = new char[] { ',', ';' };

    #region 字符串拆分
    /// <summary>
    /// No pieces for null or empty text; empty pieces are kept ("a|b|" gives "a", "b", "").
    /// </summary>
    public static string[] GetStringArrayFromString(this string str, char separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new string[0];
        }
        // Split keeps empty pieces, so leading, trailing or doubled separators yield empty
        // strings.
        return str.Split(separator);
    }

    public static string[] GetStringArrayFromString(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new string[0];
        }
        // Splits on either ',' or ';', so "1,2;3" gives three pieces.
        return str.Split(_defaultSeparators);
    }

    /// <summary>
    /// Blank pieces are skipped; a piece that is not a number counts as 0 ("DVal_4" gives 0, 4).
    /// Null for null or empty text or text with no pieces.
    /// </summary>
    public static int[] GetIntArrayFromString(this string str, char separator)
    {
        return _parseInts(str, new char[] { separator });
    }

    public static int[] GetIntArrayFromString(this string str)
    {
        return _parseInts(str, _defaultSeparators);
    }

    public static float[] GetFloatArrayFromString(this string str, char separator)
    {
        // Unlike the int version, a single piece that is not a number makes the whole result null;
        // blank pieces are still skipped.
        return _parseFloats(str, new char[] { separator });
    }

    public static float[] GetFloatArrayFromString(this string str)
    {
        return _parseFloats(str, _defaultSeparators);
    }

    /// <summary>
    /// Never null: empty text gives an empty list, and pieces that are not numbers are left out.
    /// </summary>
    public static List<int> GetIntLstFromString(this string str, char separator)
    {
        return _intList(str, new char[] { separator });
    }

    public static List<int> GetIntLstFromString(this string str)
    {
        return _intList(str, _defaultSeparators);
    }

    public static List<float> GetFloatLstFromString(this string str, char separator)
    {
        // Pieces that fail to parse, blank ones included, are left out, so "1.5,,x,2" with ','
        // gives 1.5 and 2.
        List<float> result = new List<float>();
        if (string.IsNullOrEmpty(str))
        {
            return result;
        }
        foreach (string piece in str.Split(separator))
        {
            float f;
            if (_tryFloat(piece, out f))
            {
                result.Add(f);
            }
        }
        return result;
    }

    public static string GetListToStr<T>(List<T> list, char separator)
    {
        if (list == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0)
            {
                sb.Append(separator);
            }
            // Invariant culture keeps 1.5 written as "1.5" whatever the device locale, so the text
            // reads back through the parsers here; an empty list gives an empty string.
            sb.Append(Convert.ToString(list[i], CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }

    private static int[] _parseInts(string str, char[] separators)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }
        List<int> result = new List<int>();
        foreach (string piece in str.Split(separators))
        {
            // Whitespace-only pieces are skipped rather than counted as 0, so "1, ,2" gives 1 and
            // 2.
            if (string.IsNullOrEmpty(piece) || piece.Trim().Length == 0)
            {
                continue;
            }
            int value;
            // A failed parse leaves value at 0, which is still added: "DVal_4" split on '_' gives
            // 0 and 4.
            _tryInt(piece, out value);
            result.Add(value);
        }
        // Text made only of separators or blanks also yields null, not an empty array.
        return result.Count == 0 ? null : result.ToArray();
    }

    private static float[] _parseFloats(string str, char[] separators)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }
        List<float> result = new List<float>();
        foreach (string piece in str.Split(separators))
        {
            if (string.IsNullOrEmpty(piece) || piece.Trim().Length == 0)
            {
                continue;
            }
            float value;
            // Stops at the first bad piece, discarding numbers already read.
            if (!_tryFloat(piece, out value))
            {
                return null;
            }
            result.Add(value);
        }
        return result.Count == 0 ? null : result.ToArray();
    }

    private static List<int> _intList(string str, char[] separators)
    {
        List<int> result = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return result;
        }
        foreach (string piece in str.Split(separators))
        {
            int value;
            // Pieces _tryInt rejects, blank ones included, are skipped.
            if (_tryInt(piece, out value))
            {
                result.Add(value);
            }
        }
        return result;
    }

    private static bool _tryInt(string piece, out int value)
    {
        // value is 0 on every false return, which _parseInts relies on when it adds the value
        // anyway.
        value = 0;
        if (piece == null)
        {
            return false;
        }
        string s = piece.Trim();
        // The piece is trimmed first, and NumberStyles.Integer accepts a leading sign.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return true;
        }
        // "3.0" style cells count as whole numbers.
        double d;
        // Any whole-valued number within int range is accepted: "1e3" gives 1000, while "3.5" and
        // "5e10" are rejected.
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d == Math.Floor(d)
            && d >= int.MinValue && d <= int.MaxValue)
        {
            value = (int)d;
            return true;
        }
        return false;
    }

    private static bool _tryFloat(string piece, out float value)
    {
        value = 0f;
        // Trimmed before parsing; NumberStyles.Float accepts signs, a decimal point and exponents
        // but not thousands separators.
        return piece != null && float.TryParse(piece.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
    #endregion

    #region ID与时间
    /// <summary>
    /// Base ids have at most four digits; a longer id is a base id followed by a two-digit index
    /// (like a fragment id, 12301 → 123), which is dropped.
    /// </summary>
    public static int GetOriginalID(int id)
    {
        // Each pass strips one two-digit index: 12301 gives 123, 1230105 gives 12301 then 123; ids
        // under 10000 and negative ids come back unchanged.
        while (id >= 10000)
        {
            id /= 100;
        }
        return id;
    }

    /// <summary>
    /// Seconds as minutes and seconds, "mm:ss" (3725 gives "62:05"); negatives count as 0.
    /// </summary>
    public static string ToTimeMinutes(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Minutes are not wrapped into hours, so past 99 minutes the first field grows to three
        // digits (6000 gives "100:00").
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    public static DateTime GetCurrentTime()
    {
        return ServerTime.Instance.GetTime(true);
    }
    #endregion

    #region 奖励解析
    /// <summary>
    /// Matches digit runs only, so signs and separators are ignored: "-5" reads as 5 and "1-3" as 1
    /// and 3.
    /// </summary>
    private static readonly Regex _numberRegex = new Regex(@"\d+");

    private static List<int> _numbers(string str)
    {
        List<int> result = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return result;
        }
        foreach (Match m in _numberRegex.Matches(str))
        {
            int value;
            // A run too long for int fails TryParse and is skipped instead of failing the whole
            // parse.
            if (int.TryParse(m.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                result.Add(value);
            }
        }
        return result;
    }

    /// <summary>
    /// Award text is item id / count pairs ("1;100|2;50"): Item1 gets the ids, Item2 the counts.
    /// The result is never null; false when the text holds no complete pair.
    /// </summary>
    public static bool TryParseAwardInfo(string str, out SimpleTuple<List<int>, List<int>> result)
    {
        List<int> ids = new List<int>();
        List<int> counts = new List<int>();
        List<int> numbers = _numbers(str);
        // Numbers pair in order whatever separators lie between them; an odd last number is
        // dropped, so "1;100|2" gives ids [1] and counts [100].
        for (int i = 0; i + 1 < numbers.Count; i += 2)
        {
            ids.Add(numbers[i]);
            counts.Add(numbers[i + 1]);
        }
        result = new SimpleTuple<List<int>, List<int>>(ids, counts);
        return ids.Count > 0;
    }

    /// <summary>
    /// Each entry is a rank band ("1-3", or one rank) and its award text; band i pairs with
    /// award i. The result is never null; false when there are no entries.
    /// </summary>
    public static bool TryParseRankInfo(List<NewRankRewardInfo> infos, out NewRankRewardData result)
    {
        result = new NewRankRewardData();
        if (infos == null)
        {
            return false;
        }
        foreach (NewRankRewardInfo info in infos)
        {
            if (info == null)
            {
                continue;
            }
            List<int> ranks = _numbers(info.AwardRank);
            // Entries with no digits in their rank text are skipped entirely, so neither list gets
            // an element for them.
            if (ranks.Count == 0)
            {
                continue;
            }
            int from = ranks[0];
            // "1-3" gives from 1, to 3; "5" gives 5 and 5; numbers past the second are ignored.
            int to = ranks.Count > 1 ? ranks[1] : ranks[0];
            SimpleTuple<List<int>, List<int>> award;
            // The success flag is ignored: an unparsable award still adds empty id and count
            // lists, keeping m_RewardLst aligned with m_RankLst.
            TryParseAwardInfo(info.RankReward, out award);
            result.m_RankLst.Add(new SimpleTuple<int, int>(from, to));
            result.m_RewardLst.Add(award);
        }
        return result.m_RankLst.Count > 0;
    }

    /// <summary>
    /// The award row of the integral ranking for a rank (RankAwardData: Id is the rank), 0 when
    /// the rank has none.
    /// </summary>
    public static int ReturnIntegralRankAwardID(int rank)
    {
        RankAwardData data = Ex.GetObject(DataManager.RankAwardData, rank);
        return data == null ? 0 : data.AwardID;
    }

    /// <summary>
    /// Whether the player holds price of a resource: RESOURCE_TYPE.GEM is the gold (元宝) count,
    /// any other value an item id in the bag.
    /// </summary>
    public static bool CanBuy(int resourceType, int price)
    {
        RecLogin recLogin = ProxyUser.Instance.RecLogin;
        // Without a login record no resource is known, so nothing counts as affordable.
        if (recLogin == null)
        {
            return false;
        }
        if (resourceType == (int)RESOURCE_TYPE.GEM)
        {
            return recLogin.UserInfo.Gold >= price;
        }
        EncryptInt num;
        // Bag is looked up with the resource type as key; a type missing from it counts as none
        // held, so only a price of 0 or less passes.
        if (recLogin.UserInfo.Bag != null && recLogin.UserInfo.Bag.TryGetValue(resourceType, out num))
        {
            return num >= price;
        }
        return price <= 0;
    }
    #endregion

    #region 网络
    /// <summary>
    /// True when the request did not finish with a successful reply.
    /// </summary>
    public static bool hasException(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        if (request == null || response == null)
        {
            return true;
        }
        // Any state other than Finished, such as an error, abort or timeout, counts as an
        // exception even when a response object exists.
        if (request.State != BestHTTP.HTTPRequestStates.Finished)
        {
            return true;
        }
        // Finished only means the exchange completed; IsSuccess then judges the HTTP status.
        return !response.IsSuccess;
    }

    /// <summary>
    /// A reply that could not be read: logged and broadcast as WEB_NETWORK_ERROR.
    /// </summary>
    public static void NetWorkError()
    {
        PGDebug.LogError("网络数据错误");
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEB_NETWORK_ERROR.ToString());
    }
    #endregion

    #region LZMA
    /// <summary>
    /// Unpacks LZMA data in the .lzma layout (5 property bytes, 8-byte unpacked size, stream).
    /// False, with output null, when the data is not such a stream.
    /// </summary>
    public static bool DecompressFileLZMA(byte[] input, out byte[] output)
    {
        output = null;
        // 13 bytes is the header alone: 5 property bytes plus the 8-byte size.
        if (input == null || input.Length < 13)
        {
            return false;
        }
        try
        {
            output = new LzmaDecoder(input).Decode();
            return output != null;
        }
        catch (Exception e)
        {
            // Any exception from the decoder, such as a bad stream or input that ends early, is
            // logged and turned into false.
            PGDebug.LogError("DecompressFileLZMA: " + e.Message);
            output = null;
            return false;
        }
    }

    /// <summary>
    /// Range-coder LZMA decoder over a whole buffer; the output itself is the dictionary.
    /// </summary>
    private class LzmaDecoder
    {
        /// <summary>
        /// LZMA model sizes: 12 coder states, up to 4 position bits, 4 length classes for
        /// distances, slots below 14 with modelled low bits, and 4 align bits.
        /// </summary>
        private const int kNumStates = 12;
        private const int kNumPosBitsMax = 4;
        private const int kNumLenToPosStates = 4;
        private const int kEndPosModelIndex = 14;
        private const int kNumFullDistances = 128;
        private const int kNumAlignBits = 4;
        /// <summary>
        /// Probabilities are out of 2048 (see _bit), so 1024 starts every bit at even odds.
        /// </summary>
        private const ushort kProbInit = 1024;

        private readonly byte[] _in;
        private int _inPos;
        /// <summary>
        /// _range is the width of the range decoder's interval and _code the value read inside it.
        /// </summary>
        private uint _range;
        private uint _code;

        /// <summary>
        /// Matches copy from earlier positions of this same array, so it must keep every byte
        /// decoded so far.
        /// </summary>
        private byte[] _out;
        private int _outPos;

        /// <summary>
        /// Literal context bits, literal position bits and position bits, unpacked from the
        /// properties byte.
        /// </summary>
        private readonly int _lc;
        private readonly int _lp;
        private readonly int _pb;
        /// <summary>
        /// Unpacked size from the header; -1 means unknown, with the stream ending at an end
        /// marker.
        /// </summary>
        private readonly long _outSize;

        /// <summary>
        /// One adaptive probability per context: the match, rep and rep-choice bits depend on the
        /// state, and _isMatch and _isRep0Long also on the position state.
        /// </summary>
        private readonly ushort[] _isMatch = _probs(kNumStates << kNumPosBitsMax);
        private readonly ushort[] _isRep = _probs(kNumStates);
        private readonly ushort[] _isRepG0 = _probs(kNumStates);
        private readonly ushort[] _isRepG1 = _probs(kNumStates);
        private readonly ushort[] _isRepG2 = _probs(kNumStates);
        private readonly ushort[] _isRep0Long = _probs(kNumStates << kNumPosBitsMax);
        private readonly ushort[][] _posSlot = new ushort[kNumLenToPosStates][];
        private readonly ushort[] _posSpecial = _probs(kNumFullDistances - kEndPosModelIndex);
        private readonly ushort[] _align = _probs(1 << kNumAlignBits);
        private readonly LenDecoder _lenDecoder = new LenDecoder();
        private readonly LenDecoder _repLenDecoder = new LenDecoder();
        /// <summary>
        /// Sized in the constructor because its size depends on lc and lp.
        /// </summary>
        private readonly ushort[] _literal;

        public LzmaDecoder(byte[] input)
        {
            _in = input;
            // The properties byte packs (pb * 5 + lp) * 9 + lc, so values from 225 up are invalid;
            // for example 93 gives lc 3, lp 0, pb 2.
            int d = input[0];
            if (d >= 9 * 5 * 5)
            {
                throw new FormatException("bad LZMA properties");
            }
            _lc = d % 9;
            d /= 9;
            _lp = d % 5;
            _pb = d / 5;
            long size = 0;
            // Little-endian size at offsets 5 to 12; bytes 1 to 4 are not read, since the whole
            // output serves as the dictionary.
            for (int i = 0; i < 8; i++)
            {
                size |= (long)input[5 + i] << (8 * i);
            }
            _outSize = size;
            // Compressed data starts right after the 13-byte header.
            _inPos = 13;
            for (int i = 0; i < kNumLenToPosStates; i++)
            {
                _posSlot[i] = _probs(1 << 6);
            }
            // 0x300 probabilities per literal context, 256 for plain literals and two sets of 256
            // for decoding against a match byte, times 2^(lc+lp) contexts.
            _literal = _probs(0x300 << (_lc + _lp));
        }

        private static ushort[] _probs(int count)
        {
            ushort[] p = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                p[i] = kProbInit;
            }
            return p;
        }

        public byte[] Decode()
        {
            // An all-ones size reads as -1 and marks an unknown length; any negative size is
            // treated the same way.
            bool knownSize = _outSize >= 0 && _outSize != -1L;
            if (knownSize && _outSize > int.MaxValue)
            {
                throw new FormatException("LZMA output too large");
            }
            // A known size gets an exact buffer; otherwise a guess of four times the input, at
            // least 4096 bytes, which _put doubles as needed.
            _out = new byte[knownSize ? (int)_outSize : Math.Max(4096, _in.Length * 4)];
            _outPos = 0;

            // The decoder starts with the full 32-bit range and shifts the first 5 input bytes
            // into _code, so the first of them falls out of the 32 bits.
            _range = 0xFFFFFFFF;
            _code = 0;
            for (int i = 0; i < 5; i++)
            {
                _code = (_code << 8) | _nextByte();
            }

            // state, from 0 to 11, records the kinds of the last few packets, with values below 7
            // meaning the previous one was a literal; rep0 to rep3 are the four most recent match
            // distances, each stored minus one.
            int state = 0;
            uint rep0 = 0, rep1 = 0, rep2 = 0, rep3 = 0;
            int pbMask = (1 << _pb) - 1;

            // With a known size the loop stops at that length; otherwise only the end marker or an
            // exception ends it.
            while (!knownSize || _outPos < _outSize)
            {
                int posState = _outPos & pbMask;
                // A 0 from _isMatch means the next packet is a single literal byte.
                if (_bit(_isMatch, (state << kNumPosBitsMax) + posState) == 0)
                {
                    _decodeLiteral(state, rep0);
                    // After a literal, states 0 to 3 become 0, 4 to 9 drop by 3, and 10 and 11
                    // drop by 6.
                    state = state < 4 ? 0 : (state < 10 ? state - 3 : state - 6);
                    continue;
                }

                int len;
                // A rep packet reuses one of the four recent distances, so at least one byte must
                // already be output.
                if (_bit(_isRep, state) != 0)
                {
                    if (_outPos == 0)
                    {
                        throw new FormatException("bad LZMA stream");
                    }
                    if (_bit(_isRepG0, state) == 0)
                    {
                        // A 0 here is a short rep: one byte copied from distance rep0, with no
                        // length decoded.
                        if (_bit(_isRep0Long, (state << kNumPosBitsMax) + posState) == 0)
                        {
                            state = state < 7 ? 9 : 11;
                            _put(_out[_outPos - (int)rep0 - 1]);
                            continue;
                        }
                    }
                    else
                    {
                        // Using rep1, rep2 or rep3 moves it to the front and shifts the distances
                        // before it down one place; using rep2 gives rep0 = old rep2, rep1 = old
                        // rep0, rep2 = old rep1.
                        uint dist;
                        if (_bit(_isRepG1, state) == 0)
                        {
                            dist = rep1;
                        }
                        else
                        {
                            if (_bit(_isRepG2, state) == 0)
                            {
                                dist = rep2;
                            }
                            else
                            {
                                dist = rep3;
                                rep3 = rep2;
                            }
                            rep2 = rep1;
                        }
                        rep1 = rep0;
                        rep0 = dist;
                    }
                    len = _repLenDecoder.Decode(this, posState);
                    // State 8 or 11 records a rep match, depending on whether the previous packet
                    // was a literal.
                    state = state < 7 ? 8 : 11;
                }
                else
                {
                    // A new match pushes the distance history down, dropping rep3, before rep0
                    // gets the new distance.
                    rep3 = rep2;
                    rep2 = rep1;
                    rep1 = rep0;
                    len = _lenDecoder.Decode(this, posState);
                    state = state < 7 ? 7 : 10;
                    // Gets the length code before the +2 below, since the distance's length class
                    // uses the raw code.
                    rep0 = _decodeDistance(len);
                    // The all-ones distance is the end-of-stream marker, not a real distance.
                    if (rep0 == 0xFFFFFFFF)
                    {
                        break; // end marker
                    }
                }

                // Length code 0 is the shortest match of 2 bytes, so lengths run from 2 to 273.
                len += 2;
                // The copy source _outPos - rep0 - 1 must lie inside the bytes already output.
                if (rep0 >= (uint)_outPos)
                {
                    throw new FormatException("bad LZMA distance");
                }
                for (int i = 0; i < len; i++)
                {
                    // A match may run past the declared size; copying stops there and the outer
                    // loop then ends.
                    if (knownSize && _outPos >= _outSize)
                    {
                        break;
                    }
                    // Bytes are copied one at a time, so an overlapping match repeats bytes it has
                    // just written: rep0 0 with len 4 repeats the last byte four times.
                    _put(_out[_outPos - (int)rep0 - 1]);
                }
            }

            // A full buffer is returned as is; otherwise it is trimmed to the decoded length.
            if (_outPos == _out.Length)
            {
                return _out;
            }
            byte[] result = new byte[_outPos];
            Buffer.BlockCopy(_out, 0, result, 0, _outPos);
            return result;
        }

        private void _decodeLiteral(int state, uint rep0)
        {
            // The context is the low lp bits of the position and the top lc bits of the previous
            // byte; with lc 3 and lp 0, previous byte 0xE0 gives litState 7 and offset 7 * 0x300.
            int prevByte = _outPos > 0 ? _out[_outPos - 1] : 0;
            int litState = ((_outPos & ((1 << _lp) - 1)) << _lc) + (prevByte >> (8 - _lc));
            int offset = 0x300 * litState;
            int symbol = 1;
            // State 7 or more means the last packet was a match, so bits are first decoded against
            // the byte at distance rep0 using the match-bit tables.
            if (state >= 7)
            {
                if (rep0 >= (uint)_outPos)
                {
                    throw new FormatException("bad LZMA distance");
                }
                int matchByte = _out[_outPos - (int)rep0 - 1];
                while (symbol < 0x100)
                {
                    int matchBit = (matchByte >> 7) & 1;
                    matchByte <<= 1;
                    int bit = _bit(_literal, offset + ((1 + matchBit) << 8) + symbol);
                    symbol = (symbol << 1) | bit;
                    // After the first bit that differs from the match byte, the plain table below
                    // decodes the rest.
                    if (matchBit != bit)
                    {
                        break;
                    }
                }
            }
            // symbol starts at 1 and gains one bit per step; after 8 bits it is 256 to 511, and
            // the cast to byte drops the leading 1.
            while (symbol < 0x100)
            {
                symbol = (symbol << 1) | _bit(_literal, offset + symbol);
            }
            _put((byte)symbol);
        }

        private uint _decodeDistance(int len)
        {
            // Length codes 0, 1, 2 and 3 or more (matches of 2, 3, 4 and 5 or more bytes) each
            // select one of four 6-bit slot trees.
            int lenState = len < kNumLenToPosStates - 1 ? len : kNumLenToPosStates - 1;
            int posSlot = _bitTree(_posSlot[lenState], 0, 6);
            if (posSlot < 4)
            {
                // Slots 0 to 3 are the distances themselves.
                return (uint)posSlot;
            }
            // Higher slots fix the top two bits (1, then the slot's low bit) and how many bits
            // follow; slot 5 has 1 extra bit on base 6, giving 6 or 7, and slot 14 has 6 extra
            // bits on base 128.
            int numDirectBits = (posSlot >> 1) - 1;
            uint dist = (uint)((2 | (posSlot & 1)) << numDirectBits);
            if (posSlot < kEndPosModelIndex)
            {
                // Below slot 14 every extra bit comes from a small reverse tree in _posSpecial
                // starting at base - slot - 1 (0 for slot 5).
                dist += (uint)_bitTreeReverse(_posSpecial, (int)dist - posSlot - 1, numDirectBits);
            }
            else
            {
                // Larger slots take the upper extra bits at fixed even odds and the low 4 through
                // the shared _align tree; slot 14 reads 2 direct bits, then 4 align bits.
                dist += _directBits(numDirectBits - kNumAlignBits) << kNumAlignBits;
                dist += (uint)_bitTreeReverse(_align, 0, kNumAlignBits);
            }
            return dist;
        }

        private void _put(byte b)
        {
            // Doubling only happens for an unknown size: a known size allocates exactly and every
            // write stops at it.
            if (_outPos == _out.Length)
            {
                Array.Resize(ref _out, _out.Length * 2);
            }
            _out[_outPos++] = b;
        }

        private uint _nextByte()
        {
            if (_inPos >= _in.Length)
            {
                // Running out of input throws, which DecompressFileLZMA turns into false.
                throw new FormatException("LZMA data ends early");
            }
            return _in[_inPos++];
        }

        private void _normalize()
        {
            // Keeps _range at 2^24 or more by shifting in one more input byte.
            if (_range < (1u << 24))
            {
                _range <<= 8;
                _code = (_code << 8) | _nextByte();
            }
        }

        public int _bit(ushort[] probs, int index)
        {
            uint p = probs[index];
            // bound takes the share p/2048 of the range for a 0; a 0 moves p up by 1/32 of its gap
            // to 2048 and a 1 moves it down by 1/32 of p, so from 1024 a 0 gives 1056.
            uint bound = (_range >> 11) * p;
            int bit;
            if (_code < bound)
            {
                _range = bound;
                probs[index] = (ushort)(p + ((2048 - p) >> 5));
                bit = 0;
            }
            else
            {
                _range -= bound;
                _code -= bound;
                probs[index] = (ushort)(p - (p >> 5));
                bit = 1;
            }
            _normalize();
            return bit;
        }

        private uint _directBits(int count)
        {
            uint result = 0;
            for (int i = 0; i < count; i++)
            {
                // Direct bits have even odds: halve the range, then t is 1 when _code is below it
                // (the subtraction wrapped), giving bit 0 and leaving _code unchanged; otherwise
                // _range is subtracted and the bit is 1.
                _range >>= 1;
                uint t = (_code - _range) >> 31;
                _code -= _range & (t - 1);
                result = (result << 1) | (1 - t);
                _normalize();
            }
            return result;
        }

        public int _bitTree(ushort[] probs, int offset, int numBits)
        {
            // Bits are read most significant first while m walks the tree nodes from 1, and the
            // leading 1 is removed at the end: bits 1, 0, 1 take m 1 to 3 to 6 to 13, giving 13 -
            // 8 = 5.
            int m = 1;
            for (int i = 0; i < numBits; i++)
            {
                m = (m << 1) + _bit(probs, offset + m);
            }
            return m - (1 << numBits);
        }

        private int _bitTreeReverse(ushort[] probs, int offset, int numBits)
        {
            // Walks the tree the same way but assembles bits least significant first: bits 1, 0,
            // 1, 1 give 1 + 4 + 8 = 13.
            int m = 1;
            int symbol = 0;
            for (int i = 0; i < numBits; i++)
            {
                int bit = _bit(probs, offset + m);
                m = (m << 1) + bit;
                symbol |= bit << i;
            }
            return symbol;
        }

        /// <summary>
        /// Match lengths: a first choice bit picks 3-bit low codes 0 to 7, a second picks 3-bit mid
        /// codes 8 to 15, each tree kept per position state, and otherwise a shared 8-bit tree
        /// gives 16 to 271.
        /// </summary>
        private class LenDecoder
        {
            private readonly ushort[] _choice = _probs(2);
            private readonly ushort[] _low = _probs(1 << kNumPosBitsMax << 3);
            private readonly ushort[] _mid = _probs(1 << kNumPosBitsMax << 3);
            private readonly ushort[] _high = _probs(1 << 8);

            public int Decode(LzmaDecoder rc, int posState)
            {
                if (rc._bit(_choice, 0) == 0)
                {
                    // posState << 3 picks that position state's 8-entry tree within the shared
                    // table.
                    return rc._bitTree(_low, posState << 3, 3);
                }
                if (rc._bit(_choice, 1) == 0)
                {
                    return 8 + rc._bitTree(_mid, posState << 3, 3);
                }
                return 16 + rc._bitTree(_high, 0, 8);
            }
        }
    }
    #endregion
}
