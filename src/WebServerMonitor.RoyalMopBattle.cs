/*
 * Serves local versions of web requests for this monitor: a save of the login data that waits
 * until the next frame, removal of finished daily-task keys from a login record, and a quick Royal
 * Duel mop-up battle. The battle handler reads both sides' character lists from the request and
 * lowers their CurHP in place as the teams fight slot by slot. It then puts those same lists into
 * the reply from GetRecWebLocalData and broadcasts the reply with the request. Other methods ask
 * for a save by setting SaveLoginMsgPerFrame, and Update carries it out once and clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 监视器
/// </summary>
public partial class WebServerMonitor : MonoBehaviour
{
    private static bool _isFirstLogin = false;

    public static bool NeedRandomDaoJuShop = false;

    private static List<int> dontUseRewrdType = new List<int>() { 4330, 5500 };

    private class StageRefreshInfo
    {
        public List<string> StageCountResetFlag = new List<string>();
    }

    public bool SaveLoginMsgPerFrame
    {
        get
        {
            return _saveLoginMsgPerFrame;
        }
        set
        {
            _saveLoginMsgPerFrame = value;
        }
    }

    /// <summary>
    /// However many saves are requested during a frame, they turn into a single SaveLoginMsg call
    /// here.
    /// </summary>
    public void Update()
    {
        if (_saveLoginMsgPerFrame)
        {
            SaveLoginMsg();
            _saveLoginMsgPerFrame = false;
        }
    }

    /// <summary>
    /// 删除已完成的每日任务记录
    /// </summary>
    /// <param name="recLogin"></param>
    /// <param name="key"></param>
    /// <param name="globalEqual">true为完全匹配，false为前缀匹配</param>
    /// <returns></returns>
    public bool DeleteHasDailyTasks(RecLogin recLogin, string key, bool globalEqual = true)
    {
        // Returns false, and nothing is saved, when there is no record or no finished-task list to
        // edit.
        if (recLogin == null)
        {
            return false;
        }
        if (recLogin.UserInfo.HasFinishDailyTasks == null)
        {
            return false;
        }
        List<string> finishedTasks = recLogin.UserInfo.HasFinishDailyTasks;
        // Matches are collected first and removed in a second pass, so the list is never changed
        // while it is being indexed; removeList holds each matching string only once.
        List<string> removeList = new List<string>();
        for (int i = 0; i < finishedTasks.Count; i++)
        {
            string task = finishedTasks[i];
            // With globalEqual false the key works as a prefix, so the key "daily_" matches both
            // "daily_1" and "daily_2".
            bool match = globalEqual ? task.Equals(key) : task.StartsWith(key);
            if (match && !removeList.Contains(task))
            {
                removeList.Add(task);
            }
        }
        bool removed = false;
        for (int i = 0; i < removeList.Count; i++)
        {
            if (finishedTasks.Contains(removeList[i]))
            {
                // List.Remove drops only the first equal entry, so a string stored twice loses one
                // copy per call: ["a","a","b"] with key "a" ends as ["a","b"] and the method
                // returns true.
                finishedTasks.Remove(removeList[i]);
                removed = true;
            }
        }
        if (removed)
        {
            // A save is scheduled only when the edited record is the monitor's own LoginData
            // instance; for any other record the change is reported only through the return value.
            if (LoginData == recLogin)
            {
                SaveLoginMsgPerFrame = true;
            }
            return true;
        }
        return false;
    }


    #region 皇室争霸
    void OnRoyalMopBattle(ReqWebBase msg)
    {
        ReqRoyalDuelMopBattle reqData = msg as ReqRoyalDuelMopBattle;
        List<MopCharSelfData> atkList = reqData.SelfMopLst;
        List<MopCharEnemyData> defList = reqData.EnemyMopLst;
        int allValidNum = atkList.Count;
        int oppAllValidNum = defList.Count;
        int oneTeamNum = Singleton<ProxyRoyalDuel>.Instance.oneTeamNum;
        // Teams per side, rounded up: 7 characters with oneTeamNum 3 give (7-1)/3+1 = 3 teams.
        int maxBattle = (atkList.Count - 1) / oneTeamNum + 1;
        int oppMaxBattle = (defList.Count - 1) / oneTeamNum + 1;
        int battleNum = 0;
        int oppBattleNum = 0;
        // Size of the current team, which is smaller only for a short last team: for team index 2
        // of 7 characters, Min(7, 9) - 6 = 1.
        int curOneTeamNum = Mathf.Min(atkList.Count, oneTeamNum * (battleNum + 1)) - oneTeamNum * battleNum;
        int curOppOneTeamNum = Mathf.Min(defList.Count, oneTeamNum * (oppBattleNum + 1)) - oneTeamNum * oppBattleNum;
        // Deaths within the current team; when this count reaches the team size, that side moves
        // on to its next team and the count starts again from zero.
        int curBattleDiedNum = 0;
        int curzOppBattleDiedNum = 0;
        float factor = 1;
        factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_FAST_BATTLE_DMG_FACTOR);
        // In each pass, every slot position attacks once on both sides; the fighting continues
        // until one side has used up all its teams.
        while (battleNum < maxBattle && oppBattleNum < oppMaxBattle)
        {
            for (int poi = 0; poi < oneTeamNum; poi++)
            {
                MopCharSelfData atkData = null;
                int atkPos = battleNum * oneTeamNum + poi;
                if (atkPos < allValidNum)
                {
                    atkData = atkList[atkPos];
                }
                if (atkData != null && atkData.CurHP > 0)
                {
                    MopCharEnemyData def = Singleton<ProxyRoyalDuel>.Instance.GetTargetChar<MopCharEnemyData>(oppBattleNum,
                    poi, curOppOneTeamNum, defList);
                    // A null target is handled as the current enemy team having no one left to
                    // hit: the code moves to the next enemy team and looks for a target there, or
                    // stops when no team remains.
                    if (def == null)
                    {
                        oppBattleNum++;
                        if (oppBattleNum >= oppMaxBattle)
                        {
                            // break leaves only the slot loop; the while condition then fails
                            // because oppBattleNum has reached oppMaxBattle.
                            break;
                        }
                        curOppOneTeamNum = Mathf.Min(defList.Count, oneTeamNum * (oppBattleNum + 1)) - oneTeamNum * oppBattleNum;
                        curzOppBattleDiedNum = 0;
                        def = Singleton<ProxyRoyalDuel>.Instance.GetTargetChar<MopCharEnemyData>(oppBattleNum, poi, curOppOneTeamNum, defList);
                    }
                    // Multiplier by power ratio (ZDL): at 2x or more it is 5, at 1.5x or more it
                    // is 3, at 0.5x or less it is 0.1. Otherwise it returns to the base value.
                    if ((atkData.ZDL * 1f / def.ZDL) >= 1.5f)
                    {
                        if ((atkData.ZDL * 1f / def.ZDL) >= 2f)
                        {
                            factor = 5f;
                        }
                        else
                        {
                            factor = 3f;
                        }
                    }
                    else if ((atkData.ZDL * 1f / def.ZDL) <= 0.5f)
                    {
                        factor = 0.1f;
                    }
                    else
                    {
                        factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_FAST_BATTLE_DMG_FACTOR);
                    }
                    // Own hits are GetBeatHP multiplied by the ratio factor and cut to an int; for
                    // example, ZDL 3000 against 1200 is a ratio of 2.5, which gives factor 5, so a
                    // base of 40 becomes 200. Enemy counterattacks below use the base value
                    // without a factor.
                    int beatHP = (int)((Singleton<ProxyRoyalDuel>.Instance.GetBeatHP(atkData.ZDL, def.ZDL, def.MaxHP)) * factor);
                    def.CurHP -= beatHP;
                    if (def.CurHP <= 0)
                    {
                        def.CurHP = 0;
                        curzOppBattleDiedNum++;
                        if (curzOppBattleDiedNum >= curOppOneTeamNum)
                        {
                            oppBattleNum++;
                            if (oppBattleNum >= oppMaxBattle)
                            {
                                break;
                            }
                            curOppOneTeamNum = Mathf.Min(defList.Count, oneTeamNum * (oppBattleNum + 1)) - oneTeamNum * oppBattleNum;
                            curzOppBattleDiedNum = 0;
                        }
                    }
                }
                // After the own slot acts, the enemy at the same slot of the current enemy team
                // strikes back if it is alive; that team may have just advanced.
                MopCharEnemyData defData = null;
                int defPos = oppBattleNum * oneTeamNum + poi;
                if (defPos < oppAllValidNum)
                {
                    defData = defList[defPos];
                }
                if (defData != null && defData.CurHP > 0)
                {
                    MopCharSelfData atk = Singleton<ProxyRoyalDuel>.Instance.GetTargetChar<MopCharSelfData>(battleNum, poi,
                    curOneTeamNum, atkList);
                    if (atk == null)
                    {
                        battleNum++;
                        if (battleNum >= maxBattle)
                        {
                            break;
                        }
                        curOneTeamNum = Mathf.Min(atkList.Count, oneTeamNum * (battleNum + 1)) - oneTeamNum * battleNum;
                        curBattleDiedNum = 0;
                        atk = Singleton<ProxyRoyalDuel>.Instance.GetTargetChar<MopCharSelfData>(battleNum, poi, curOneTeamNum, atkList);
                    }
                    int beatHP = Singleton<ProxyRoyalDuel>.Instance.GetBeatHP(defData.ZDL, atk.ZDL, atk.MaxHP);
                    atk.CurHP -= beatHP;
                    if (atk.CurHP <= 0)
                    {
                        atk.CurHP = 0;
                        curBattleDiedNum++;
                        if (curBattleDiedNum >= curOneTeamNum)
                        {
                            battleNum++;
                            if (battleNum >= maxBattle)
                            {
                                break;
                            }
                            curOneTeamNum = Mathf.Min(atkList.Count, oneTeamNum * (battleNum + 1)) - oneTeamNum * battleNum;
                            curBattleDiedNum = 0;
                        }
                    }
                }
            }
        }
        RecRoyalDuelMopBattle recData = GetRecWebLocalData(reqData) as RecRoyalDuelMopBattle;
        // The loop stops as soon as one side's team index reaches its total, so true means the
        // enemy ran out of teams first and own teams remain.
        recData.MopResult = battleNum < maxBattle;
        // The request's own lists go back in the reply, carrying the CurHP values changed above.
        recData.SelfMopInfoLst = atkList;
        recData.EnemyMopInfoLst = defList;
        _broadcast(reqData, recData);
    }
    #endregion

}
