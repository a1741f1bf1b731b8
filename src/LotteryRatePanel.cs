/*
 * Shows, for one gift pack, whether it has already been drawn. For a rare pack still in the draw
 * pool, it also shows the pack's chance as a percent and as a water-level bar. It reads the
 * drawable pack ids from the parent HudLottery through the LotteryItemsPanel given to Init, so
 * Init must run before UpdateUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryRatePanel:MonoBehaviour {
    public GameObject HasGetFlag;
    public GameObject RateFlag;

    public UILabel RateLbl;

    private GiftBagData _giftBagData;

    private LotteryItemsPanel _manager;

    public List<UI2DSprite> WaterSprites;

    private float _value;

    private float _paramA;
    private float _paramB;

    private bool _canShowRate;

    public void Init(GiftBagData giftBagData, LotteryItemsPanel manager, bool canShowRate = true)
    {
        _canShowRate = canShowRate;
        _giftBagData = giftBagData;
        _manager = manager;
        // The bar height is 79 times the chance plus 12.
        _paramA = 79f;
        _paramB = 12f - 0f * _paramA;
    }

    public void UpdateUI()
    {
        if (_giftBagData ==null)
        {
            return;
        }
        //因为是皮肤和武将是100%抽中的，所以 不存在可抽的剩余
        if (_manager.Manager.CanLotteryGiftBagIds.Contains(_giftBagData.Id))
        {
            HasGetFlag.SetActive(false);
        }
        else
        {
            // A pack missing from the drawable ids counts as obtained; its flag sits 24 units to
            // the left for a rare pack.
            if (_giftBagData.IsXiYou)
            {
                HasGetFlag.transform.localPosition = new Vector3(-24 , HasGetFlag.transform.localPosition.y, HasGetFlag.transform.localPosition.z);
            }
            else
            {
                HasGetFlag.transform.localPosition = new Vector3(0, HasGetFlag.transform.localPosition.y, HasGetFlag.transform.localPosition.z);
            }
          
            HasGetFlag.SetActive(true);
        }

        UpdateRateUI();
    }

    private void UpdateRateUI()
    {
        if (!_canShowRate)
        {
            RateFlag.gameObject.SetActive(false);
            return;
        }
        if (!_giftBagData.IsXiYou|| !_manager.Manager.CanLotteryGiftBagIds.Contains(_giftBagData.Id))
        {
            RateFlag.gameObject.SetActive(false);
            return;
        }
        if (_giftBagData.IsXiYou)
        {
            RateFlag.gameObject.SetActive(true);
            //是必中稀有的情况下显示概率提示
            _value = 1f/_manager.Manager.CanLotteryGiftBagIds.Count ;

            // The count is at least 1 here, because the id was found in it. With 4 drawable packs
            // the chance is 0.25, the bar height is (int)(79 × 0.25 + 12) = 31, and the label
            // starts with 25%.
            float result = _paramA * _value + _paramB;

            foreach (var item in WaterSprites)
            {
                item.height = (int)result;
            }

            RateLbl.text = ((int) (_value * 100)).ToString() + "%必中";
        }
    }
}
