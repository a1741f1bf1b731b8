/*
 * Shows one shop entry. Init stores the ShopData, shop type and bought flag, then UpdateUI sets
 * the icon, price, a pooled item view under Pos and the bought styling. BuyItem sends a purchase
 * request only for an entry not yet bought. OnBuyItemResponse marks the entry bought and restyles
 * it. ReturnResource hands the pooled view back, and CreateItem also calls it before borrowing a
 * new one.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{

    private ShopData _data;

    public Transform Pos;

    public UILabel Price;

    public UI2DSprite BuyIcon;

    public UI2DSprite Icon;

    public UIButton Button;

    public int width;

    public SHOP_TYPE ShopType;

    GameObject _item;

    bool _isbuy;

    public void Init(ShopItemPanel manager, ShopData data, SHOP_TYPE type, bool isbuy)
    {
        _data = data;
        ShopType = type;
        _isbuy = isbuy;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_data == null)
        {
            return;
        }
        UpdateIcon();
        UpdatePrice();
        CreateItem();
        UpdateISBuyIcon();
    }

    void UpdateIcon()
    {
        // Only the integral shop swaps in its medal sprite, sized to the width field with the
        // source aspect ratio and scaled to 0.7. Other shop types keep whatever Icon already
        // shows.
        if (ShopType.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            var sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + "JiFengXunZhang");
            float ratio = sprite.rect.width / sprite.rect.height;
            Icon.sprite2D = sprite;
            Icon.width = width;
            Icon.height = (int)(width / ratio);
            Icon.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }


    #region  功能
    void UpdateISBuyIcon()
    {
        // A bought entry shows BuyIcon at full alpha, tints every other child sprite to (0,1,1)
        // and disables the button. An unbought entry hides BuyIcon with zero alpha, restores white
        // and enables the button.
        if (_isbuy)
        {
            BuyIcon.color = new Color(1, 1, 1, 1);
            UI2DSprite[] uiss = GetComponentsInChildren<UI2DSprite>();
            for(int i=0;i<uiss.Length;i++)
            {
                if(uiss[i]!=BuyIcon)
                {
                    uiss[i].color = new Color(0, 1, 1, 1f);
                }
            }
            Button.isEnabled = false;
        }
        else
        {
            BuyIcon.color = new Color(1, 1, 1, 0f);
            UI2DSprite[] uiss = GetComponentsInChildren<UI2DSprite>();
            for (int i = 0; i < uiss.Length; i++)
            {
                if (uiss[i] != BuyIcon)
                {
                    uiss[i].color = new Color(1, 1, 1, 1f);
                }
            }
            Button.isEnabled = true;

        }
    }

    void UpdatePrice()
    {
        Price.text = _data.Price.ToString();
    }

    void CreateItem()
    {
        // Returning the old view first stops repeated UpdateUI calls from leaving extra pooled
        // items under Pos.
        ReturnResource();
        _item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item");
        _item.transform.parent = Pos;
        _item.transform.localPosition = Vector3.zero;
        _item.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        var script = _item.GetComponent<NewItem>();
        script.m_alignment = AlignMentType.IntergralShopItem;
        script.Init(_data.ItemID, _data.ItemNum);
    }
    #region 响应请求

    public void BuyItem()
    {
        // An entry already bought sends nothing.
        if (_isbuy)
        {
            return;
        }
        ReqBuyIntegralShopItem req = new ReqBuyIntegralShopItem();
        req.gamedata = _data.Id.ToString();
        req.HttpRequest();
    }
    #endregion
    #endregion

    public void ReturnResource()
    {
        if (_item != null)
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", _item);
        }
        _item = null;
    }

    #region tools
    public ShopData GetShopData()
    {
        return _data;
    }

    public void OnBuyItemResponse()
    {
        _isbuy = true;
        UpdateISBuyIcon();
    }
    #endregion
}
