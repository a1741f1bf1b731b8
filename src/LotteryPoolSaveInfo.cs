/*
 * Keeps a player's saved state for lottery pools and packs each pool's per-item draw counts into
 * the single string SaveInfo for serialization. The counts live in poolDatas, which is marked
 * NonSerialized. Before serializing, SerializedSaveInfo rebuilds SaveInfo from poolDatas; after
 * deserializing, deserializeSaveInfo parses SaveInfo back into poolDatas. GetPoolDatas creates the
 * list if needed and parses SaveInfo when the list is empty, so callers should read counts through
 * it rather than the field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

/// <summary>
/// Counts for one pool: itemPoolDataNum holds the single-draw counts and itemPoolForTenDataNum the
/// ten-draw counts, in item order.
/// </summary>
public class LotteryPoolSaveData
{
    public int PoolId = -10000;
    public List<int> itemPoolDataNum = new List<int>();
    public List<int> itemPoolForTenDataNum = new List<int>();
}

[System.Serializable]
public class LotteryPoolSaveInfo
{
    public List<int> SingleFirstDrawLst;
    public List<int> TenFirstDrawLst;
    public int PoolId;
    public int PoolLocalId;
    public int LotterySpecialCount;
    public bool IsNeedRandom;
    public int ActitvityId;
    public EncryptInt AccumulateNumber;
    public EncryptInt AccumulateNumberSpecial;
    public EncryptInt FreeCount;
    public EncryptInt FreeCountSpecial;
    public EncryptInt DicountCount;
    public string LastFreeTime;
    public string LastSpecialFreeTime;
    public int LotteryIntegral;
    [System.NonSerialized]
    public List<LotteryPoolSaveData> poolDatas;
    public string SaveInfo;
    public List<int> HasGotIntegralRewardIDLst = new List<int>();
    public int LotteryBuyLimits = 100000;
    /// <summary>
    /// Reused by every SerializedSaveInfo call, which clears it by setting Length to 0 before
    /// appending.
    /// </summary>
    [System.NonSerialized]
    private StringBuilder saveBuilder = new StringBuilder();

    public List<LotteryPoolSaveData> GetPoolDatas()
    {
        if (poolDatas == null)
        {
            poolDatas = new List<LotteryPoolSaveData>();
        }
        // Parsing happens only when the list is empty, so counts already held in memory are not
        // overwritten by an older SaveInfo.
        if (poolDatas.Count == 0)
        {
            deserializeSaveInfo();
        }
        return poolDatas;
    }

    /// <summary>
    /// Runs after deserialization, so poolDatas is already filled before any caller reads it.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        deserializeSaveInfo();
    }

    //格式: 卡池ID,单抽数量;,...#十连数量;,...@
    private void deserializeSaveInfo()
    {
        // An empty SaveInfo leaves poolDatas exactly as it was, including any counts it already
        // holds.
        if (string.IsNullOrEmpty(SaveInfo))
            return;

        if (poolDatas == null)
        {
            poolDatas = new List<LotteryPoolSaveData>();
        }
        // Clearing first keeps a second parse from adding every pool again.
        poolDatas.Clear();

        string[] poolStrs = Util.GetStringArrayFromString(SaveInfo, '@');
        for (int i = 0; i < poolStrs.Length; i++)
        {
            if (string.IsNullOrEmpty(poolStrs[i]))
                continue;

            LotteryPoolSaveData poolData = new LotteryPoolSaveData();
            // A record "5,3;,4;#7;" splits into "5,3;,4;" and "7;". The first part then splits
            // into "5", "3;" and "4;".
            string[] sections = Util.GetStringArrayFromString(poolStrs[i], '#');

            string[] singleStrs = Util.GetStringArrayFromString(sections[0], ',');
            // TryParse writes 0 on failure, so an unreadable id becomes 0 rather than keeping the
            // -10000 default.
            int.TryParse(singleStrs[0], out poolData.PoolId);
            for (int j = 1; j < singleStrs.Length; j++)
            {
                // Each count is written with a trailing ';', so only the first value is kept: "3;"
                // gives 3.
                int[] values = Util.GetIntArrayFromString(singleStrs[j], ';');
                poolData.itemPoolDataNum.Add(values[0]);
            }

            // Needs a '#' in every record; a pool with no single-draw counts is written as its id
            // followed directly by '#'.
            string[] tenStrs = Util.GetStringArrayFromString(sections[1], ',');
            for (int j = 0; j < tenStrs.Length; j++)
            {
                int[] values = Util.GetIntArrayFromString(tenStrs[j], ';');
                poolData.itemPoolForTenDataNum.Add(values[0]);
            }
            poolDatas.Add(poolData);
        }
    }

    /// <summary>
    /// Runs before serialization, so the written SaveInfo matches the current counts.
    /// </summary>
    [OnSerializing]
    private void OnSerialized(StreamingContext context)
    {
        SerializedSaveInfo();
    }

    public void SerializedSaveInfo()
    {
        List<LotteryPoolSaveData> datas = GetPoolDatas();
        // An empty list returns here and leaves SaveInfo holding its previous text.
        if (datas == null || datas.Count == 0)
            return;

        saveBuilder.Length = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            LotteryPoolSaveData poolData = datas[i];
            saveBuilder.Append(poolData.PoolId);
            // With no single-draw counts the id is followed directly by '#', e.g. "5#7;@", which
            // the parser needs because it always reads the part after '#'.
            saveBuilder.Append(poolData.itemPoolDataNum.Count > 0 ? ',' : '#');
            for (int j = 0; j < poolData.itemPoolDataNum.Count; j++)
            {
                saveBuilder.Append(poolData.itemPoolDataNum[j]);
                saveBuilder.Append(';');
                // The last single-draw count closes with '#' instead of ','. Single [3,4] with ten
                // [7] for pool 5 becomes "5,3;,4;#7;@".
                saveBuilder.Append(j < poolData.itemPoolDataNum.Count - 1 ? ',' : '#');
            }
            for (int j = 0; j < poolData.itemPoolForTenDataNum.Count; j++)
            {
                saveBuilder.Append(poolData.itemPoolForTenDataNum[j]);
                saveBuilder.Append(';');
                if (j < poolData.itemPoolForTenDataNum.Count - 1)
                {
                    saveBuilder.Append(',');
                }
            }
            // '@' ends each pool record; the parser skips the empty piece after the final '@'.
            saveBuilder.Append('@');
        }
        Debug.LogError(saveBuilder.ToString());
        SaveInfo = saveBuilder.ToString();
    }
}
