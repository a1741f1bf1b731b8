/*
 * Shows one tier of an integral reward: a title, rank text, a grid of reward icons and a claim
 * area that depends on state. Init parses the reward string with '|' and ';' separators and grows
 * or hides icons to match the reward count. UpdateUI then fills the icons, asks the context for
 * this reward's state and repositions the grid. Invoke_Get asks the context again on click and
 * sends the request only when the reward can be got.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiRewardPreviewItem : MonoBehaviour
{
    public UIGrid m_Grid; 

    public UILabel m_TitleNameLbl;        //标题名称
    public UILabel m_RankValLbl;          //排名值

    public GameObject m_NotCompleteObj;     //未完成
    public GameObject m_CompleteObj;        //已完成
    public GameObject m_GetBtnObj;          //领取按钮

    private string _titleName;                                  
    private string _rankValueStr;                               
    private string _rewardsStr;                                 
    private List<NewItemStruct> _rewardsList;                   
    /// <summary>
    /// Supplies both the state and the claim request for the reward id; Init sets it before
    /// UpdateUI reads it.
    /// </summary>
    private IIntegralRewardContext m_IntegralContext;           //context
    private int m_IntegralRewardID;                             

    private List<NewItem3> _itemsList = new List<NewItem3>();          

    public int IntegralRewardID { get { return m_IntegralRewardID; } }

    public void Init(string titleName, string rankValueStr, string rewardsStr, int id, IIntegralRewardContext integralContext)
    {
        _titleName = titleName;
        _rankValueStr = rankValueStr;
        _rewardsStr = rewardsStr;

        _rewardsList = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(_rewardsStr, '|', ';');

        m_IntegralContext = integralContext;
        m_IntegralRewardID = id;

        // Missing icons are instantiated from the Item3 prefab and kept in the list for later Init
        // calls.
        if (_itemsList.Count < _rewardsList.Count)
        {
            Object item = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Item3", CacheResType.None);
            if (item != null)
            {
                GameObject newObj = null;
                // The loop count is fixed before any adding; for example, 2 existing icons and 5
                // rewards create 3 more.
                for (int i = 0, iMax = _rewardsList.Count - _itemsList.Count; i < iMax; i++)
                {
                    newObj = Instantiate(item) as GameObject;
                    newObj.transform.SetParent(m_Grid.transform);
                    newObj.transform.localScale = Vector3.one;
                    _itemsList.Add(newObj.GetComponent<NewItem3>());
                }
            }
        }
        else if (_itemsList.Count > _rewardsList.Count)
        {
            // Surplus icons from a longer earlier list are hidden from the end down to the reward
            // count; for example, 6 icons and 4 rewards hide indexes 5 and 4.
            for (int i = _itemsList.Count - 1, iMin = _rewardsList.Count; i >= iMin; i--)
            {
                _itemsList[i].gameObject.SetActive(false);
            }
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        m_TitleNameLbl.text = _titleName;
        m_RankValLbl.text = _rankValueStr;
        for (int i = 0, imax = _rewardsList.Count; i < imax; i++)
        {
            _itemsList[i].Init((int)_rewardsList[i].id, (int)_rewardsList[i].num, false, false, true);
            // Icons hidden by an earlier Init are reactivated when the new list needs them again.
            if (!_itemsList[i].gameObject.activeSelf)
            {
                _itemsList[i].gameObject.SetActive(true);
            }
        }
        _SetBtnState(m_IntegralContext.GetIntegralRewardState(m_IntegralRewardID));
        // Repositioning runs after the activation changes, so the grid lays out the current set of
        // icons.
        m_Grid.Reposition();
    }
    /// <summary>
    /// 设置领取按钮状态.
    /// </summary>
    private void _SetBtnState(GetRewardState state)
    {
        // All three parts are hidden first and then at most one is shown; a state without a case
        // leaves all three hidden.
        if (m_NotCompleteObj.activeSelf)
        {
            m_NotCompleteObj.SetActive(false);
        }
        if (m_CompleteObj.activeSelf)
        {
            m_CompleteObj.SetActive(false);
        }
        if (m_GetBtnObj.activeSelf)
        {
            m_GetBtnObj.SetActive(false);
        }

        switch (state)
        {
            case GetRewardState.CanGet:
                m_GetBtnObj.SetActive(true);
                break;
            case GetRewardState.NoComp:
                m_NotCompleteObj.SetActive(true);
                break;
            case GetRewardState.HasGot:
                m_CompleteObj.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 领取按钮事件.
    /// </summary>
    public void Invoke_Get()
    {
        // The state is fetched again at click time rather than reused from the last draw, so a
        // button drawn from an outdated state still gets the tip when the reward cannot be got.
        GetRewardState state = m_IntegralContext.GetIntegralRewardState(m_IntegralRewardID);
        if (state == GetRewardState.CanGet)
        {
            m_IntegralContext.ReqGetIntegralRewards(m_IntegralRewardID);
        }
        else
        {
            HudTips.Instance.PlayTip("该奖励无法领取");
        }
    }
}
