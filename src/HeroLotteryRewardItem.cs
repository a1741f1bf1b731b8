/*
 * Shows the hero card for one lottery reward. SetData stores the item and its up-rate flag, hides
 * CardObj, then calls UpdateUI. For character-fragment items, UpdateUI builds a CardInfo from the
 * character config's default weapon and skin, shows the card at full scale and sets the name. Any
 * other item type only logs its type. Return gives the card back to its pool, and SetColor tints
 * both the card and every listed sprite.
 */
using UnityEngine;

public class HeroLotteryRewardItem : MonoBehaviour
{
    NewItemData data;
    public GameObject CardObj;
    public HeroCard HeroCard;
    public UILabel NameLbl;

    /// <summary>
    /// 获取获得角色的原始颜色
    /// </summary>
    Color[] _oldSpritesColor;
    /// <summary>
    /// Every entry is tinted by SetColor. A null array or null entry would throw there.
    /// </summary>
    public UI2DSprite[] _allSprites;

    bool _getInitColor;
    public int depth = 55;
    /// <summary>
    /// 是否概率up
    /// </summary>
    bool isUnCommon;

    public void SetData(NewItemData _data, bool _isUnCommon)
    {
        this.data = _data;
        isUnCommon = _isUnCommon;
        // Hidden first, so the card appears only if UpdateUI recognises the item type.
        CardObj.transform.localScale = Vector3.zero;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (data.ItemType == (int)ItemType.CharacterFlagment)
        {
            //数据处理
            CardInfo cardinfo = new CardInfo();
            cardinfo.CardId = data.Id;
            // The character config is fetched by the item's own Id, so item and character share
            // ids. A missing entry would throw on the next line.
            CharacterData chaData = DataManager.CharacterData.GetObject(data.Id);
            cardinfo.WeaponId = chaData.DefaultWeapon;
            cardinfo.SkinId = chaData.DefaultSkin;
            //给HeroCard赋值
            HeroCard.gameObject.SetActive(true);
            HeroCard.UpdateUI(cardinfo, false, depth);
            CardObj.transform.localScale = Vector3.one;
            NameLbl.text = Common.GetNameByIp(DataManager.CharacterData.GetObject(data.Id).Name);
        }
        else
        {
            //配置文件类型读取错误！！！
            PG.PGDebug.LogError(((ItemType)data.ItemType).ToString());
        }
        // The name label is repositioned in both branches, even when no name was set.
        UpdateTextNameDisplay();
    }

    public void SetOverDisplay(bool over)
    {
        if (data == null)
        {
            return;
        }
    }

    public void UpdateTextNameDisplay()
    {
        NameLbl.transform.localPosition = new Vector3(0, 25.4f, 0);
    }

    public void Return()
    {
        if (data != null)
        {
            // Only character-fragment items hold a pooled card; other types release nothing.
            switch (data.ItemType)
            {
                case (int)ItemType.CharacterFlagment:
                    HeroCard.ReturnCardToPool();
                    // Clearing the reference makes SetColor skip the card tint after it is
                    // returned.
                    HeroCard.card = null;
                    break;
            }
        }
    }

    /// <summary>
    /// 设置颜色，暂时只有黑色和白色
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        if (HeroCard != null && HeroCard.card != null)
        {
            // Animates the card from white to the requested color with the given arguments, then
            // tints the plain sprites.
            HeroCard.card.AnimaCtrl.ShowColor(0, 1, Color.white, color, 0, null, false);
        }
        for (int i = 0; i < _allSprites.Length; i++)
        {
            _allSprites[i].color = color;
        }
    }

    /// <summary>
    /// 关闭界面时
    /// </summary>
    public void OnCloseHud()
    {
    }


}
