using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 配置表读取: a table is the downloaded copy when CDNManager holds one, else the text asset
/// Resources/Data/&lt;name&gt;. Its first three lines are the column names, types and notes.
/// A row class with its own line parser (IClassInit) reads each data line itself; any other is
/// mapped by CsvData through its [CsvColumn] properties.
/// </summary>
public static class CSVTools
{
    private const int DataStartLine = 3;

    public static IList<T> LoadAndAnalyse<T>(string tableName, bool isNeedDecrypt = true) where T : new()
    {
        string content = null;
        if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(tableName))
        {
            content = CDNManager.Instance.TableDatasFromDownload[tableName];
        }
        else
        {
            TextAsset asset = Resources.Load<TextAsset>("Data/" + tableName);
            if (asset == null)
            {
                Debug.LogError("CSVTools: no table Data/" + tableName);
                return new List<T>();
            }
            content = asset.text;
        }
        return Analyse<T>(content, isNeedDecrypt);
    }

    public static IList<T> Analyse<T>(string csvContent, bool isNeedDecrypt = true) where T : new()
    {
        if (string.IsNullOrEmpty(csvContent))
        {
            return new List<T>();
        }
        if (!typeof(IClassInit<T>).IsAssignableFrom(typeof(T)))
        {
            return new CsvData<T>(csvContent, isNeedDecrypt: isNeedDecrypt).Objects;
        }

        // Same rule as CsvData: the text is decrypted only when the build and the table say it is.
        string text = ConfigManager.Instance.isNeedDecrypt && isNeedDecrypt ? EncryptUtils.AESDecrypt(csvContent) : csvContent;
        string[] lines = Regex.Split(text, "\r?\n");
        List<T> rows = new List<T>();
        for (int i = DataStartLine; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line.Length == 0)
            {
                continue;
            }
            try
            {
                IClassInit<T> row = (IClassInit<T>)(object)new T();
                T parsed = row.Init(line);
                rows.Add(parsed != null ? parsed : (T)row);
            }
            catch (Exception e)
            {
                Debug.LogError("CSVTools: " + typeof(T).Name + " line " + (i + 1) + ": " + e.Message);
            }
        }
        return rows;
    }
}
