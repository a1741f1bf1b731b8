/*
 * Routes the end of a fight to the right result panel and then leaves the battle scene. OpenPanel
 * loads the level row and closes all sub-panels. It then opens the victory, resource-reward or
 * fail panel by outcome and level system, marks the fight's result as over and lets
 * HudNextLevelTip prepare a first-pass tip. Invoke_Close either shows that tip with _close as its
 * callback or calls _close directly. _close may divert once into a gift-bag path before it closes
 * the hud and loads the Level scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudLevelResult : HudBase
{
    public LevelResultVictoryPanel LevelResultVictoryPanel;
    public LevelResultFailPanel LevelResultFailPanel;
    public HudLevelResourceResult HudLevelResourceResult;
    public HudNextLevelTip HudNextLevelTip;

    /// <summary>
    /// Level row loaded by OpenPanel. HudNextLevelTip reads it through Data, so OpenPanel must run
    /// before the tip is prepared.
    /// </summary>
    private NewLevelData _data;
    public NewLevelData Data
    {
        get { return _data; }
    }
    /// <summary>
    /// Set once the gift-bag path in _close has run, so the next close goes on to the normal exit.
    /// </summary>
    private bool _popGiftBag;

    private bool _firstPass;
    public bool FirstPass
    {
        get { return _firstPass; }
    }

    public override void Init()
    {
        base.Init();
        LevelResultVictoryPanel.Init(this);
        LevelResultFailPanel.Init(this);
        HudNextLevelTip.Init(this);

        LevelResultVictoryPanel.ClosePanel();
        LevelResultFailPanel.ClosePanel();
        HudLevelResourceResult.ClosePanel();

        HudNextLevelTip.ClosePanel(true);

        _timing = 0.0f;

        _popGiftBag = false;
    }
    public override void AddListener()
    {
        base.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void OpenPanel(bool win, int levelId, List<LevelStarConditionType> passLevelStarTypes = null, bool firstPass = false)
    {
        _data = DataManager.NewLevelData.GetObject(levelId);

        // Cave rush and royal duel never count as a first pass, so no next-level tip is shown for
        // them.
        if(_data.LevelSystemType== LevelSystemType.CaveRush)
        {
            firstPass = false;
        }
        else if (_data.LevelSystemType == LevelSystemType.RoyalDuel)
        {
            firstPass = false;
        }

        _firstPass = firstPass;

        LevelResultVictoryPanel.ClosePanel();
        LevelResultFailPanel.ClosePanel();
        HudLevelResourceResult.ClosePanel();

        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.SetCharacterSoundActive(false);
        }

        // A win in any level system type not listed below opens no panel.
        if (win)
        {
            if (_data.LevelSystemType== LevelSystemType.AdventureLevel || _data.LevelSystemType== LevelSystemType.AdventureLevel_Hard||
                _data.LevelSystemType == LevelSystemType.EliteLevel || _data.LevelSystemType == LevelSystemType.CaveRush)
            {
                LevelResultVictoryPanel.OpenPanel();
                LevelResultVictoryPanel.SetData(levelId, passLevelStarTypes,firstPass);
                
            }
            else if (_data.LevelSystemType == LevelSystemType.ResourcesLevel)
            {
                int itemId = 0;
                int itemNum = 0;
                List<LevelRewardItemData> li = ProxyUser.Instance.LevelRewardItemDatas;

                // Level 1002 reports drops of item 5 and every other resource level reports item
                // 2. The count is the fight's drops plus the matching entries in the user's level
                // reward list, so 30 dropped plus a reward entry of 20 gives 50.
                if(_data.Id== 1002)
                {
                    itemId = 5;

                    if(FightManager.Instance.CurFightMode.DropItems.ContainsKey(5))
                    {
                        itemNum = FightManager.Instance.CurFightMode.DropItems[5];
                    }
                }
                else
                {
                    itemId = 2;
                    if (FightManager.Instance.CurFightMode.DropItems.ContainsKey(2))
                    {
                        itemNum =FightManager.Instance.CurFightMode.DropItems[2];
                    }
                }

                for (int i = 0; i < li.Count; i++)
                {
                    if (li[i].ItemId == itemId)
                    {
                        itemNum += li[i].ItemNum;
                    }
                }

                // add 数据打点 获取银币 通关试炼洞
                if (itemId == (int)ItemType.Silver)
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.通关试炼洞.ToString(), itemNum);
                }

                // The level id itself is cast to ResourceLevelType, and the reward panel compares
                // that value with EXP.
                HudLevelResourceResult.OpenPanel(itemId, itemNum, (ResourceLevelType)levelId);
            }
            else if (_data.LevelSystemType == LevelSystemType.RoyalDuel)
            {
                LevelResultVictoryPanel.OpenPanel();
                LevelResultVictoryPanel.SetData(levelId, passLevelStarTypes, firstPass);
            }

            
        }
        else
        {
            LevelResultFailPanel.OpenPanel();
        }

        FightManager.Instance.CurFightMode.HasResultOver = true;

        // The tip reads Data and FirstPass, both set earlier in this call.
        HudNextLevelTip.PopNextLevelDropItemTip();
    }

    public override void Invoke_Close()
    {
        // Closing is ignored while _timing is 2 or less; Init resets it to 0.
        if (_timing <= 2)
        {
            return;
        }
        
        // 首通新奖励提示
        if (HudNextLevelTip._needShowTips)
        {
            // When the tip panel closes, it runs _close.
            HudNextLevelTip.OpenPanel(_close);
            return;
        }

        _close();
    }

    /// <summary>
    /// The gift-bag path needs all of these: the Test scene, a level with a nonzero PopGiftId the
    /// user has not bought, the flag not yet set, the server-control check allowing it, and the
    /// gift's first reward being a character fragment whose card the user lacks. It then loads the
    /// Level scene and returns without closing the hud.
    /// </summary>
    private void _close()
    {
        // 资源本第一次通关后弹礼包
        if (Application.loadedLevelName == SceneName.Test.ToString() && _data.PopGiftId != 0 && !_popGiftBag
            && !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_data.PopGiftId))
        {
            bool pop = Common.ServerControlBigCostCost(_data.PopGiftId);

            if (pop)
            {
                GiftBagData gbd = null;
                gbd = DataManager.GiftBagData.GetObject(_data.PopGiftId);
                if (gbd != null)
                {
                    List<Vector2> t = Common.GetRewardItemsByStr(gbd.Reward, '|', ';');
                    if (t != null && t.Count > 0)
                    {
                        if (Common.GetItemType((int)t[0].x) == ItemType.CharacterFlagment)
                        {
                            if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((int)t[0].x))
                            {
                                BuyGiftBagCallback();
                                _popGiftBag = true;
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        // Normal exit: close the hud, clear the test state, load the Level scene unless it is
        // already loaded, and unload resources.
        base.Invoke_Close();

        GameRunningData.Instance.TestClear(true);

        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);
        }
        GameRunningData.Instance.TestUnloadResources();
    }

    public void BuyGiftBagCallback()
    {
        // Only leaves for the Level scene; the hud itself stays open.
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);
        }
    }

}
