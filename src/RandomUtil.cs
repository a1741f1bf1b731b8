/*
 * Decides a yes/no outcome for a chance of fenZi in fenMu. When the denominator is above 25 it
 * rolls directly. Otherwise it keeps a per-chance cycle in PGPlayerPrefs, keyed by system type and
 * both numbers, holding fenZi, fenMu, a set of winning positions and the current position. Each
 * call advances the position by one and wins if that position is in the set. When the position
 * reaches fenMu the record is deleted, so the next call starts a new cycle. With fenZi 2, fenMu 5
 * and stored positions 2_5, calls one to five go lose, win, lose, lose, win.
 */
using PG;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机通用工具
/// 以分子分母形式存储进度，并根据分母的类型判断随机方式。
/// 当分母小于25的情况下，可以存储进
/// PGPlayerPrefs.SetString((randomSystemType.ToString() + "|" + fenZi.ToString() + "_" + fenMu.ToString(), ""));
/// 当分母大于25的情况下，随机时不采用存档机制，直接用随机算法根据概率直接出结果
/// </summary>
public class RandomUtil : MonoBehaviour
{
    //特殊情况，别调用
    private static int _rate;

    //特殊情况，别调用
    private static int _fenZiData;

    //特殊情况，别调用
    private static int _fenMuData;

    //特殊情况，别调用
    private static int _curIndexData;

    /// <summary>
    /// 随机器主函数
    /// </summary>
    /// <param name="randomSystemType"> 系统来源（后期需要做统计，也为了生成存储键值对key） </param>
    /// <param name="fenZi"> 百分比分子 </param>
    /// <param name="fenMu"> 百分比分母 </param>
    public static bool Range(RandomSystemType randomSystemType, float fenZi, float fenMu)
    {
        if (ConfigManager.Instance.RandomArrawLog)
        {
            LogTrace("开始随机 -> " + randomSystemType + "\t分子 : " + fenZi + "\tfenMu : " + fenMu);
        }

        // _fenZiData and _curIndexData are reset first so values from the previous call cannot
        // leak into the parse below.
        _fenZiData = 0;
        _curIndexData = 0;
        //如果分母大于25，说明随机的精度小于4%
        //因为分母高的情况下，无需有人为的加减调整，所以直接走随机逻辑而不采用存档逻辑
        if (fenMu > 25)
        {
            LogTrace("因为分母大于25 为" + fenMu + ",则真随机并返回");
            // A denominator above 25 uses a plain roll: a float in [0, fenMu) below fenZi.
            // It wins with about fenZi/fenMu chance.
            if (UnityEngine.Random.Range(0f, fenMu) < fenZi)
            {
                return true;
            }

            return false;
        }

        //走到这里，说明分母小于25，则采用存档做随机

        //存档键值
        string playerPrefsString = Get(randomSystemType, fenZi, fenMu);
        if (ConfigManager.Instance.RandomArrawLog)
        {
            LogTrace("获取存档数据 : " + playerPrefsString);
        }
        string[] playerPrefsStrArr = null;

        //存档数据不为空，说明存档已存在并已记录进度
        if (!string.IsNullOrEmpty(playerPrefsString))
        {
            //切割数据, 并存储进度
            //数据的结构是 : fenZi * fenMu | 种子数据 (1~25的数字，用 _ 链接) | 当前位置
            playerPrefsStrArr = Util.GetStringArrayFromString(playerPrefsString, '|');
            // Fields 0 and 1 of the stored record are compared with the requested chance. A field
            // that fails to parse reads as 0 and forces a rebuild.
            int.TryParse(playerPrefsStrArr[0], out _fenZiData);
            int.TryParse(playerPrefsStrArr[1], out _fenMuData);
            if (_fenZiData != fenZi || fenMu != _fenMuData)
            {
                //如果后期的存档结构有改变，需要删除原先的存档数据
                if (ConfigManager.Instance.RandomArrawLog)
                {
                    LogTrace("数据结构和之前不一样, 清空");
                }
                // Emptying the string routes the call into the rebuild branch below.
                playerPrefsString = string.Empty;
            }
        }

        //存档数据为空，说明存档不存在或者已经被洗掉，那么需要重新生成存档,并且获得第一个值
        if (string.IsNullOrEmpty(playerPrefsString))
        {
            //初始数据生成规则（当存档为空时）
            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("存档数据为空,开始创建初始数据!");
            }

            playerPrefsString = string.Empty;
            // A new record is built as fenZi|fenMu|positions|0. The trailing 0 means no draw has
            // happened yet in this cycle.
            playerPrefsString +=
                fenZi.ToString() + "|" +
                fenMu.ToString() + "|";
            //生成随机1~25的不重复数列
            List<int> rate1Lis = new List<int>();
            // Candidate positions run from 1 to fenMu.
            for (int i = 0; i < fenMu; i++)
            {
                rate1Lis.Add(i + 1);
            }
            List<int> seedLis = new List<int>();
            // Draws fenZi positions without replacement, so the winning set holds no repeats. For
            // a whole-number fenZi up to fenMu, each cycle of fenMu calls wins exactly fenZi
            // times.
            for (int i = 0; i < fenZi; i++)
            {
                //随机，加入存储队列，移除列表
                int rand = UnityEngine.Random.Range(0, rate1Lis.Count);
                seedLis.Add(rate1Lis[rand]);
                rate1Lis.RemoveAt(rand);
            }

            if (ConfigManager.Instance.RandomArrawLog)
            {
                for (int i = 0; i < seedLis.Count; i++)
                {
                    LogTrace("随机出种子 : " + seedLis[i]);
                }
                LogTrace("随机种子结束!!!!!");
            }

            for (int i = 0; i < seedLis.Count; i++)
            {
                // Positions are joined with '_', e.g. 2_5.
                playerPrefsString += (i == 0 ? seedLis[i].ToString() : "_" + seedLis[i]);
            }
            playerPrefsString +=
                "|" +        //当前位置
                "0";

            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("创建初始数据结果 : " + playerPrefsString);
            }
        }

        // Re-splitting here covers both a freshly built record and a loaded one.
        playerPrefsStrArr = Util.GetStringArrayFromString(playerPrefsString, '|');
        //防止错误数据，当原先的数据错误时，直接洗掉
        //到这里playerPrefsStrArr的结构已经为分子|分母|种子(1_2_6_10_...)|位置
        if (playerPrefsStrArr.Length < 4)
        {
            PGDebug.LogError("参数错误");
            return false;
        }

        if (ConfigManager.Instance.RandomArrawLog)
        {
            LogTrace("-------------------------------------------");
            LogTrace("-------------------------------------------");
        }

        //种子数据是一个由1~fenmu数值构成的不重复数列
        List<int> seeds = Util.GetIntLstFromString(playerPrefsStrArr[2], '_');

        if (ConfigManager.Instance.RandomArrawLog)
        {
            for (int i = 0; i < seeds.Count; i++)
            {
                LogTrace("获得种子数据 : " + seeds[i]);
            }
        }

        //计算当前位置，从原先的数据位置 1 开始
        int.TryParse(playerPrefsStrArr[3], out _curIndexData);
        // The stored position is the last one used, so adding one gives this call's position,
        // starting at 1 in a new cycle.
        _curIndexData++;

        if (ConfigManager.Instance.RandomArrawLog)
        {
            LogTrace("获取到了下一个位置 : " + _curIndexData);
        }

        //判定是否中奖
        if (seeds.Contains(_curIndexData))
        {
            //随机保存
            Save(randomSystemType, playerPrefsStrArr, fenZi, fenMu, _curIndexData);
            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("恭喜您中奖啦!获取到的数据得到种子");
            }
            return true;
        }
        else
        {
            //随机保存
            Save(randomSystemType, playerPrefsStrArr, fenZi, fenMu, _curIndexData);
            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("不好意思 没中奖。。。");
            }
            return false;
        }
    }

    /// <summary>
    /// 随机保存逻辑
    /// </summary>
    /// <param name="randomSystemType"> 随机系统来源 </param>
    /// <param name="partStr"> 分割后存储结构（fenZi, fenMu, seed_1_2_6_10_12, _curIndexData） </param>
    /// <param name="fenZi"> 百分比分子 </param>
    /// <param name="fenMu"> 百分比分母 </param>
    /// <param name="curIndexData"> 存档位置 </param>
    private static void Save(RandomSystemType randomSystemType, string[] partStr, float fenZi, float fenMu, int curIndexData)
    {
        //如果当期位置和存档最大位置一直，那么洗存档
        if (fenMu == curIndexData)
        {
            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("随机数组已满，需要清除存储 : " + randomSystemType + "|" + fenZi.ToString() + "_" + fenMu.ToString());
            }
            // Reaching position fenMu ends the cycle. Deleting the key makes the next Range call
            // find no record and build fresh winning positions.
            PGPlayerPrefs.DeleteKey(randomSystemType.ToString() + "|" + fenZi.ToString() + "_" + fenMu.ToString());
        }
        else
        {
            //保存进度
            partStr[partStr.Length - 1] = curIndexData.ToString();
            string str = string.Empty;
            for (int i = 0; i < partStr.Length; i++)
            {
                str += i == 0 ? partStr[i] : "|" + partStr[i];
            }

            if (ConfigManager.Instance.RandomArrawLog)
            {
                LogTrace("保存数据 : key : " + randomSystemType.ToString() + "|" + fenZi.ToString() + "_" + fenMu.ToString() + "\t\tvalue : " + str);
            }
            PGPlayerPrefs.SetString(randomSystemType.ToString() + "|" + fenZi.ToString() + "_" + fenMu.ToString(), str);
        }
    }

    private static string Get(RandomSystemType randomSystemType, float fenZi, float fenMu)
    {
        // Returns an empty string when no record exists for this key, which Range treats as the
        // start of a new cycle.
        return PGPlayerPrefs.GetString(randomSystemType.ToString() + "|" + fenZi.ToString() + "_" + fenMu.ToString(), string.Empty);
    }

    private static void LogTrace(string str)
    {
        // Every trace line goes out through PGDebug.LogError.
        PGDebug.LogError(str);
    }
}
