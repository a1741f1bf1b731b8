/*
 * Displays one lottery reward as either a hero card or a weapon, choosing the visuals and the name
 * label from the item type. Init prepares the hero card and weapon display and records the
 * original colors of _allSprites once. SetData stores the item and calls UpdateUI. SetOverDisplay
 * and SetColor tint the shown parts, and Return gives the hero card or weapon back to its pool.
 * Types other than hero and weapon are only logged.
 */
using UnityEngine;

public class LotteryRewardItem:MonoBehaviour {
    private NewItemData _data;

    private int _depth;

    private bool _isXiYou;

    public UI2DSprite DecorateObj;

    public GameObject CardObj;

    public GameObject WuGongObj;

    public LotteryWeaponShowItem WeaponRoot;

    public HeroCard HeroCard;

    public WuXueIcon WuGongIcon;//武学

    public UILabel NameLbl;

    private Color[] _oldSpritesColor;//原色

    public UI2DSprite[] _allSprites;//需要变色的物体

    private bool _getInitColor;

    public float WuGongScale = 1f;

    public  void Init()
    {
        HeroCard.Init(false);
        if (WeaponRoot != null)
        {
            WeaponRoot.Init();
        }
        // Colors are captured only on the first Init, so later calls do not overwrite them with
        // tinted colors.
        if (!_getInitColor)
        {
            _oldSpritesColor=new Color[_allSprites.Length];
            for (int _i = 0; _i < _allSprites.Length; _i++)
            {
                _oldSpritesColor[_i] = _allSprites[_i].color;
            }
            _getInitColor = true;
        }
       
    }

    public void SetData(NewItemData data, int depth = 47, bool isXiYou = false)
    {
        _data = data;
        _depth = depth;
        _isXiYou = isXiYou;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_data.ItemType == (int)ItemType.FullHero)
        {
            // The card is built with the character's default weapon and skin, not the player's
            // own.
            var cardData = DataManager.CardData.GetCardDataByItemID(_data.Id);
            CardInfo cardInfo = new CardInfo();

            cardInfo.CardId = cardData.Id;
            var characterData = DataManager.CharacterData.GetObject(cardData.Id);
            cardInfo.WeaponId = characterData.DefaultWeapon;
            cardInfo.SkinId = characterData.DefaultSkin;
            HeroCard.gameObject.SetActive(true);
            HeroCard.UpdateUI(cardInfo,false, _depth);
            CardObj.SetActive(true);
            if (DecorateObj != null)
            {
                DecorateObj.gameObject.SetActive(true);
            }

            WuGongObj.SetActive(false);
            if (WeaponRoot != null)
            {
                WeaponRoot.gameObject.SetActive(false);
            }
            NameLbl.text = Common.GetNameByIp(DataManager.CharacterData.GetObject(cardData.Id).Name);
        }
        else if (_data.ItemType == (int)ItemType.Weapon)
        {
            HeroCard.gameObject.SetActive(false);
            CardObj.SetActive(false);
            if (WeaponRoot != null)
            {
                WeaponRoot.gameObject.SetActive(true);
                var fashionData = DataManager.GetFashionDataByItemId(_data.Id);
                WeaponRoot.UpdateUI(fashionData, _depth);
                // When the card name switch is not None, the full name is shown. Otherwise the
                // name without IP is used, falling back to the full name when it is empty.
                if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
                {
                    NameLbl.text = fashionData.Name;
                }
                else
                {
                    if (string.IsNullOrEmpty(fashionData.NameNoIp))
                    {
                        NameLbl.text = fashionData.Name;
                    }
                    else
                    {
                        NameLbl.text = fashionData.NameNoIp;
                    }
                }
            }
            if (DecorateObj != null)
            {
                DecorateObj.gameObject.SetActive(true);
            }
            WuGongObj.SetActive(false);
        }
        else
        {
            // Only hero and weapon types are drawn; any other type is logged and the previous
            // display stays.
            PG.PGDebug.LogError((ItemType)_data.ItemType);
        }

        // Name position, weapon name color and quality text position are applied for every type
        // after the branch.
        UpdateTextNameDisplay();

        if (_data.ItemType == (int)ItemType.Weapon)
        {
            NameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_data.ItemQuality);
        }

        UpdateQualityTextPos();

    }

    public void SetOverDisplay(bool over)
    {
        // Does nothing before SetData has run.
        if (_data==null)
        {
            return;
        }
        // In the over state the martial skill icon turns black and its effects are hidden;
        // otherwise it is white with effects shown.
        if (WuGongIcon != null)
        {
            if (over)
            {
                WuGongIcon.FxRoot.gameObject.SetActive(false);
                WuGongIcon.SetColor(new Color(0, 0, 0, 1));
            }
            else
            {
                WuGongIcon.FxRoot.gameObject.SetActive(true);

                WuGongIcon.SetColor(new Color(1, 1, 1, 1));
            }

        }
        if (over)
        {
            NameLbl.color = new Color(255f / 255, 239f / 255f, 130f / 255f,1f);
            if (DecorateObj!=null)
            {
                DecorateObj.color = new Color(1, 1, 1, 1);
            }
           
        }
        else
        {
            NameLbl.color = new Color(255f / 255, 239f / 255f, 130f / 255f, 1f);
            if (DecorateObj != null)
            {
                DecorateObj.color = new Color(1, 1, 1, 1);
            }
        }

        if (HeroCard!=null&& _data.ItemType == (int)ItemType.FullHero)
        {
            // The over state switches the hero card to a plain transparent material and tints it
            // black. The normal state tints it white but does not restore the material.
            if (over)
            {
                HeroCard.SetDefaultMaterial("TransparentColored");
                HeroCard.ShowColor(0, 0, Color.white, Color.black, 0);
            }
            else
            {
                HeroCard.ShowColor(0, 0,  Color.white, Color.white, 0);
            }
           
        }
        if (_data.ItemType == (int)ItemType.Weapon)
        {
            WeaponRoot.SetOverDisplay(over);
        }

    }

    public void UpdateTextNameDisplay()
    {
        // Types other than equipment, hero and weapon keep the label where it is.
        if (_data.ItemType == (int)ItemType.Equip)
        {
            NameLbl.transform.localPosition = new Vector3(48, 88, 0); //装备
        }
        else if (_data.ItemType == (int)ItemType.FullHero)
        {
            NameLbl.transform.localPosition = new Vector3(0, 25.4f, 0);//卡牌
        }
        else if (_data.ItemType == (int)ItemType.Weapon)
        {
            NameLbl.transform.localPosition = new Vector3(0, 282, 0);//武器
        }
    }

    public void UpdateQualityTextPos()
    {
        // Items without a weapon root have no quality text to place.
        if (WeaponRoot == null)
        {
            return;
        }
        // Rare packs place the weapon quality name at a different offset.
        if (_isXiYou)
        {
            WeaponRoot.WeaponQualityItem.Name.transform.localPosition = new Vector3(-13.6f, 30.56f, 0);
        }
        else
        {
            WeaponRoot.WeaponQualityItem.Name.transform.localPosition = new Vector3(1, 28.35f, 0);
        }

    }

    public void Return()
    {
        // Before SetData nothing is returned. Clearing HeroCard.card also makes SetColor skip the
        // card tint afterwards.
        if (_data!=null&&_data.ItemType == (int)ItemType.FullHero)
        {
            HeroCard.ReturnCardToPool();
            HeroCard.card = null;
        }
        else if (_data != null && _data.ItemType == (int)ItemType.Weapon)
        {
            WeaponRoot.Return();
        }
    }

    public void SetColor(Color color)
    {
        // Inactive children are included, so hidden sprites are tinted too.
        var materials = WuGongObj.GetComponentsInChildren<UI2DSprite>(true);
        if (materials!=null)
        {
            foreach (var mat in materials)
            {
                mat.color = color;
            }
        }

        if (HeroCard!=null && HeroCard.card!=null)
        {
            HeroCard.card.AnimaCtrl.ShowColor(0, 1, Color.white, color, 0,null,false);
        }
        for (int _i = 0; _i < _allSprites.Length; _i++)
        {
            _allSprites[_i].color = color;
        }
    }

    public void OnCloseHud()
    {
        if (WuGongIcon != null)
        {
            WuGongIcon.gameObject.SetActive(false);
        }
    }

}
