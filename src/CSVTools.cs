using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表读取: a table is the downloaded copy when CDNManager holds one, else the text asset
/// Resources/Data/&lt;name&gt;; rows are mapped to T by CsvData (header row, [CsvColumn] properties).
/// </summary>
public static class CSVTools
{
    public static IList<T> LoadAndAnalyse<T>(string tableName) where T : new()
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
        return Analyse<T>(content);
    }

    public static IList<T> Analyse<T>(string csvContent) where T : new()
    {
        if (string.IsNullOrEmpty(csvContent))
        {
            return new List<T>();
        }
        return new CsvData<T>(csvContent).Objects;
    }
}
