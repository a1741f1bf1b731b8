/*
 * One entry in a list of ways to get an item, standing for a single game level. SetData looks up
 * the level record and draws it. UpdateUI sets the icon, the labels and a lock marker from the
 * player's level and stage progress. On click, Invoke_Click runs a chain of checks that can stop
 * with a tip. Otherwise it closes the owning list through the base class and opens either the
 * level-ready screen for the player's next level or the sweep screen for an already cleared one.
 */
using UnityEngine;

public class GoodsGetItem : GoodsGetItemBase
{
    /// <summary>
    /// Level record for this entry; it is null until SetData runs, and UpdateUI and Invoke_Click
    /// read it without a check.
    /// </summary>
    NewLevelData _levelData;
    public NewLevelData LevelData
    {
        get
        {
            return _levelData;
        }
    }

    public GameObject LockFlagObj;

    /// <summary>
    /// Must run before the entry is shown or clicked, and Init must already have given the entry
    /// its manager for the click path.
    /// </summary>
    public void SetData(int levelId)
    {
        _levelData = Ex.GetObject(DataManager.NewLevelData, levelId);
        UpdateUI();
    }

    public override void UpdateUI()
    {
        //IconSprite
        IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        // Aspect is left free while the sprite is swapped and sized to its texture, then locked to
        // width, so setting the width to 60 scales the height in proportion; a 120x80 texture ends
        // at 60x40.
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Level/" + _levelData.IconName);
        IconSprite.MakePixelPerfect();
        IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

        IconSprite.width = 60;

        // Only adventure (normal and hard) and elite levels write the description; any other type
        // leaves the label's previous text. Example: adventure chapter 3 level 5 gives the type
        // name, two spaces, then 3-5.
        if (_levelData.LevelSystemType == LevelSystemType.AdventureLevel || _levelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard)
        {
            DescriptLbl.text = ((LevelSystemChineseType)_levelData.LevelSystemType).ToString() + "  " + _levelData.ChapterId + "-" + _levelData.LevelIndex;
        }
        else if (_levelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            DescriptLbl.text = ((LevelSystemChineseType)_levelData.LevelSystemType).ToString() + "  第" + _levelData.LevelIndex  +"关";
        }
       // When the card-name switch is anything but None, the full Name is shown. Otherwise
       // NameNoIp is preferred, with Name as the fallback when it is null or empty.
       if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
       {
           TitleLbl.text = _levelData.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(_levelData.NameNoIp))
            {
                TitleLbl.text = _levelData.Name;
            }
            else
            {
                TitleLbl.text = _levelData.NameNoIp;
            }
        }

        // Locked when the player's level is below UnlockLevel, or when the level is neither the
        // next one to play in its system nor already recorded in StageDic. Example: player level
        // 20 against UnlockLevel 25 shows the lock regardless of progress.
        if (_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv
            || (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_levelData.Id)))
        {
            LockFlagObj.SetActive(true);
        }
        else
        {
            LockFlagObj.SetActive(false);
        }
    }

    public override void Invoke_Click()
    {
        // Checks run in this order, and each one stops at a tip: not yet reachable, then player
        // level too low (both skipped when UnlockAllLevel is set), then not three-starred unless
        // it is the next level. The three-star check ignores UnlockAllLevel.
        if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_levelData.Id) && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未开启");
            return;
        }
        if (_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未解锁");
            return;
        }
        if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_levelData.Id) || (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_levelData.Id) && ProxyUser.Instance.RecLogin.UserInfo.StageDic[_levelData.Id].StarCount < 3))
        {
            if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id)
            {
                HudTips.Instance.PlayTip("关卡三星通关才能扫荡");
                return;
            }
        }
        // Closes the owning list before the pass-limit check, so a level at its limit still closes
        // the list and then only shows the tip.
        base.Invoke_Click();

        // A PassLimit of zero or less means no limit; a level with no StageDic record is never
        // blocked here.
        if (_levelData.PassLimit > 0)
        {
            if(ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_levelData.Id))
            {
                if(ProxyUser.Instance.RecLogin.UserInfo.StageDic[_levelData.Id].PassCount >= _levelData.PassLimit)
                {
                    HudTips.Instance.PlayTip("已经达到通关次数上限");

                    return;
                }
            }
        }

        HudBase hud = null;

        // The next unplayed level opens the level-ready screen. Any other level reaching here is a
        // cleared three-star level and opens the sweep screen with the wanted item id and count.
        if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) == _levelData.Id)
        {
            HudLevelReady ready = null;
            ready = HudManager.Instance.OpenHud(HudType.HudLevelReady, false, null, true, string.Empty) as HudLevelReady;
            if (ready != null)
            {
                ready.SetData(_levelData.Id);

                    Common.HandleBackToMain(_levelData.Id);

            }
            hud = ready;
        }
        else
        {

            HudMopping mop = null;
            mop = HudManager.Instance.OpenHud(HudType.HudMopping, true, null, true, string.Empty) as HudMopping;
            mop.SetData(_manager.ItemId, _manager.NeedNumber, _levelData);
            hud = mop;
        }

        if (hud != null)
        {
            // For nest-type screens opened from somewhere other than the main screen, the source
            // screen is recorded on the main screen's nest panel.
            if (hud.HudLevelType == HudLevelType.Nest)
            {
                if (_manager.SourceHud != HudType.HudMain)
                {
                    HudMain.Instance.NestCommonPanel.formerHud = _manager.SourceHud;
                }
            }
        }
    }




}
