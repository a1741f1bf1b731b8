/*
 * Shows a weapon reward: an optional hero card holding the weapon, a glow colored from the weapon
 * data or its quality, the quality badge, the weapon sprite and a label naming the owning
 * character. SetOverDisplay switches these to a dark look and back. Return hands the hero card
 * back to its pool.
 */
using UnityEngine;

public class LotteryWeaponShowItem : MonoBehaviour
{
    public HeroCard HeroCard;
    public UI2DSprite GuangSprite;
    public WeaponQualityItem WeaponQualityItem;

    public UI2DSprite WeaponSprite;

    public UILabel ZhuanShuLbl;

    public void Init()
    {
         if (HeroCard!=null)
         {
             HeroCard.Init(false);
         }
       
    }

    public void UpdateUI(FashionData fashionData, int depth = 47)
    {
        // The preview uses the owning character at star 1, with no skin and step level 0, holding
        // this weapon.
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = fashionData.CharacterId;
        cardInfo.CardStar = 1;
        cardInfo.WeaponId = fashionData.Id;
        cardInfo.SkinId = 0;
        cardInfo.StepLv = 0;

        if (HeroCard != null)
        {
            HeroCard.UpdateUI(cardInfo, false, depth);
        }

        QUALITY_EMUM quality =
           (QUALITY_EMUM)DataManager.NewItemData.GetObject(fashionData.ItemId).ItemQuality;
        // MainColor's first three values are read as 0 to 255 RGB, so 255, 128, 0 gives (1, 0.502,
        // 0). An empty MainColor uses the quality color instead.
        if (string.IsNullOrEmpty(fashionData.MainColor))
        {
            GuangSprite.color = Common.GetFashionSmallBGColor(quality);
        }
        else
        {
            var fc = Util.GetFloatArrayFromString(fashionData.MainColor);
            GuangSprite.color = new Color(fc[0] / 255, fc[1] / 255, fc[2] / 255, 1);
        }
        // Quality drives the badge here. The weapon sprite below is loaded by the first
        // '|'-separated part of ShortModelName.
        WeaponQualityItem.UpdateUI(quality);

        //且借用这个接口
        WeaponSprite.sprite2D =Common.GetSpriteFromResources(ResourceType.Textures + "/$" + ItemType.Weapon + "/" +
                                                         Util.GetStringArrayFromString(fashionData.ShortModelName,'|')[0]);

        var cardData = DataManager.CardData.GetObject(fashionData.CharacterId);
        // The exclusive label is set only when the owning character has card data; otherwise it
        // keeps its earlier text.
        if (cardData!=null)
        {
            ZhuanShuLbl.text = Common.GetNameByIp(cardData.Name) + "专属";
        }
       
    }

    public void SetOverDisplay(bool over)
    {
        WeaponQualityItem.SetOverDisplay(over);
        if (over)
        {
            WeaponSprite.color = Color.black;
            ZhuanShuLbl.color = new Color(0.6392157f, 0.6392157f, 0.6392157f, 1f);
        }
        else
        {
            // The normal state only whitens the weapon sprite; the label keeps its current color.
            WeaponSprite.color = Color.white;
        }
        if (HeroCard != null)
        {
            if (over)
            {
                HeroCard.SetDefaultMaterial("TransparentColored");
                HeroCard.ShowColor(0, 0, Color.white, Color.black, 0);
            }
            else
            {
                HeroCard.ShowColor(0, 0, Color.white, Color.white, 0);
            }
        }
    }

    public void Return()
    {
        if (HeroCard!=null)
        {
            HeroCard.ReturnCardToPool();
            HeroCard.card = null;
        }
      
    }
}
