/*
 * Shows the current cave layer and one path item per entry of m_PathItemArr, and keeps them in
 * step with the user's CaveRushInfo. Init1 stores the owning HUD, and Init hides the effects,
 * finger and mask before building the path items and the boss panel. AddListener subscribes
 * handlers to broadcast messages for mop results, door exploring, guidance, the mask and rewards,
 * and ReleaseListener removes the same seven. A copy of the reward dictionary is saved when its
 * message arrives and shown with a multiplier once the fireworks-end message is received.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaveRushMiddlePanel : MonoBehaviour
{
    /// <summary>
    /// Set only by Init1 and used only when the fireworks end, so Init1 must run before that
    /// message can arrive.
    /// </summary>
    private HudCaveRush m_HudCaveRush;

    public UILabel m_CurLayerLbl;
    public CaveRushBossPanel m_BossPanel;

    /// <summary>
    /// Indexed by path index. Mop messages use -1 for the boss, and that value is routed to
    /// m_BossPanel instead of this array.
    /// </summary>
    public CaveRushPathItem[] m_PathItemArr;

    //探索奖励特效
    public ParticleSystem m_EmptyPathOpenEffect;
    public ParticleSystem m_TrapPathEffect;
    public ParticleSystem m_VialPathEffect;

    public Animator m_EmptyPathOpenEffectAnimator;
    public Animator m_TrapPathEffectAnimator;
    public Animator m_VialPathEffectAnimator;

    public Animator m_GotoNextLayerAnimator;
    public Animator m_MultipleTwoAnimator;
    public Animator m_MultipleThreeAnimator;
    public Animator m_FireWorksAnimator;

    public GameObject m_GuideFinger;
    public GameObject m_Mask;

    public void Init1(HudCaveRush hudCaveRush)
    {
        m_HudCaveRush = hudCaveRush;
    }

    /// <summary>
    /// Uses Init on each path item, while OnGotoNextLayer uses Refresh for the same data, so the
    /// first build and later layer changes can differ in behaviour.
    /// </summary>
    public void Init()
    {
        m_EmptyPathOpenEffectAnimator.gameObject.SetActive(false);
        m_TrapPathEffectAnimator.gameObject.SetActive(false);
        m_VialPathEffectAnimator.gameObject.SetActive(false);

        m_MultipleTwoAnimator.gameObject.SetActive(false);
        m_MultipleThreeAnimator.gameObject.SetActive(false);
        m_FireWorksAnimator.gameObject.SetActive(false);

        m_GuideFinger.SetActive(false);
        _SetMaskState(false);

        _UpdateUI();

        m_BossPanel.Init();
    }

    /// <summary>
    /// Keep this list and ReleaseListener identical in message name, type argument and handler,
    /// because removal has to match what was added.
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_SUCCEED.ToString(), _OnRefreshWhenMopSucceed);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_FAILED.ToString(), _OnRefreshWhenMopFailed);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_EXPLORE_DOOR.ToString(), OnExploreDoor);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), _GuideToNextLayer);
        Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.CAVE_RUSH_MASK_ON_GOTO_NEXT_LAYER.ToString(), _SetMaskState);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_FIREWORKDS_END.ToString(), _OnFireworksEnd);
        Broadcast.BroadcastMsg.Instance.AddListener<Dictionary<int, int>>(MSG_HUD.CAVE_RUSH_BEFORE_CLEAR_PACKAGE.ToString(), _OnSetTmpPackageData);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_SUCCEED.ToString(), _OnRefreshWhenMopSucceed);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_FAILED.ToString(), _OnRefreshWhenMopFailed);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_EXPLORE_DOOR.ToString(), OnExploreDoor);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), _GuideToNextLayer);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.CAVE_RUSH_MASK_ON_GOTO_NEXT_LAYER.ToString(), _SetMaskState);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_FIREWORKDS_END.ToString(), _OnFireworksEnd);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Dictionary<int, int>>(MSG_HUD.CAVE_RUSH_BEFORE_CLEAR_PACKAGE.ToString(), _OnSetTmpPackageData);
    }

    /// <summary>
    /// The HP-change broadcast goes out first in both branches. A pathIndex of -1 is a boss victory
    /// and closes the boss panel. Any other index hides only that path's enemy object.
    /// </summary>
    private void _OnRefreshWhenMopSucceed(int pathIndex)
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CHANGE_HP.ToString());
        if (pathIndex == -1)
        {
            m_BossPanel.ClosePanel();
        }
        else
        {
            m_PathItemArr[pathIndex].m_EnemyRootObj.SetActive(false);
        }
    }

    /// <summary>
    /// On a lost fight nothing is closed. The boss HP bar is refreshed, or the path item is redrawn
    /// from its current save info so it shows the enemy's remaining HP.
    /// </summary>
    private void _OnRefreshWhenMopFailed(int pathIndex)
    {
        if (pathIndex == -1)
        {
            m_BossPanel._UpdateBossHP();
        }
        else
        {
            m_PathItemArr[pathIndex].Refresh(pathIndex, this, CaveRushUtils.GetExploreInfoByPathIndex(pathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo));
        }
    }

    /// <summary>
    /// For path item i, it looks up the save entry whose PathIndex is i. Paths that haven't been
    /// explored yet get null.
    /// </summary>
    private void _UpdateUI()
    {
        m_CurLayerLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer.ToString();
        List<CaveRushExploreSaveInfo> tmpExploreInfoList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList;
        for (int i = 0, imax = m_PathItemArr.Length; i < imax; i++)
        {
            m_PathItemArr[i].Init(i, this, _GetExploreSaveInfoByPathIndex(i, tmpExploreInfoList));
        }
    }

    /// <summary>
    /// A linear search where the first match wins if two entries share a PathIndex. A null list or
    /// no match returns null.
    /// </summary>
    private CaveRushExploreSaveInfo _GetExploreSaveInfoByPathIndex(int pathIndex, List<CaveRushExploreSaveInfo> exploreSaveInfoList)
    {
        if (exploreSaveInfoList == null)
        {
            return null;
        }
        for (int i = 0, imax = exploreSaveInfoList.Count; i < imax; i++)
        {
            if (exploreSaveInfoList[i].PathIndex == pathIndex)
            {
                return exploreSaveInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Depends on CaveRushReqUtils.Instance.m_PathIndex and m_CaveRushExploreSaveInfo already
    /// holding the explored path before this message is broadcast. A fake-player result also plays
    /// a tip that includes that player's name.
    /// </summary>
    public void OnExploreDoor()
    {
        int curOperatePathIndex = CaveRushReqUtils.Instance.m_PathIndex;
        CaveRushPathItem curOperatePathItem = m_PathItemArr[curOperatePathIndex];
        curOperatePathItem.OnExplore(CaveRushReqUtils.Instance.m_CaveRushExploreSaveInfo);

        if (CaveRushReqUtils.Instance.m_CaveRushExploreSaveInfo.IsFakePlayer)
        {
            HudTips.Instance.PlayTip(string.Format("警告！偶遇同来探索剑冢的玩家[A12828]{0}[-]。", CaveRushReqUtils.Instance.m_CaveRushExploreSaveInfo.FakePlayer.Name), 1);
        }
    }

    /// <summary>
    /// Re-reads the layer and explore list, then calls Refresh on each path item and Init on the
    /// boss panel so the new layer replaces the old one.
    /// </summary>
    public void OnGotoNextLayer()
    {
        m_CurLayerLbl.text = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer.ToString();
        List<CaveRushExploreSaveInfo> tmpExploreInfoList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList;
        for (int i = 0, imax = m_PathItemArr.Length; i < imax; i++)
        {
            m_PathItemArr[i].Refresh(i, this, _GetExploreSaveInfoByPathIndex(i, tmpExploreInfoList));
        }
        m_BossPanel.Init();
    }

    /// <summary>
    /// Reads m_OpenBoxPathIndex, which is a separate field from the m_PathIndex that door exploring
    /// uses.
    /// </summary>
    public void OnBoxOpened()
    {
        int curOperatePathIndex = CaveRushReqUtils.Instance.m_OpenBoxPathIndex;
        CaveRushPathItem curOperatePathItem = m_PathItemArr[curOperatePathIndex];
        curOperatePathItem.OnBoxOpened();
    }

    public void PlayGotoNextLayerAnim()
    {
        m_GotoNextLayerAnimator.Play("TestGotoNextLayer", 0, 0.0f);
    }

    /// <summary>
    /// int.MinValue hides the finger. Any other value shows it, but only an index inside the array
    /// moves it, so an out-of-range index leaves the finger where it was. The world position is
    /// copied from the item's guide point, then the local y is lowered by 30.
    /// </summary>
    private void _GuideToNextLayer(int pathIndex)
    {
        if (pathIndex == int.MinValue)
        {
            m_GuideFinger.gameObject.SetActive(false);
        }
        else
        {
            m_GuideFinger.SetActive(true);

            if (0 <= pathIndex && pathIndex < m_PathItemArr.Length)
            {
                m_GuideFinger.transform.position = m_PathItemArr[pathIndex].GetGuidePos();
                m_GuideFinger.transform.localPosition = m_GuideFinger.transform.localPosition + new Vector3(0f, -30f, 0f);
            }
        }
    }

    private void _SetMaskState(bool state)
    {
        m_Mask.SetActive(state);
    }

    #region partical anim May.19 2015
    /// <summary>
    /// Holds a copy of the rewards, so later changes the sender makes to its own dictionary don't
    /// reach it.
    /// </summary>
    public Dictionary<int, int> m_TmpPackageRewardsDic = new Dictionary<int, int>();
    private void _OnSetTmpPackageData(Dictionary<int, int> packageDic)
    {
        m_TmpPackageRewardsDic = new Dictionary<int, int>(packageDic);
    }
    /// <summary>
    /// The cave HUD is closed and the select HUD opened before rewards are checked, so both happen
    /// even when there is nothing to award.
    /// </summary>
    private void _OnFireworksEnd()
    {
        m_HudCaveRush.Invoke_Close();
        HudManager.Instance.OpenHudAsync(HudType.HudCaveRushSelect, false, null, true, string.Empty);

        if (m_TmpPackageRewardsDic.Count == 0)
        {
            m_TmpPackageRewardsDic.Clear();
            return;
        }

        // An open awards HUD is reused, otherwise one is opened. If both lookups give null, the
        // rewards aren't shown, but the dictionary is still cleared below.
        HudAwardsPanel hudAwardsPanel = HudManager.Instance.GetHud(HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hudAwardsPanel == null)
        {            
            hudAwardsPanel = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, false, null, true, string.Empty) as HudAwardsPanel;
        }
        if (hudAwardsPanel != null)
        {
            List<NewItemStruct> packageRewardList = Common.ConvertDicToItemList(m_TmpPackageRewardsDic);
            // Walks backwards so RemoveAt doesn't skip the next item. For example, num 5 with a
            // multiple of 2 becomes 10, while a multiple of 0 gives 0 and removes the item.
            for (int i = packageRewardList.Count - 1; i >= 0; i--)
            {
                int itemRealNum = (int)packageRewardList[i].num * CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount);
                if (itemRealNum <= 0)
                {
                    packageRewardList.RemoveAt(i);
                }
                else
                {
                    packageRewardList[i].num = itemRealNum;
                }
            }

            // Passed as the panel's callback, but its body is empty.
            System.Action delayAction = () =>
                {

                };
            hudAwardsPanel.OpenMultiplyAwardsPanel(packageRewardList, 6, delayAction, false);
        }
        m_TmpPackageRewardsDic.Clear();
    }
    #endregion
}
