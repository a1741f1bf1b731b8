/*
 * Displays one gift in the send-gift panel: its icon, its name, its liking gain and either its
 * silver price or, for the special variant, the number of item 1501 held. Invoke_Send runs its
 * checks in order: system unlocked, lover unlocked, liking level cap, HUD not mid-transition,
 * enough silver or items. It stops at the first failure with a tip or a purchase prompt. When all
 * pass, it sends the liking request and plays the heart tweens at once. The request's callback
 * records the silver spent and refreshes the item.
 */
using DG.Tweening;
using UnityEngine;
using Broadcast;

public class LikingItem : MonoBehaviour
{
    private LikingItemInfo _data;

    public UI2DSprite IconSprite;

    public UILabel NameLbl;

    public UILabel AddLikingValue;

    public UILabel CostSilverLbl;

    /// <summary>
    /// Chooses between silver pricing and paying with item 1501; Init does not set it.
    /// </summary>
    public bool IsSpecial;

    public GameObject NormalRoot;
    public GameObject SpecialRoot;
    public UILabel HaveLbl;

    private const int _specialItemId = 1501;

    public UI2DSprite LoveHeart;

    private UITweener[] _tweeners;

    private LoveSendLikingPanel _manager;

    public void Init(LoveSendLikingPanel manger, LikingItemInfo data)
    {
        _manager = manger;
        _data = data;

        // The tweeners are disabled here so the heart stays still until a send plays them.
        _tweeners = LoveHeart.GetComponents<UITweener>();

        foreach (var item in _tweeners)
        {
            item.enabled = false;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudLove/" + _data.Name);
        IconSprite.MakePixelPerfect();
        IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        // Width is fixed at 40 after the pixel-perfect sizing, and the height follows the width to
        // keep the aspect ratio.
        IconSprite.width = 40;

        NameLbl.text = _data.ChineseName;

        string addLikingValueStr = string.Empty;
        if (_data.AddLikingValue < 10000)
        {
            addLikingValueStr = _data.AddLikingValue.ToString();
        }
        else
        {
            // Values of 10000 and above are shown in units of ten thousand with a "w" suffix. For
            // example, 25000 gives 2 + 5000/10000f = 2.5, shown as "+2.5w".
            addLikingValueStr = (_data.AddLikingValue / 10000 + _data.AddLikingValue % 10000 / 10000f).ToString() + "w";
        }
        AddLikingValue.text = "+" + addLikingValueStr;
        InfoDisplay();
    }

    public void InfoDisplay()
    {
        if (IsSpecial)
        {
            NormalRoot.SetActive(false);
            SpecialRoot.SetActive(true);
            var data = DataManager.NewItemData.GetObject(_specialItemId);
            int itemNumber = Common.GetItemNumber(_specialItemId);
            HaveLbl.text = itemNumber.ToString();
        }
        else
        {
            NormalRoot.SetActive(true);
            SpecialRoot.SetActive(false);
            CostSilverLbl.text = _data.CostSilverCount.ToString();
        }
    }

    public void Invoke_Send()
    {
        //未解锁定情处理
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _manager.Manager.Manager.LoveTips.PlayTip(string.Format("[fee11b]定情[-] 通关 [fee11b]1-6[-] 后解封"));
            return;
        }

        // For a locked lover, the tip is built from UnlockLikingValueArr: the first element is the
        // prerequisite lover id and the second is the level required on it.
        if (!Common.UnlockLover(_manager.Manager.Manager.CurSelectId, false))
        {
            LoveData loveData = DataManager.LoveData.GetObject(_manager.Manager.Manager.CurSelectId);
            int[] arr = loveData.UnlockLikingValueArr;
            if (loveData.Id == 0 || arr == null || arr.Length < 2)
                return;
            int loverId = arr[0];
            LoveData preLoveData = DataManager.LoveData.GetObject(loverId);
            string tip = string.Empty;
            tip += "攻略条件: ";
            if (preLoveData != null)
            {
                tip += string.Format("[fee11b]{0}定情≥{1}级\n", preLoveData.Name, arr[1]);
            }
            if (loveData != null)
            {
                tip += string.Format("                      玩家等级≥{0}级[-]", loveData.UnlockUserLv);
            }
                
            _manager.Manager.Manager.LoveTips.PlayTip(tip);
            return;
        }
        // Liking level is capped at twice the player level; a level-20 player cannot send once the
        // lover reaches level 40.
        if (_manager.Manager.Manager.LoveLikingProgressPanel.Lv >= ProxyUser.Instance.RecLogin.UserInfo.Lv * 2)
        {
            _manager.Manager.Manager.LoveTips.PlayTip("定情等级不能超过人物等级" + 2 + "倍");
            return;
        }

        // Ignores the press while this HUD is opening or closing.
        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.Manager.HudType))
            return;

        int cost = -1;
        int itemId = -1;

        if (!IsSpecial)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Silver < _data.CostSilverCount)
            {
                HudBuyGoldOrSilver silverPanel = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                // Opens the purchase HUD for the shortfall; a cost of 500 with 320 silver held
                // requests 180.
                silverPanel.SetData(2, _data.CostSilverCount - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.LoveSystem);
                return;
            }
            else
            {
                cost = _data.CostSilverCount;
                if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HAS_LIKING.ToString(), 0) == 0)
                {
                    cost = _data.CostSilverCount;
                }
            }
        }
        else
        {
            // The bag must hold item 1501 with a count above zero.
            if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_specialItemId) ||
                (int)(ProxyUser.Instance.RecLogin.UserInfo.Bag[_specialItemId]) <= 0)
            {
                HudTips.Instance.PlayTip(DataManager.NewItemData.GetObject(_specialItemId).Name + "数量不足");
                return;
            }
            else
            {
                itemId = _specialItemId;
            }
        }

        // cost stays -1 for the special item and itemId stays -1 for silver, so each request
        // carries one payment kind. Silver use is recorded only when cost is positive.
        ProxyUser.Instance.ReqLiking(() =>
        {
            if (cost > 0)
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.双修送礼.ToString(), cost);
            UpdateUI();
        }, _manager.Manager.Manager.CurSelectId, _data.AddLikingValue, cost, itemId);

        // The heart animation starts right after sending, without waiting for the reply.
        foreach (var item in _tweeners)
        {
            item.enabled = true;
            item.ResetToBeginning();
            item.PlayForward();
            item.SetOnFinished(LoveHeartAnimFinishCallBack);
        }
    }

    /// <summary>
    /// Restores full alpha and unit scale after the tween so the next send starts from the same
    /// look.
    /// </summary>
    public void LoveHeartAnimFinishCallBack()
    {
        LoveHeart.alpha = 1;
        LoveHeart.transform.localScale = Vector3.one;
    }
}
