/*
 * Parses delimited configuration strings into int or float arrays, flattened pairs and triples,
 * item lists and reward structures. The two-level splitters break on the outer separator, then the
 * inner one, and store each group at a stride of 2 or 3 in one flat array. The item and dictionary
 * parsers are built on SplitToIntArr2. Fields that fail to parse are left as 0, because TryParse
 * writes 0 on failure, and the failure is logged through PGDebug.LogError. Null or empty input
 * returns null in most methods.
 */
using System;
using System.Collections.Generic;
using PG;

/// <summary>
///     用于数组之类的拆分
/// </summary>
public class SplitUtils : Singleton<SplitUtils> {
    public SplitUtils() {
    }

    /// <summary>
    ///     构造函数
    /// </summary>
    public override void Init() {
    }

    /// <summary>
    ///     分割字符为int数组
    /// </summary>
    /// <param name="srcStr">原字符</param>
    /// <param name="splitChar">分割符</param>
    /// <returns>int数组</returns>
    public int[] SplitToIntArr(string srcStr, char splitChar = '|') {
        // Callers must handle null; an empty input does not give an empty array.
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        // "1|x|3" gives [1,0,3] with one error logged, and a trailing separator such as "1|2|"
        // adds a final empty field that also becomes 0.
        var strArr = srcStr.Split(splitChar);
        var result = new int[strArr.Length];
        for (int i = 0, length = result.Length; i < length; i++) {
            if (!int.TryParse(strArr[i], out result[i])) {
                PGDebug.LogError(string.Format("{0}转换成int出错, 原字符串是{1}", strArr[i], srcStr));
            }
        }
        return result;
    }

    /// <summary>
    ///     分割字符串为float数组
    /// </summary>
    /// <param name="srcStr">原字符</param>
    /// <param name="splitChar">分割符</param>
    /// <returns>float数组</returns>
    public float[] SplitToFloatArr(string srcStr, char splitChar = '|') {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        var strArr = srcStr.Split(splitChar);
        var result = new float[strArr.Length];
        for (int i = 0, length = result.Length; i < length; i++) {
            // float.TryParse without a format provider follows the current culture's decimal
            // separator.
            if (!float.TryParse(strArr[i], out result[i])) {
                PGDebug.LogError(string.Format("{0}转换成float出错, 原字符串是{1}", strArr[i], srcStr));
            }
        }
        return result;
    }

    /// <summary>
    ///     分割字符为int数组
    /// </summary>
    /// <param name="srcStr">原字符</param>
    /// <param name="splitChar1">分割符1</param>
    /// <param name="splitChar2">分割符2</param>
    /// <returns>int数组</returns>
    public int[] SplitToIntArr2(string srcStr, char splitChar1 = '|', char splitChar2 = ';') {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        var primaryStrArr = srcStr.Split(splitChar1);
        // "1;2|3;4" gives [1,2,3,4]; group i occupies slots i*2 and i*2+1.
        var result = new int[primaryStrArr.Length * 2];
        for (int i = 0, length = primaryStrArr.Length; i < length; i++) {
            var level2StrArr = primaryStrArr[i].Split(splitChar2);
            // A group without exactly two parts stops parsing. The groups read so far are
            // returned, and the rest of the slots stay 0, so "1;2|3" gives [1,2,0,0].
            if (level2StrArr.Length != 2) {
                PGDebug.LogError(string.Format("配置解析出错，原字符串是{0}", srcStr));
                return result;
            }

            bool ok = int.TryParse(level2StrArr[0], out result[i * 2]);
            ok &= int.TryParse(level2StrArr[1], out result[i * 2 + 1]);
            if (!ok) {
                PGDebug.LogError(string.Format("{0}转换成int出错, 原字符串是{1}", primaryStrArr[i], srcStr));
            }
        }
        return result;
    }

    /// <summary>
    ///     分割字符为int数组
    /// </summary>
    /// <param name="srcStr">原字符</param>
    /// <param name="splitChar1">分割符1</param>
    /// <param name="splitChar2">分割符2</param>
    /// <returns>int数组</returns>
    public int[] SplitToIntArr3(string srcStr, char splitChar1 = '|', char splitChar2 = ';') {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        string[] primaryStrArr = srcStr.Split(splitChar1);
        // Stride 3. For example, "1;2;3|4;5;6" gives [1,2,3,4,5,6].
        var result = new int[primaryStrArr.Length * 3];
        for (int i = 0, length = primaryStrArr.Length; i < length; i++) {
            string[] level2StrArr = primaryStrArr[i].Split(splitChar2);
            // Same early return as the pair version: later triples remain 0.
            if (level2StrArr.Length != 3) {
                PGDebug.LogError(string.Format("配置解析出错，原字符串是{0}", srcStr));
                return result;
            }

            bool ok = int.TryParse(level2StrArr[0], out result[i * 3]);
            ok &= int.TryParse(level2StrArr[1], out result[i * 3 + 1]);
            ok &= int.TryParse(level2StrArr[2], out result[i * 3 + 2]);
            if (!ok) {
                PGDebug.LogError(string.Format("{0}转换成int出错, 原字符串是{1}", primaryStrArr[i], srcStr));
            }
        }
        return result;
    }

    /// <summary>
    ///     分割字符为float数组
    /// </summary>
    /// <param name="srcStr">原字符</param>
    /// <param name="splitChar1">分割符1</param>
    /// <param name="splitChar2">分割符2</param>
    /// <returns>float数组</returns>
    public float[] SplitToFloatArr2(string srcStr, char splitChar1 = '|', char splitChar2 = ';') {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        var primaryStrArr = srcStr.Split(splitChar1);
        var result = new float[primaryStrArr.Length * 2];
        for (int i = 0, length = primaryStrArr.Length; i < length; i++) {
            // Unlike SplitToIntArr2, the part count is not checked here, and parts beyond the
            // second are ignored.
            var level2StrArr = primaryStrArr[i].Split(splitChar2);
            bool ok = float.TryParse(level2StrArr[0], out result[i * 2]);
            ok &= float.TryParse(level2StrArr[1], out result[i * 2 + 1]);
            if (!ok) {
                PGDebug.LogError(string.Format("{0}转换成float出错, 原字符串是{1}", primaryStrArr[i], srcStr));
            }
        }
        return result;
    }

    /// <summary>
    ///     解析成奖励结构体
    /// </summary>
    /// <param name="srcStr">原字符串</param>
    /// <param name="splitChar1">字符串分割符1</param>
    /// <param name="splitChar2">字符串分割符2</param>
    /// <returns>奖励数组</returns>
    public NewItemStruct[] ParseToNewItemStructArr(string srcStr, char splitChar1 = ';', char splitChar2 = ':') {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        // The defaults here are ';' between items and ':' within one, unlike SplitToIntArr2. For
        // example, "1001:5;1002:3" gives items (1001,5) and (1002,3).
        int[] intArr = SplitToIntArr2(srcStr, splitChar1, splitChar2);
        // One struct per pair. Pairs left as zeros by an early return become items with id 0 and
        // count 0.
        var newItemStructArr = new NewItemStruct[intArr.Length / 2];
        for (int i = 0, length = intArr.Length; i < length; i += 2) {
            int id = intArr[i];
            int num = intArr[i + 1];
            var newItemStruct = new NewItemStruct(id, num);
            newItemStructArr[i / 2] = newItemStruct;
        }

        return newItemStructArr;
    }

    /// <summary>
    ///     解析成奖励结构体
    /// </summary>
    /// <param name="srcStr">原字符串</param>
    /// <param name="splitChar1">字符串分割符1</param>
    /// <param name="splitChar2">字符串分割符2</param>
    /// <returns>奖励列表</returns>
    public List<NewItemStruct> ParseToNewItemStructLst(string srcStr, char splitChar1 = ';', char splitChar2 = ':') {
        // Empty input gives an empty list rather than null, unlike the array variant.
        var newItemStructList = new List<NewItemStruct>();
        if (string.IsNullOrEmpty(srcStr)) {
            return newItemStructList;
        }

        int[] intArr = SplitToIntArr2(srcStr, splitChar1, splitChar2);
        for (int i = 0, length = intArr.Length; i < length; i += 2) {
            newItemStructList.Add(new NewItemStruct(intArr[i], intArr[i + 1]));
        }
        return newItemStructList;
    }

    public List<NewItemStruct> ParseToNewItemStructList(string srcStr
        , bool includeRewardDataID = true
        , char splitChar1 = '|'
        , char splitChar2 = ';'
        )
    {
        List<NewItemStruct> retNILst = null;
        // Without expansion, each pair becomes an item as written, and duplicate ids are not
        // merged.
        if (!includeRewardDataID)
        {
            retNILst = ParseToNewItemStructLst(srcStr, splitChar1, splitChar2);
        }else{            
            NewItemData _newItemData = null;
            var itemsDic = new Dictionary<int, int>();
            var intArr = SplitToIntArr2(srcStr, splitChar1, splitChar2);
            for (int i = 0, length = intArr.Length; i < length; i += 2)
            {
                //包含rewardData ID 需要处理 
                _newItemData = DataManager.NewItemData.GetObject(intArr[i]);

                // A non-zero RewrdDataID makes the entry expand. The reward list is fetched once
                // per unit of the count, so "2001;3" fetches it three times, and each returned
                // id's num is summed.
                if (_newItemData.RewrdDataID != 0)
                {
                    //有配置 需要先处理
                    for (int index = 0; index < intArr[i + 1]; index++)
                    {
                        var lst = Common.GetRewardsByID(_newItemData.RewrdDataID, true);
                        foreach (var newItem in lst)
                        {
                            //加入字典
                            if (!itemsDic.ContainsKey((int)newItem.id))
                            {
                                itemsDic.Add((int)newItem.id, 0);
                            }
                            itemsDic[(int)newItem.id] += (int)newItem.num;
                        }
                    }
                }else{
                    // Plain items are summed by id, so "7;2|7;3" yields id 7 with 5.
                    var id =  intArr[i];
                    var num = intArr[i + 1];
                    //加入字典
                    if (!itemsDic.ContainsKey(id))
                    {
                        itemsDic.Add(id, num);
                    }else{
                        itemsDic[id] += num;
                    }
                }
            }

            // Merged totals are converted back to a list, with one entry per distinct id.
            retNILst = Common.ConvertDicToItemList(itemsDic);
        }

        return retNILst;
    }

    /// <summary>
    ///奖励物品有概率的解析 如例子 1004;20;10|1096;65;5|1147;20;7,
    /// </summary>
    /// <param name="srcStr"></param>
    /// <param name="splitChar1"></param>
    /// <param name="splitChar2"></param>
    /// <returns></returns>
    public RewardsStruct[] ParseToRewardsStruct(string srcStr, char splitChar1 = '|', char splitChar2 = ';') {
        // Each group is itemID;num;prob, as in the documented "1004;20;10|1096;65;5|1147;20;7".
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        var primaryStrArr = srcStr.Split(splitChar1);
        int length = primaryStrArr.Length;
        var rewardsStructArr = new RewardsStruct[length];

        ///奖励解析
        {
            int itemID;
            int num;
            int prob;
            for (int i = 0; i < length; i++) {
                var level2StrArr = primaryStrArr[i].Split(splitChar2);
                // A group without exactly three parts stops parsing, and later entries in the
                // returned array are left unset.
                if (level2StrArr.Length != 3) {
                    PGDebug.LogError(string.Format("奖励配置出错,字段内容为{0}", srcStr));
                    return rewardsStructArr;
                }

                // The TryParse results are ignored, so unparsable fields silently become 0 with no
                // log, unlike the Split helpers.
                int.TryParse(level2StrArr[0], out itemID);
                int.TryParse(level2StrArr[1], out num);
                int.TryParse(level2StrArr[2], out prob);

                rewardsStructArr[i] = new RewardsStruct(itemID, num, prob);
            }
        }
        return rewardsStructArr;
    }

    /// <summary>
    ///     用指定的字段解析 <see cref="RewardsStruct" /> 获取随机到的奖励，并解析成<see cref="NewItemStruct" />返回
    /// </summary>
    /// <param name="srcStr"></param>
    /// <param name="splitChar1"></param>
    /// <param name="splitChar2"></param>
    /// <returns></returns>
    public List<NewItemStruct> ParseRewardsDataStrToNewItemList(string srcStr, char splitChar1 = '|'
        , char splitChar2 = ';'
        )
    {
        if (string.IsNullOrEmpty(srcStr)) {
            return null;
        }

        var result = new List<NewItemStruct>();
        var rewards = ParseToRewardsStruct(srcStr, splitChar1, splitChar2);
        for (int i = 0, length = rewards.Length; i < length; i++) {
            // There is one entry per configured reward; its count comes from that reward's
            // Random().
            result.Add(new NewItemStruct((int)rewards[i].itemID, rewards[i].Random()));
        }

        return result;
    }

    /// <summary>
    ///     解析到字典里
    /// </summary>
    /// <param name="srcStr"></param>
    /// <param name="splitChar1"></param>
    /// <param name="splitChar2"></param>
    /// <returns></returns>
    public Dictionary<int, int> ParseRewardsStrToDic(string srcStr, char splitChar1 = '|', char splitChar2 = ';') {
        // Duplicate ids are summed, so "5;1|5;2" gives {5: 3}.
        var result = new Dictionary<int, int>();
        int[] intArr = SplitToIntArr2(srcStr, splitChar1, splitChar2);
        for (int i = 0, length = intArr.Length; i < length; i += 2) {
            if (!result.ContainsKey(intArr[i])) {
                result.Add(intArr[i], 0);
            }
            result[intArr[i]] += intArr[i + 1];
        }

        return result;
    }
}
