/*
 * Maps the rows of a config table onto objects of type T by reflection, after optionally
 * AES-decrypting the text. The constructor reads the first line as headers and matches them to T's
 * properties marked with CsvColumnAttribute. It then converts each data cell with ConvertCell or
 * loads it from Resources, keeping both the raw cells and the built objects. Objects are also
 * indexed by their converted id value, which GetObject and GetFromId use. SplitLine splits each
 * line into cells with a regex and can fold a row's tail into one last cell. ParseMatrix is a
 * separate static path that converts a grid of cells straight to T.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Reflection;
using PG;

/// <summary>
/// 配置表自动读取映射、转化
/// </summary>
public class CsvData<T> where T : new()
{
    #region // 配置表自动读取映射、转化 - 内部类型
    /// <summary>
    /// 配置表字段属性
    /// </summary>
    private class CsvFieldProperty
    {
        /// <summary>
        /// Pairs the property to write with the attribute that mapped it, keyed by header name in
        /// the constructor.
        /// </summary>
        public PropertyInfo info;
        public CsvColumnAttribute attribute;
    }
    #endregion // 配置表自动读取映射、转化 - 内部类型



    #region // 配置表自动读取映射、转化 - 成员变量

    /// <summary>
    /// 解析CSV的行的正则（自动分割单元格）
    /// </summary>
    private static Regex CSV_LINE_SPLIT_REGEX = new Regex(@"
    # Match one value in valid CSV string.
    (?!\s*$)                                      # Don't match empty last value.
    \s*                                           # Strip whitespace before value.
    (?:                                           # Group for value alternatives.
      '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
    | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
    | (?<val>[^,'""\s\\]*(?:\s+[^,'""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
    )                                             # End group of value alternatives.
    \s*                                           # Strip whitespace after value.
    (?:,|$)                                       # Field ends on comma or EOS.
    ",
        RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
    /// <summary>
    /// Header cells from the first line, kept unmodified; "(Base)" is stripped only at lookup time.
    /// </summary>
    private string[] _headers;
    /// <summary>
    /// Cells of each kept data row, in the same order as _objects, so GetRow(i) and this[i]
    /// describe the same row.
    /// </summary>
    private List<string[]> _rows = new List<string[]>();
    private List<T> _objects = new List<T>();
    /// <summary>
    /// Keyed by the converted id as a boxed object, so an int id 5 is found by GetObject(5) but not
    /// by GetObject("5"). A later row with the same id replaces the earlier one.
    /// </summary>
    private Dictionary<object, T> _objectsById = new Dictionary<object, T>();

    #endregion // 配置表自动读取映射、转化 - 成员变量



    #region // 配置表自动读取映射、转化 - 构造函数

    /// <summary>
    /// 配置表解析
    /// </summary>
    public CsvData(string content, string idField = "Id", int dataStartIndex = 3, int zhidingCount = 0, bool isNeedDecrypt = true)
    {
        string result;
        // Decrypts only when both the ConfigManager switch and the isNeedDecrypt argument are
        // true; otherwise the text is parsed as given.
        if (ConfigManager.Instance.isNeedDecrypt && isNeedDecrypt)
        {
            result = EncryptUtils.AESDecrypt(content);
        }
        else
        {
            result = content;
        }
        // Splits on LF or CRLF, so a table saved with either line ending gives the same lines.
        string[] lines = Regex.Split(result, "\r?\n");
        if (lines.Length == 0) throw new Exception("Invalid CSV content:" + result);

        // parse cell auto
        _headers = SplitLine(lines[0]);

        Type type = typeof(T);
        // Maps each header name to its property. Properties without CsvColumnAttribute are
        // ignored, and two properties with the same header name leave only the later one.
        Dictionary<string, CsvFieldProperty> headerProps = new Dictionary<string, CsvFieldProperty>();
        foreach (PropertyInfo info in type.GetProperties())
        {
            // get the first CsvColumnAttribute
            object[] attributes = info.GetCustomAttributes(typeof(CsvColumnAttribute), true);
            if (attributes.Length == 0) continue;
            // parse with reflection
            CsvColumnAttribute attribute = attributes[0] as CsvColumnAttribute;
            // Only a null HeaderName falls back to the property name; an empty string is used as
            // the header name itself.
            string headerName = attribute.HeaderName != null ? attribute.HeaderName : info.Name;
            headerProps[headerName] = new CsvFieldProperty() { info = info, attribute = attribute };
        }

        // Data starts at dataStartIndex, 3 by default, so the lines at indices 1 and 2 are
        // skipped. Blank lines produce neither an object nor a row, so object indices differ from
        // file line numbers.
        for (int i = dataStartIndex; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.Length == 0) continue;

            // parse properties
            string[] cells = SplitLine(line, zhidingCount);
            // A new T is made per row. Unmatched columns and missing cells leave a property at
            // whatever T's constructor set.
            T itemObj = new T();
            for (int columnIndex = 0; columnIndex < _headers.Length; columnIndex++)
            {
                // A row with fewer cells than headers stops here. A trailing empty value is one
                // such case, because the split regex does not match an empty last value: "1,abc,"
                // yields two cells.
                if (columnIndex >= cells.Length) break;

                // A header such as "Atk(Base)" is looked up as "Atk", so such columns map to the
                // plain property name.
                string columnName = _headers[columnIndex].Replace("(Base)", string.Empty);
                string cell = cells[columnIndex];

                if (headerProps.ContainsKey(columnName))
                {
                    // get convert object
                    CsvFieldProperty prop = headerProps[columnName];
                    object convertObject = null;
                    // An empty cell for a value-type property such as int, bool or an enum throws,
                    // reporting the row and column indices. Reference types pass through, so a
                    // string property receives an empty string.
                    if (string.IsNullOrEmpty(cell) && prop.info.PropertyType.IsValueType)
                        throw new UnityEngine.UnityException(string.Format("Value type can't be null, header: {0}, row: {1}, column: {2}.",
                            columnName, i, columnIndex));
                    if (prop.attribute.IsResource)
                    {
                        // An empty resource cell leaves convertObject null, so nothing is loaded
                        // and the property keeps its default.
                        if (cell.Length > 0)
                        {
                            // load from Resource
                            if (!string.IsNullOrEmpty(prop.attribute.PathPrefix))
                                cell = prop.attribute.PathPrefix + cell;
                            // PathPrefix is joined as plain text, so it must carry any trailing
                            // '/'. The asset is loaded as the property's own type, and a missing
                            // asset throws.
                            convertObject = UnityEngine.Resources.Load(cell, prop.info.PropertyType);
                            if (convertObject == null)
                                throw new UnityEngine.UnityException("Can't load resource at: " + cell);
                        }
                    }
                    else
                    {
                        // convert from CSV string
                        convertObject = ConvertCell(cell, prop.info.PropertyType);
                    }
                    // write property
                    if (convertObject != null)
                        prop.info.SetValue(itemObj, convertObject, null);
                    //建立的id列索引
                    if (columnName == idField)
                    {
                        // Only the column whose header equals idField is indexed, so a table whose
                        // id column has another name must pass that name as idField.
                        _objectsById[convertObject] = itemObj;
                    }
                }
            }
            _rows.Add(cells);
            _objects.Add(itemObj);
        }
    }

    /// <summary>
    /// 【配置表解析节点Objects】
    /// </summary>
    public List<T> Objects
    {
        // Returns the live list, not a copy, so changes made through it affect the indexer, Length
        // and RandomObject.
        get { return _objects; }
    }
    #endregion // 配置表自动读取映射、转化 - 构造函数


    #region // 辅助切分，解析

    /// <summary>
    /// 【辅助::分割配置表中每行内容为节点数组】
    /// </summary>
    /// <returns>The line.</returns>
    /// <param name="line">Line.</param>
    private static string[] SplitLine(string line, int zhidingCount = 0)
    {
        // With a non-zero zhidingCount N, the result has exactly N cells: the first N-1 come from
        // regex matches, and the last is every piece from index N-1 onward rejoined with commas.
        // Example: "1,a,b,c" with N = 2, split by Util.GetStringArrayFromString into {1, a, b, c},
        // gives {"1", "a,b,c"}.
        string zhidingKey = string.Empty;
        if (zhidingCount != 0)
        {
            string[] cells = Util.GetStringArrayFromString(line, ',');
            for (int i = 0; i < cells.Length; i++)
            {
                if (i + 1 >= zhidingCount)
                {
                    zhidingKey += cells[i];
                    if (i < cells.Length - 1) zhidingKey += ',';
                }
            }
        }

        // 用正则表达式来切分，这个非常实用
        MatchCollection matches = CSV_LINE_SPLIT_REGEX.Matches(line);
        string[] result = null;
        if (zhidingCount != 0)
        {
            result = new string[zhidingCount];
        }
        else
        {
            result = new string[matches.Count];
        }
        for (int i = 0; i < result.Length; i++)
        {
            // Groups[1] is the named val group, because with ExplicitCapture only named groups
            // capture. Quotes and surrounding whitespace are already removed, while backslash
            // escapes inside quoted values stay in the text as written.
            if (zhidingCount == 0) result[i] = matches[i].Groups[1].Value;
            else
            {
                // The final slot takes the rejoined tail instead of a match, so the tail may hold
                // commas without quoting. The regex must still yield at least N-1 matches for the
                // earlier slots.
                if (i + 1 == zhidingCount) result[i] = zhidingKey;
                else result[i] = matches[i].Groups[1].Value;
            }
        }
        return result;
    }

    /// <summary>
    /// 【解析矩阵数据】：从第startY行第startX列开始算第0行第0列
    /// </summary>
    public static T[][] ParseMatrix(string content, int startX = 1, int startY = 3, bool isNeedDecrypt = true)
    {
        Type type = typeof(T);
        string result;
        if (ConfigManager.Instance.isNeedDecrypt && isNeedDecrypt)
        {
            result = EncryptUtils.AESDecrypt(content);
        }
        else
        {
            result = content;
        }
        string[] lines = Regex.Split(result, "\r?\n");
        // Needs more than startY lines so that at least one data row exists.
        if (lines.Length <= startY) throw new Exception("Invalid CSV content:" + result);
        // parse matrix
        T[][] matrix = new T[lines.Length - startY][];
        for (int i = startY; i < lines.Length; i++)
        {
            string[] items = SplitLine(lines[i]);
            // A line with no cells past startX, such as a trailing empty line, is skipped and
            // leaves its matrix slot null, so callers must handle null rows.
            if (items.Length <= startX) continue;
            T[] rowArray = new T[items.Length - startX];
            for (int j = startX; j < items.Length; j++)
            {
                rowArray[j - startX] = (T)Convert.ChangeType(items[j], type, CultureInfo.InvariantCulture);
            }
            matrix[i - startY] = rowArray;
        }
        return matrix;
    }

    /// <summary>
    /// 【辅助::解析每一单元格】 - 支持枚举、类型和数组
    /// </summary>
    private object ConvertCell(string cell, Type propertyType)
    {
        // Enum.Parse accepts a member name or a numeric string and throws on anything else. Types
        // that are neither enums nor arrays fall through to Convert.ChangeType, where a failure
        // returns null and the property keeps its default, e.g. "abc" for a float property.
        if (propertyType.IsEnum)
        {
            return Enum.Parse(propertyType, cell);
        }


        // Array cells are split on ',' and each piece is converted recursively as the element
        // type, so "1,2,3" for an int[] gives {1, 2, 3}. Because SplitLine already splits unquoted
        // commas, such a cell must come from a quoted value or from the folded last cell.
        if (propertyType.IsArray)
        {
            string[] items = cell.Split(',');
            Type elementType = propertyType.GetElementType();
            Array array = Array.CreateInstance(elementType, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(ConvertCell(items[i], elementType), i);
            }
            return array;
        }


        // 类型的话：直接转换
        try { return Convert.ChangeType(cell, propertyType, CultureInfo.InvariantCulture); }
        catch (Exception) { return null; }
    }
    #endregion // 辅助切分，解析


    #region // 检索

    //获取节点通过行数
    public T this[int index]
    {
        // The index counts kept data rows, not file lines, since the header, the leading rows and
        // blank lines are skipped.
        get
        {
            return _objects[index];
        }
    }

    /// <summary>
    /// 【获取节点通过ID】
    /// </summary>
	public T GetFromId(int id, bool debug = false)
    {
        // Builds a fresh int-keyed dictionary on every call by passing each key through
        // Convert.ToString and int.TryParse. Non-numeric ids are never found here, and each lookup
        // walks every indexed row.
        Dictionary<int, T> dic = new Dictionary<int, T>();
        if (debug)
        {
            PGDebug.LogError("key : " + id);
        }
        foreach (KeyValuePair<object, T> k in _objectsById)
        {
            int key;
            if (int.TryParse(Convert.ToString(k.Key), out key))
                dic[key] = k.Value;
        }

        if (dic.ContainsKey(id))
        {
            return dic[id];
        }
        // A missing id is logged and returns default(T), which is null when T is a class.
        PGDebug.LogError(GetType() + "Data is not exist!!! id:" + id);
        return default(T);
    }

    /// <summary>
    /// 【获取节点通过属性值】
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public T GetObject(System.Object id, bool log = true)
    {
        // Looks up the exact key object, with no conversion and no log on a miss.
        if (_objectsById.ContainsKey(id))
        {
            return _objectsById[id];
        }
        return default(T);
    }

    /// <summary>
    /// 【获取行】
    /// </summary>
    /// <returns>The row.</returns>
    /// <param name="index">Index.</param>
    public string[] GetRow(int index)
    {
        return _rows[index];
    }

    /// <summary>
    /// 【获取单元格子】
    /// </summary>
    /// <returns>The cell.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public string GetCell(int x, int y)
    {
        // x is the column and y the index among kept data rows.
        return _rows[y][x];
    }

    /// <summary>
    /// 【获取行数】
    /// </summary>
    public int Length
    {
        get
        {
            return _objects.Count;
        }
    }

    /// <summary>
    /// 【随机返回一个属性】
    /// </summary>
    public T RandomObject()
    {
        // The int overload of Random.Range excludes the upper bound, so the pick runs from 0 to
        // Length - 1.
        return Length > 0 ? _objects[UnityEngine.Random.Range(0, Length)] : default(T);
    }

    public void None()
    {
    }
    #endregion // 检索
}
