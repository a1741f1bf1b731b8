/*
 * Runs automatic sweeping ("mop") of cave layers. StartMopping sets IsMopping, and
 * CheckAndExploreByPathIndex then steps m_CurPathIndex from -1 (the boss) through the paths. For
 * each path it uses the saved explore item type to explore a door, open a box, start a battle or
 * move on. Request callbacks advance the index and re-enter CheckAndExploreByPathIndex after a
 * coroutine delay hosted on GameRunningData.Instance, so the sweep continues through callbacks
 * rather than a loop. At the end of a layer it either hints at or requests the next layer, or ends
 * mopping on the last layer. GetMopBeatHP computes sweep damage from the two fighting strengths
 * and a max HP.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;


/// <summary>
/// One hit in a sweep battle. ToString reports the struck side and m_BeatHP but leaves out m_CurHP.
/// </summary>
public struct MopBattleData
{
    public MopBeatRole m_MopBeatRoleType;
    public long m_BeatHP;
    public long m_CurHP;

    public override string ToString()
    {
        return string.Format("受攻击方: {0}   受伤血量为: {1}", m_MopBeatRoleType.ToString(), m_BeatHP);
    }
};

public class MopBattle
{
    public int pathIndex;

    public int xiaKeID;
    public int xiaKeOriginHPValue;
    public long xiaKeMaxHPValue;

    public int enemyID;
    public long enemyOriginHPValue;
    public long enemyMaxHPValue;
    public int enemyZDLValue;
    public int levelID;
    public bool isFakerPlayer;
    public string FakePlayerName;

    public List<MopBattleData> mopBattleDataList;

    public bool isSucceed;
}

public class CaveRushMopUtils : Singleton<CaveRushMopUtils>
{
    /// <summary>
    /// Fetches GameRunningData.Instance the first time it is needed. It is the host for every
    /// coroutine started in this class, so the delays stop working if that object is gone.
    /// </summary>
    public MonoBehaviour TestGlobalMonoBehaviour
    {
        get
        {
            if (m_TestGlobalMoboBehaviour == null)
            {
                m_TestGlobalMoboBehaviour = GameRunningData.Instance;
            }
            return m_TestGlobalMoboBehaviour;
        }
    }

    /// <summary>
    /// Holds -1 for the boss step, 0 to 4 for the paths, and MAX_PATH_COUNT (5) once the layer is
    /// finished.
    /// </summary>
    private int m_CurPathIndex = 0;

    /// <summary>
    /// m_StepTime is the pause in seconds between sweep steps. m_DelayTimeWhenToNextLayer is the
    /// pause before the first step on a new layer.
    /// </summary>
    public float m_StepTime = 1f;
    public float m_DelayTimeWhenToNextLayer = 1f;

    public const int MAX_PATH_COUNT = 5;

    public bool m_IsBossShow = false;

    /// <summary>
    /// With the default baseZDLValue of 2000, the inverse becomes 0.0005.
    /// </summary>
    public override void Init()
    {
        inverse_baseZDLValue = 1f / baseZDLValue;
    }

    //攻击方血量掉血百分比
    //factor1:担心除数过小数值会不正确
    public float baseFactor1 = 0.05f;
    public float baseFactor2 = 0.3f;

    //基准战力
    public float baseZDLValue = 2000f;
    public float inverse_baseZDLValue = 1f; //运算用倒置基准战力

    public float xiaKeZDLFactor = 1.2f;

    //扫荡
    private MonoBehaviour m_TestGlobalMoboBehaviour;

    /// <summary>
    /// The setter broadcasts the state on every assignment, even when the value hasn't changed.
    /// </summary>
    private bool m_IsMopping = false;
    public bool IsMopping
    {
        get
        {
            return m_IsMopping;
        }
        set
        {
            m_IsMopping = value;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_REFRESH_MOP_STATE.ToString(), m_IsMopping);
        }
    }

    /// <summary>
    /// IsMopping is set to true before the hero check and cleared again if the check fails; a
    /// refused ticket request clears it in ReqCaveRushUseMopCoin.
    /// </summary>
    public void StartMopping()
    {
        IsMopping = true;
        // Starting at -1 makes the first CheckAndExploreByPathIndex call look at the boss before
        // any path.
        m_CurPathIndex = -1;
        CaveRushXiaKeData curOnBattleFightXiaKe = CaveRushUtils.GetCurOnBattleFightXiaKe();
        // A missing fight hero or one with no HP left ends mopping before any ticket is used.
        if (curOnBattleFightXiaKe == null || curOnBattleFightXiaKe.CurHPAbsolute <= 0)
        {
            HudTips.Instance.PlayTip("当前没有可以进行扫荡的侠客", 1);
            EndMopping();
            return;
        }
        //扫荡之前使用一次扫荡券
        if (CaveRushReqUtils.Instance.ReqCaveRushUseMopCoin())
        {
            //开始扫荡
            CheckAndExploreByPathIndex(m_CurPathIndex);
        }
    }

    public void EndMopping()
    {
        IsMopping = false;
    }

    /// <summary>
    /// Restarts at path 0, which skips the boss step.
    /// </summary>
    public void ContinueExplore()
    {
        m_CurPathIndex = 0;
        CheckAndExploreByPathIndex(m_CurPathIndex);
    }

    /// <summary>
    /// Each call first returns if mopping has stopped, which is how clearing IsMopping halts the
    /// chain at the next step. The call finishes by sending a request, waiting for the boss, moving
    /// to the next layer, or calling itself for another path.
    /// </summary>
    public void CheckAndExploreByPathIndex(int pathIndex)
    {
        if (!IsMopping)
        {
            return;
        }

        this.m_CurPathIndex = pathIndex;
        // For example, an index of 5 after the last path ends the layer. So does a door with no
        // live thief left. Layers below m_CurLevelMaxLayer get a next-layer hint, and the last
        // layer ends the sweep.
        if (m_CurPathIndex >= MAX_PATH_COUNT || CheckCanGotoNextLayer())
        {
            int curLevelMaxLayer = CaveRushUtils.m_CurLevelMaxLayer;
            if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer < curLevelMaxLayer)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), true);
            }
            else
            {
                EndMopping();
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString());
            }

            return;
        }

        //BOSS等待
        if (m_CurPathIndex == -1)
        {
            if (!IsMopping)
            {
                return;
            }

            // While the boss is alive, the battle request waits until m_IsBossShow is true or 5
            // seconds pass, then fights with the first battle hero. This call returns without
            // advancing, and the result isn't handled here.
            if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP > 0)
            {
                int xiaKeBattleID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
                TestGlobalMonoBehaviour.StartCoroutine(WaitUntil_DelayAction(CheckIsBossShow, 5.0f, () =>
                {
                    CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_CurPathIndex, xiaKeBattleID);
                }));

                return;
            }
            else
            {
                //BOSS打死后进入下个方向
                m_CurPathIndex += 1;
            }
        }

        // A path with no save info hasn't been explored yet, so a door-explore request is sent and
        // OnExploreDoorFinished continues the sweep.
        CaveRushExploreSaveInfo curExploreSaveInfo = CaveRushUtils.GetExploreInfoByPathIndex(m_CurPathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
        if (curExploreSaveInfo == null)
        {
            if (IsMopping)
            {
                CaveRushReqUtils.Instance.ReqCaveRushExploreDoor(m_CurPathIndex, OnExploreDoorFinished);
            }
            return;
        }

        switch ((ExploreItemType)curExploreSaveInfo.ExploreItemType)
        {
            case ExploreItemType.Empty:
            case ExploreItemType.Trap:
            case ExploreItemType.HP_Vial:
                {
                    // `m_CurPathIndex += 1` passes the new value. These calls run at once with no
                    // delay, so paths that are already explored are skipped within one call stack.
                    CheckAndExploreByPathIndex(m_CurPathIndex += 1);
                    break;
                }
            case ExploreItemType.Treasure:
                {
                    var boxState = curExploreSaveInfo.Opened;
                    if (boxState)
                    {
                        CheckAndExploreByPathIndex(m_CurPathIndex += 1);
                    }
                    else
                    {
                        CaveRushReqUtils.Instance.ReqCaveRushOpenBox(m_CurPathIndex, OnBoxOpenedFinished);
                    }
                    break;
                }
            // A ThiefWithDoor whose thief is dead behaves like a door. The sweep jumps to the
            // first live thief elsewhere, or shows the next-layer hint if there isn't one.
            case ExploreItemType.ThiefWithDoor:
                {
                    if (curExploreSaveInfo.CurHP == 0)
                    {
                        int needFightThiefIndex = GetNeedFightThiefPathIndex();
                        if (needFightThiefIndex == -1)
                        {
                            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), true);
                            break;
                        }
                        CheckAndExploreByPathIndex(needFightThiefIndex);
                    }
                    else
                    {
                        // Battles always use CurBattleXiaKeIDList[0], so this list must not be
                        // empty while mopping.
                        int heroCardID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
                        CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_CurPathIndex, heroCardID);
                    }
                    break;
                }
            case ExploreItemType.Thief:
                {
                    if (curExploreSaveInfo.CurHP == 0)
                    {
                        CheckAndExploreByPathIndex(m_CurPathIndex += 1);
                    }
                    else
                    {
                        int heroCardID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
                        CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_CurPathIndex, heroCardID);
                    }
                    break;
                }
            case ExploreItemType.Door:
                {
                    int needFightThiefIndex = GetNeedFightThiefPathIndex();
                    if (needFightThiefIndex == -1)
                    {
                        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), true);
                        break;
                    }
                    CheckAndExploreByPathIndex(needFightThiefIndex);
                    break;
                }
            default:
                {
                    PG.PGDebug.LogError(string.Format("没有类型为{0}的物体", curExploreSaveInfo.ExploreItemType));
                    break;
                }
        }
    }

    /// <summary>
    /// Trap and vial results request an HP change, a treasure requests a box opening, and thieves
    /// start a battle. These cases return and let their own callbacks continue. Empty results, and
    /// unknown types after logging, fall through to the delayed step below.
    /// </summary>
    private void OnExploreDoorFinished(CaveRushExploreSaveInfo saveInfo)
    {
        switch ((ExploreItemType)saveInfo.ExploreItemType)
        {
            case ExploreItemType.Trap:
                {
                    CaveRushReqUtils.Instance.ReqCaveRushChangeHP(saveInfo, OnHPChangedFinished);
                    return;
                }
            case ExploreItemType.HP_Vial:
                {
                    CaveRushReqUtils.Instance.ReqCaveRushChangeHP(saveInfo, OnHPChangedFinished);
                    return;
                }
            case ExploreItemType.Treasure:
                {
                    CaveRushReqUtils.Instance.ReqCaveRushOpenBox(saveInfo.PathIndex, OnBoxOpenedFinished);
                    return;
                }
            case ExploreItemType.ThiefWithDoor:
                {
                    int heroCardID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
                    CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_CurPathIndex, heroCardID);
                    return;
                }
            case ExploreItemType.Thief:
                {
                    int heroCardID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
                    CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_CurPathIndex, heroCardID);
                    return;
                }
            case ExploreItemType.Empty:
                {
                    break;
                }
            case ExploreItemType.Door:
                {
                    int needFightThiefIndex = GetNeedFightThiefPathIndex();
                    if (needFightThiefIndex == -1)
                    {
                        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), true);
                        return;
                    }
                    CheckAndExploreByPathIndex(needFightThiefIndex);
                    return;
                }
            default:
                {
                    PG.PGDebug.LogError(string.Format("没有处理自动扫荡{0}类型的物体", saveInfo.ExploreItemType));
                    break;
                }
        }

        // After m_StepTime the index moves forward. Reaching exactly 5 ends the layer: the next
        // layer is requested unless this is the last one, which ends the sweep.
        TestGlobalMonoBehaviour.StartCoroutine(WaitFor_TestDelayAction(m_StepTime, () =>
        {
            m_CurPathIndex += 1;
            if (CheckLayerMopEnd())   //到第5个探索时探索结束，当前层是否探索完毕
            {
                if (!CheckCaveRushCompleted())
                {
                    //跳转到下一层
                    CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer(OnGotoNextLayer);
                }
                else
                {
                    EndMopping();
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString());
                }
            }
            else
            {
                CheckAndExploreByPathIndex(m_CurPathIndex);
            }
        }));
    }

    //改变血量补助方法
    private void OnHPChangedFinished()
    {
        // The index moves forward before the hero check, so the path that changed HP isn't visited
        // again.
        m_CurPathIndex += 1;
        if (CheckLayerMopEnd())   //到第5个探索时探索结束，当前层是否探索完毕
        {
            if (!CheckCaveRushCompleted())
            {
                //跳转到下一层
                CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer(OnGotoNextLayer);
            }
            else
            {
                EndMopping();
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString());
            }
        }
        else
        {
            List<CaveRushXiaKeSaveInfo> curOnBattleXiaKeList = CaveRushUtils.GetCurOnBattleFightXiaKeSaveInfoList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
            // A first on-battle hero at zero HP or below is swapped for the next alive hero. When
            // none is left, mopping ends and the game-over panel is requested.
            if (CaveRushUtils.IsFloatValueLessEqual(curOnBattleXiaKeList[0].CurHPPercent, 0))
            {
                int nextMopXiaKeCardID = GetNextMopXiaKe();
                if (nextMopXiaKeCardID == 0)
                {
                    EndMopping();
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_OPEN_GAME_OVER_PANEL.ToString());
                    return;
                }

                List<int> changeXiaKe = new List<int>();
                changeXiaKe.Add(nextMopXiaKeCardID);
                // A hero swap costs one ticket. If the ticket request fails, the swap is still
                // requested but without OnChangeCurBattleXiaKeFinished, so the sweep doesn't
                // continue from here.
                if (CaveRushReqUtils.Instance.ReqCaveRushUseMopCoin())
                {
                    //更换出战侠客
                    CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(changeXiaKe, OnChangeCurBattleXiaKeFinished);
                }
                else
                {
                    CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(changeXiaKe);
                    HudTips.Instance.PlayTip("扫荡券不足", 1);
                }
            }
            else
            {
                TestGlobalMonoBehaviour.StartCoroutine(WaitFor_TestDelayAction(m_StepTime, () =>
                {
                    CheckAndExploreByPathIndex(m_CurPathIndex);
                }));
            }
        }
    }

    /// <summary>
    /// Retries the same index with the new hero after m_StepTime.
    /// </summary>
    private void OnChangeCurBattleXiaKeFinished()
    {
        TestGlobalMonoBehaviour.StartCoroutine(WaitFor_TestDelayAction(m_StepTime, () =>
        {
            CheckAndExploreByPathIndex(m_CurPathIndex);
        }));
    }

    /// <summary>
    /// Unlike OnHPChangedFinished, the index moves forward only after the delay.
    /// </summary>
    private void OnBoxOpenedFinished()
    {
        TestGlobalMonoBehaviour.StartCoroutine(WaitFor_TestDelayAction(m_StepTime, () =>
        {
            m_CurPathIndex += 1;
            if (CheckLayerMopEnd())  //到第5个探索时探索结束，当前层是否探索完毕
            {
                if (!CheckCaveRushCompleted())
                {
                    //跳转到下一层
                    CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer(OnGotoNextLayer);
                }
                else
                {
                    EndMopping();
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString());
                }
            }
            else
            {
                CheckAndExploreByPathIndex(m_CurPathIndex);
            }
        }));
    }

    /// <summary>
    /// The mask is lifted first. If mopping has already stopped, the floor box is shown with a null
    /// callback and nothing continues. Otherwise the callback restarts the sweep at the boss step,
    /// unless the current layer is above MaxReachLayer, in which case mopping ends.
    /// </summary>
    public void OnGotoNextLayer()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_MASK_ON_GOTO_NEXT_LAYER.ToString(), false);
        var curIsMopping = IsMopping;
        if (!curIsMopping)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<System.Action>(MSG_HUD.CAVE_RUSH_FORCE_SHOW_FLOOR_BOX.ToString(), null);
            return;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast<System.Action>(MSG_HUD.CAVE_RUSH_FORCE_SHOW_FLOOR_BOX.ToString(), () =>
        {
            m_CurPathIndex = -1;
            if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer > ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer)
            {
                HudTips.Instance.PlayTip("只有攻克过该层后才能进行扫荡哦~", 1);
                EndMopping();
            }
            else
            {
                TestGlobalMonoBehaviour.StartCoroutine(WaitFor_TestDelayAction(m_DelayTimeWhenToNextLayer, () =>
                {
                    CheckAndExploreByPathIndex(m_CurPathIndex);
                }));
            }
        });
    }

    /// <summary>
    /// Waits waitTime seconds, then runs the action once.
    /// </summary>
    private IEnumerator WaitFor_TestDelayAction(float waitTime, Action delayAction)
    {
        yield return new WaitForSeconds(waitTime);
        delayAction();
    }

    /// <summary>
    /// Checks before the first yield, so a condition that is already true runs the action in the
    /// same frame. Otherwise it checks once per frame until the condition holds or the timeout
    /// passes, and runs the action either way. For example, starting at Time.time 10 with a 5
    /// second timeout, the action runs by the first frame after 15.
    /// </summary>
    private IEnumerator WaitUntil_DelayAction(Func<bool> checkFunc, float timeOut, Action delayAction)
    {
        float startTime = Time.time;
        float endTime = startTime + timeOut;
        while (!checkFunc() && endTime > Time.time)
        {
            yield return null;
        }
        delayAction();
    }

    private bool CheckIsBossShow()
    {
        return m_IsBossShow;
    }

    /// <summary>
    /// True only when the index equals MAX_PATH_COUNT exactly.
    /// </summary>
    private bool CheckLayerMopEnd()
    {
        if (m_CurPathIndex == MAX_PATH_COUNT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The cave counts as complete once the current layer is at or above m_CurLevelMaxLayer.
    /// </summary>
    private bool CheckCaveRushCompleted()
    {
        int curLevelMaxLayer = CaveRushUtils.m_CurLevelMaxLayer;
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer < curLevelMaxLayer)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Takes the heroes that still have HP, sorts them with MopOrderCompareFunc and returns the
    /// first card id. It returns 0 when none are alive, which callers treat as "no hero".
    /// </summary>
    public int GetNextMopXiaKe()
    {
        List<CaveRushXiaKeData> xiaKeDataList = CaveRushUtils.ConvertSaveInfoToXiaKeDataList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList);
        xiaKeDataList.RemoveAll((xiaKeData) =>
        {
            return xiaKeData.CurHPAbsolute <= 0;
        });

        if (xiaKeDataList.Count == 0)
        {
            return 0;
        }

        xiaKeDataList.Sort(MopOrderCompareFunc);

        return xiaKeDataList[0].m_CardInfo.CardId;
    }

    //和CaveRushUtils.CompareChuZhanFightXiaKe结果相反
    public int MopOrderCompareFunc(CaveRushXiaKeData lhs, CaveRushXiaKeData rhs)
    {
        // Negating the comparison reverses the order that CompareChuZhanFightXiaKe would give.
        return -CaveRushUtils.CompareChuZhanFightXiaKe(lhs, rhs);
    }

    public bool CheckCanStartMop(Action canMopAction)
    {
        // The checks run in order: layer already reached, then at least one ticket, then at least
        // one alive hero. canMopAction runs only if all three pass. Having no tickets opens the
        // buy panel and returns false.
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer > ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer)
        {
            HudTips.Instance.PlayTip("只有攻克过该层后才能进行扫荡哦~", 1);
            return false;
        }
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MopCoinNum <= 0)
        {
            HudFastBuyPanel hudPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel, false, null, true, string.Empty) as HudFastBuyPanel;
            hudPanel.SetData(16, SourceGetChineseType.剑冢, SourceUseChineseType.剑冢扫荡券, 10, "购买扫荡券", null, 1, SystemType.CaveRush, 1, -1, true, AlignMentType.None, null);
            return false;
        }
        List<CaveRushXiaKeSaveInfo> aliveXiaKeSaveInfoList = CaveRushUtils.GetAliveXiaKeSaveInfoList();
        if (aliveXiaKeSaveInfoList.Count == 0)
        {
            HudTips.Instance.PlayTip("没有可以出战的侠客", 1);
            return false;
        }

        if (canMopAction != null)
        {
            canMopAction();
        }

        return true;
    }

    public int GetMopBeatHP(int attackZDL, int defendZDL, int maxHP)
    {
        // For example, attack 3000 against defend 1000 gives diffFactor 400, a difference term of
        // 2000/400 = 5 that is clamped to 1, a factor of 0.05 + 0.3 × 2 = 0.65, and 650 from maxHP
        // 1000. Equal strengths give 0.35, or 350. The clamp keeps the result between 5% and 65%
        // of maxHP.
        float diffFactor = (attackZDL + defendZDL) * 0.1f; //可变
        int disHurtHP = Mathf.RoundToInt(maxHP * (baseFactor1 + baseFactor2 * (1f + Mathf.Clamp((attackZDL - defendZDL) * (1 / diffFactor), -1f, 1f))));

        return disHurtHP;
    }

    //应产品需求添加 在非Boss探索结束后战斗模式下找到对应的有小偷拿剑需要自动扫荡的探索路径索引
    public int GetNeedFightThiefPathIndex()
    {
        // Returns the PathIndex of the first entry in list order (not path order) that has a
        // thief, isn't a fake player and still has HP. Returns -1 if there is none.
        for (int i = 0, imax = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList.Count; i < imax; i++)
        {
            var curExploreSaveInfo = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList[i];

            if (CaveRushUtils.CheckHasThief((ExploreItemType)curExploreSaveInfo.ExploreItemType) && !curExploreSaveInfo.IsFakePlayer && curExploreSaveInfo.CurHP > 0)
            {
                return curExploreSaveInfo.PathIndex;
            }
        }

        return -1;
    }

    public bool CheckCanGotoNextLayer()
    {
        // True only when at least one entry has a door and GetNeedFightThiefPathIndex finds no
        // live thief. An empty explore list gives false.
        bool hasExploreItemDoor = false;
        for (int i = 0, imax = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList.Count; i < imax; i++)
        {
            var tmpExploreItemSaveInfo = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList[i];
            if (CaveRushUtils.CheckHasDoor((ExploreItemType)tmpExploreItemSaveInfo.ExploreItemType))
            {
                hasExploreItemDoor = true;
                break;
            }
        }
        if (hasExploreItemDoor && GetNeedFightThiefPathIndex() == -1)
        {
            return true;
        }

        return false;
    }
}
