/*
 * One row in the acquisition-path list that stands for a game system. SetData stores the system,
 * its parameter string and whether the system is unlocked. UpdateUI then picks the HUD icon and
 * title, and parameter "3" on NewLottery is shown as the weapon ten-draw. Clicking a locked row
 * only shows a tip. An unlocked row runs the base click handling and closes certain HUDs depending
 * on the manager's SourceHud. It then broadcasts a lottery open message, opens the weapon forge
 * asynchronously, or opens the mapped HUD and passes the parameter to GoTo.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GoodsGetItemSmall : GoodsGetItemBase
{

    public GameObject m_LockObj;//锁的标记
    private SystemType _systemType;//获取物品的某个系统
    private HudType _hudType;
    private string _param;
    private bool _isUnLock;
    public override void Init(HudGoodsGetPathBase manager)
    {
        base.Init(manager);
    }

    public void SetData(SystemType systemType, string param)
    {
        _systemType = systemType;
        _param = param;
        // The unlock state is captured here and used by both the lock marker and click handling,
        // so it changes only when SetData runs again.
        _isUnLock = SystemUtil.IsUnlockSystem(_systemType);
        UpdateUI();
    }

    public override void UpdateUI()
    {
        // Every system shown here needs an entry in SystemToHudsDict, because the dictionary
        // indexer throws for a missing key.
        _hudType = Common.SystemToHudsDict[_systemType];
        // A free aspect ratio lets the new sprite's native size apply in MakePixelPerfect below,
        // before the size is set by hand.
        IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudIcon/" + _hudType);

        //神兵十连抽与神兵在UI上一样,但是参数不一样
        if (_systemType == SystemType.NewLottery && _param == "3")
        {
            TitleLbl.text = "神兵十连抽";
            IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudIcon/" + "HudWeaponLottery");
        }
        else
        {
            // The system enum value is cast to SystemChineseType, so the title is that enum's
            // member name for the same number.
            TitleLbl.text = ((SystemChineseType)_systemType).ToString();
        }
        IconSprite.MakePixelPerfect();
        IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        IconSprite.width = 60;
        IconSprite.SetDimensions(53, 53);
        // The lock marker is optional; rows without one differ only in click behaviour.
        if (m_LockObj != null)
        {
            m_LockObj.SetActive(!_isUnLock);
        }
    }

    public override void Invoke_Click()
    {
        // Locked rows show a tip and return before the base click handling and before any HUD
        // changes.
        if (!_isUnLock)
        {
            //判断是否有关卡字段的系统
            if (_hudType == HudType.HudNewLottery && _param.Equals("3"))
            {
                var freeId = DataManager.GetSystemData(SystemType.WeaponNewLootery).UnlockLevel;
                // The unlock level is split into tens plus one and units. For example, 25 gives 25
                // / 10 + 1 = 3 and 25 - 20 = 5, shown as 3-5; {1} is that stage text and {0} the
                // system name.
                HudTips.Instance.PlayTip(string.Format("通关 [fee11b]{1}[-] 后开启 [fee11b]{0}[-] ", "神兵十连抽", (freeId / 10 + 1) + "-" + (freeId - freeId / 10 * 10)));
                return;
            }
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(_systemType));
            return;
        }
        //过滤点击,防止收到点击事件
        base.Invoke_Click();

        //副本胜利被屏蔽的点击事件,关闭特殊Hud
        if (_manager.SourceHud != HudType.None)
        {
            // Runs after the base click handling. When the path panel was opened from the XiaKe or
            // weapon forge HUD, the XiaKe side buttons and XiaYuan panel are hidden, and the
            // weapon polish HUD is closed if it is open.
            if (_manager.SourceHud == HudType.HudXiaKe || _manager.SourceHud == HudType.HudWeaponForg)
            {
                HudXiaKe hudXiaKe = HudManager.Instance.GetHud(HudType.HudXiaKe) as HudXiaKe;
                if (hudXiaKe != null && hudXiaKe.XiaKeRightPanel.RightBtnsPanel.activeSelf)
                {
                    hudXiaKe.XiaKeRightPanel.RightBtnsPanel.SetActive(false);
                }
                if (hudXiaKe != null && hudXiaKe.XiaYuanPanel.gameObject.activeSelf)
                    hudXiaKe.XiaYuanPanel.gameObject.SetActive(false);
                //并且关闭神兵锻造hud
                HudWeaponPolish hudWpm = HudManager.Instance.GetHud(HudType.HudWeaponPolish) as HudWeaponPolish;
                if (hudWpm != null)
                {
                    HudManager.Instance.CloseHud(HudType.HudWeaponPolish);
                }
            }
        }

        //如果当前是打开了饰品详细,但是请求了新的要打开的饰品
        if (_manager.SourceHud != HudType.None)
        {
            // When coming from the accessory HUD, both the accessory detail HUD and the accessory
            // HUD are closed before the target opens.
            if (_manager.SourceHud == HudType.HudAccessory)
            {
                HudAccessoryDetail detailHud = HudManager.Instance.GetHud(HudType.HudAccessoryDetail) as HudAccessoryDetail;
                if (detailHud != null)
                {
                    HudManager.Instance.CloseHud(HudType.HudAccessoryDetail);
                }
                HudAccessory accHud = HudManager.Instance.GetHud(HudType.HudAccessory) as HudAccessory;
                if (accHud != null)
                {
                    HudManager.Instance.CloseHud(HudType.HudAccessory);
                }
            }
        }

        // Lottery rows do not open a HUD directly; they broadcast one of two open messages and
        // return, so the GoTo step below never runs for them.
        if (_hudType == HudType.HudNewLottery)
        {
            //这应该是当前点击打开抽神将面板,并且是神兵的点击
            if (_param.Equals("3"))
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString());
            }
            else
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString());
            }
            return;
        }
        // Opening the activity HUD closes the weapon forge HUD first, then falls through to the
        // generic open below.
        if (_hudType == HudType.HudHuoDong)
        {
            //标记当前点击需要关闭神兵强化面板
            HudManager.Instance.CloseHud(HudType.HudWeaponForg);
        }
        // The weapon forge HUD is opened asynchronously and filled in the callback; if it is
        // already open, the click does nothing more.
        if (_hudType == HudType.HudWeaponForg)
        {
            HudBase weaponForgeHud = HudManager.Instance.GetHud(HudType.HudWeaponForg);
            //判断是否已经打开神兵强化hud，若为真则不进行hud重复开启处理
            if (weaponForgeHud != null)
            {
                return;

            }
            HudManager.Instance.OpenHudAsync(HudType.HudWeaponForg, callback: th =>
            {
                var hudWeaponForge = th as HudWeaponForg;
                hudWeaponForge.SetData();
            });
            return;
        }
        HudBase hud = HudManager.Instance.OpenHud(_hudType);
        // For nested HUDs, the source HUD is recorded as the former HUD on the main nest panel.
        if (hud != null && hud.HudLevelType == HudLevelType.Nest && _manager.SourceHud != HudType.None)
            HudMain.Instance.NestCommonPanel.formerHud = _manager.SourceHud;
        // A non-empty parameter is passed to the opened HUD's GoTo.
        if (hud != null && !String.IsNullOrEmpty(_param))
        {
            hud.GoTo(_param);
        }
    }
}
