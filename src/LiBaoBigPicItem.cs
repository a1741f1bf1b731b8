/*
 * Shows one large shop picture for either a gift bag or a lottery, chosen by Id, and opens the
 * matching purchase or lottery screen when tapped. Init resolves the data and has to run first, or
 * UpdateUI and Invoke_Detail have nothing to show.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class LiBaoBigPicItem : MonoBehaviour
{
    public UI2DSprite PicSprite;
    public bool IsControl = false;

    public int Id = 0;

    private GiftBagData _giftBagData;
    List<LotteryData> _lotteryDatas;



    public void Init()
    {
        // When IsControl is set and the server control reply has been received with a nonzero
        // GiftId, that id replaces the one set on the component.
        if (IsControl && ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
        {
            Id = ProxyUser.Instance.RecServerControl.GiftPack.GiftId;
        }

        _lotteryDatas = new List<LotteryData>();
        _giftBagData = null;
        _giftBagData = Ex.GetObject(DataManager.GiftBagData, Id);
        // The lottery list is looked up only when no gift bag matches Id, so a gift bag takes
        // precedence if both exist.
        if (_giftBagData == null)
        {
            _lotteryDatas = DataManager.GetLotteryData(Id);
        }

        UpdateUI();

    }

    public void UpdateUI()
    {
        if (_giftBagData != null)
        {
            PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/$Pic/" + _giftBagData.Pic);
        }
        else if (_lotteryDatas != null && _lotteryDatas.Count != 0)
        {
            PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/$Pic/" + _lotteryDatas[0].Pic);
        }
    }

    public void Invoke_Detail()
    {
        if (_giftBagData != null)
        {
            HudBuyGiftBag hudBuyGiftBag = HudManager.Instance.OpenHud(HudType.HudBuyGiftBag) as HudBuyGiftBag;
            hudBuyGiftBag.SetData(_giftBagData.Id, IsControl);
        }
        else if (_lotteryDatas != null && _lotteryDatas.Count != 0)
        {
            HudLottery hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
            List<int> awards = new List<int>();
            // Awards already drawn for this lottery are passed on; a missing key or a null entry
            // becomes an empty list.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
            {
                awards = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
                if (awards == null)
                {
                    awards = new List<int>();
                }
            }
            hudLottery.SetData(_lotteryDatas, awards);
        }
    }
}
