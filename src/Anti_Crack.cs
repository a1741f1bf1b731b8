/*
 * Stores integers under string keys shifted by a random offset, and later checks a candidate value
 * against the stored one by applying the same shift. The offset is static and each constructor
 * call draws a new one, so a check only matches entries written under the current offset.
 */
using UnityEngine;

/// <summary>
/// 防作弊代码
/// </summary>
public class Anti_Crack
{
    /// <summary>
    /// 随机数
    /// </summary>
    static int randomNum = 15862;
    // 单例
    private static Anti_Crack m_pIns;
    public static Anti_Crack Instance
    {
        get
        {
            if (m_pIns == null)
                if (m_pIns == null)
                    m_pIns = new Anti_Crack();
            return m_pIns;
        }
    }
    private System.Collections.Generic.Dictionary<string, int> IntDictionary = new System.Collections.Generic.Dictionary<string, int>();

    public Anti_Crack()
    {
        randomNum = UnityEngine.Random.Range(-int.MaxValue, int.MaxValue-1);
    }

    public void SetData(string key, int value)
    {
        var CodeValue = value + randomNum;
        if (IntDictionary.ContainsKey(key))
        {
            IntDictionary[key] = CodeValue;
        }
        else
        {
            IntDictionary.Add(key, CodeValue);
        }
    }

    public bool CheckData(string key, int value)
    {
        var CodeValue = value + randomNum;
        int CacheValue = CodeValue;
        // A missing key counts as a pass: CheckData returns true for any key that SetData never
        // stored.
        if (IntDictionary.TryGetValue(key, out CacheValue))
        {
            if (CacheValue != (value + randomNum))
            {
                return false;
            }
        }
        return true;
    }
}
