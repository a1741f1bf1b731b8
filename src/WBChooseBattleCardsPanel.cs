/*
 * World-boss team picker. SetData lays out one pooled card for each card the user owns, strongest
 * first, and marks the current line-up. While the ON_SELECT_CARD_ITEM listener is active, between
 * AddListener and RemoveListener, tapping a card toggles it in or out of three numbered battle
 * slots. The Go button first asks the server for the boss state. _realGo then checks the opening
 * time, the boss health and the gold, charges the gold, stores the line-up in both the user info
 * and the monitor's login data, and loads the test battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
/// <summary>
/// 世界BOSS 挑选卡牌界面
/// </summary>
public class WBChooseBattleCardsPanel : MonoBehaviour
{
    private string _prefabPath = "Hud/$Items/WorldBossCard";
    public UIGrid m_GridRoot;
    public UIScrollView m_ScrollView;

    private List<Card> _allShowCardLst = new List<Card>();
    /// <summary>
    /// Battle slots 1 to 3 mapped to the chosen card, null when the slot is empty.
    /// </summary>
    private Dictionary<int, Card> _battleCardsDic = new Dictionary<int, Card>()
    {
        {1,null },{2,null },{3,null}
    };

    #region 系统调用
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<Card>(MSG_HUD.ON_SELECT_CARD_ITEM.ToString(), _onChooseCards);
    }
    public void RemoveListener()
    {
        BroadcastMsg.Instance.ReleaseListener<Card>(MSG_HUD.ON_SELECT_CARD_ITEM.ToString(), _onChooseCards);
    }
    /// <summary>
    /// 选择列表中的卡牌
    /// </summary>
    /// <param name="card"></param>
    private void _onChooseCards(Card card)
    {
        // A card already in a slot is removed and its number cleared, so a second tap undoes the
        // pick.
        var keyValue = -1;
        var isSelected = false;
        foreach (var b in _battleCardsDic)
        {
            if(b.Value == card)
            {
                keyValue = b.Key;
                isSelected = true;
                break;
            }
        }
        if(isSelected == true)
        {
            _battleCardsDic[keyValue] = null;
            card.ShowNum(string.Empty);
            return;
        }
        // Otherwise the card goes into the first free slot the loop finds and shows that slot's
        // number; when no slot is free, the tap does nothing.
        var willBattleNum = -1;
        foreach (var b in _battleCardsDic)
        {
            if(b.Value == null)
            {
                willBattleNum = b.Key;
                break;
            }
        }
        if(willBattleNum >0)
        {
            _battleCardsDic[willBattleNum] = card;
            card.ShowNum(willBattleNum.ToString());
        }
    }
    #endregion

    public void SetData(List<int> currBattleCardLst)
    {
        // Clears the previous picks before the line-up passed in is applied.
        _battleCardsDic[1] = null;
        _battleCardsDic[2] = null;
        _battleCardsDic[3] = null;
        var line = 0;
        var cardIds = new List<int>(ProxyUser.Instance.RecLogin.UserInfo.Cards.Keys);
        // Sorts the owned card ids by combat power, highest first, by comparing card2 against
        // card1; power is recalculated on every comparison.
        cardIds.Sort((card1, card2) => { return _cardPowerCompare(card2).CompareTo(_cardPowerCompare(card1)); });
        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        foreach (var a in cardIds)
        {
            Card card = null;
            // Cards created by earlier calls are reused in order, and new ones are borrowed from
            // the pool only when the list runs out.
            if (line < _allShowCardLst.Count)
            {
                card = _allShowCardLst[line];
                card.ShowNum(string.Empty);
            }
            else
            {
                card = Singleton<PoolManager>.Instance.BorrowResource(_prefabPath, 0).GetComponent<Card>();
                card.transform.parent = m_GridRoot.transform;
                // Borrowed cards go under the grid and are linked to the scroll view, so dragging
                // a card scrolls the list.
                card.transform.localScale = new Vector3(1.4f, 1.4f, 1.0f);
                card.transform.localPosition = Vector3.zero;
                card.m_DragScrollView.scrollView = m_ScrollView;
                _allShowCardLst.Add(card);
            }
            var data = Ex.GetObject(DataManager.CharacterData, a);
            card.Init(data, (int)userInfo.Cards[a], 0, 0, (int)userInfo.CardsStepInfo[a]);
            line++;
        }
        //循环刷新位置
        for (int i = 0; i < currBattleCardLst.Count; i++)
        {
            foreach (var card in _allShowCardLst)
            {
                if (card.CardInfo != null && card.CardInfo.CardId == currBattleCardLst[i])
                {
                    _battleCardsDic[i+1] = card;
                    card.ShowNum((i + 1).ToString());
                    break;
                }
            }
        }
        m_GridRoot.enabled = true;
    }

    /// <summary>
    /// 获取英雄战斗力
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    private int _cardPowerCompare(int cardId)
    {
        // Main attributes are turned into three measurements, passed to the shared
        // fighting-capacity formula, and truncated to int.
        var mainAttrDic = Singleton<ProxyAttr>.Instance.CalMainModCorAttr(AttrMainModType.XiaKe, cardId).m_MainAttrDic;
        var attrMeasure = Singleton<ProxyAttr>.Instance.ParseToMeasurements(mainAttrDic);
        return (int)Common.CalculateFightingCapacity(attrMeasure.x, attrMeasure.y, attrMeasure.z);
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 开始按钮
    /// </summary>
    public void Invoke_Go()
    {
        _checkCanGo();
    }
    /// <summary>
    /// 检查是否可以开始
    /// </summary>
    private void _checkCanGo()
    {
        // Shows the waiting panel and asks the server for the current boss state. Success
        // continues in _realGo; failure hides the panel and shows a network error tip. This method
        // is also the retry path after buying gold.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
        ReqWorldBossRankBossBloodKiller req = new ReqWorldBossRankBossBloodKiller();
        req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
        req.ReqSuccessCallback = _realGo;
        req.ReqFailedCallback = (o) =>
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            HudTips.Instance.PlayTip("网络连接错误，请重试");
        };
        req.HttpRequest();
    }
    private void _realGo()
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        // The checks run in order: opening time, remaining boss health, then gold. Any failure
        // shows a tip and stops before anything is charged.
        if (Singleton<ProxyWorldBoss>.Instance.IsInOpenTime() == false)
        {
            HudTips.Instance.PlayTip("未在挑战时间内");
            return;
        }
        if (Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg.m_BossCurrBlood <= 0)
        {
            HudTips.Instance.PlayTip("Boss已经被击败");
            return;
        }
        var userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        WorldBossInfo info = userInfo.m_WorldBossInfo;
        // The cost row is chosen by the number of challenges already made, m_Num.
        WorldBossChallengeCostData costData =DataManager.GetObject(DataManager.WorldBossChallengeCostData, (int)info.m_Num);
        if (userInfo.Gold < costData.Cost)
        {
            HudBuyGoldOrSilver hud = (HudBuyGoldOrSilver)HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver);
            // When gold is short, opens the buy panel for the missing amount and passes
            // _checkCanGo, so the whole check repeats after buying.
            hud.SetData(1, costData.Cost - userInfo.Gold, SystemType.WorldBoss, _checkCanGo);
            return;
        }
        bool hasValue = false;
        List<int> battleCardLst = new List<int>();
        // Builds the line-up with 0 for empty slots so slot positions are kept; at least one slot
        // must be filled.
        foreach (var b in _battleCardsDic)
        {
            if (b.Value == null)
            {
                battleCardLst.Add(0);
                continue;
            }
            hasValue = true;
            battleCardLst.Add(b.Value.Data.Id);
        }
        if (hasValue == false)
        {
            HudTips.Instance.PlayTip("请至少选择一名英雄");
            return;
        }
        // From here the challenge is committed: the count rises and the gold is spent, both in the
        // local user info and in the monitor's login data, which is flagged to be saved.
        info.m_Num++;
        WebServerMonitor.Instance.LoginData.UserInfo.m_WorldBossInfo = info;
        userInfo.Gold -= costData.Cost;
        WebServerMonitor.Instance.LoginData.UserInfo.Gold = userInfo.Gold;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        userInfo.BattleCards = battleCardLst;
        WebServerMonitor.Instance.LoginData.UserInfo.BattleCards = battleCardLst;
        if (ConfigManager.Instance.m_IsWorldBossTest == true)
        {
            foreach (var to in battleCardLst)
                Debug.LogError("出战阵容->>>>>" + to);
        }
        ConfigManager.Instance.TestLevel = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_LevelId;

        // The line-up is also stored under the level id that the battle scene will use.
        userInfo.m_WorldBosBattleCardDic[ConfigManager.Instance.TestLevel] = battleCardLst;
        WebServerMonitor.Instance.LoginData.UserInfo.m_WorldBosBattleCardDic[ConfigManager.Instance.TestLevel] = battleCardLst;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        // Clears the room state, sets single test mode and records HudWorldBoss as MainToHudType
        // before loading the scene.
        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;

        HudManager.Instance.CloseHud(HudType.HudWorldBoss);
        ClickIntervalManager.Instance.EnableClick();
        GameRunningData.Instance.MainToHudType = HudType.HudWorldBoss;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
    }
}
