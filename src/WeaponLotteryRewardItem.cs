/*
 * Draws the hero card for a weapon reward. SetData stores the item and fashion and hides the card
 * at zero scale. UpdateUI then builds a one-star CardInfo with that character and weapon and shows
 * the card at the set depth. Items that are not weapons are logged and the card stays hidden.
 * Return gives the hero card back to its pool and clears its reference.
 */
using UnityEngine;

public class WeaponLotteryRewardItem : MonoBehaviour
{
    /// <summary>
    /// Passed to HeroCard.UpdateUI as the draw depth of the card.
    /// </summary>
    public int depth = 55;
    private NewItemData data;
    private FashionData fashionData;
    public GameObject CardObj;

    //used for Weapon
    public HeroCard HeroCard;

    private bool _getInitColor = false;

    private bool isUnCommon = false;

    public void SetData(NewItemData _data, FashionData _fashionData, bool _isUnCommon)
    {
        data = _data;
        fashionData = _fashionData;
        isUnCommon = _isUnCommon;
        CardObj.transform.localScale = Vector3.zero;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (data.ItemType == (int)ItemType.Weapon)
        {
            CardInfo cardInfo = new CardInfo();
            // The card uses the fashion's character with star 1, skin 0 and step 0, so only the
            // weapon differs from the base card.
            cardInfo.CardId = fashionData.CharacterId;
            cardInfo.CardStar = 1;
            cardInfo.WeaponId = fashionData.Id;
            cardInfo.SkinId = 0;
            cardInfo.StepLv = 0;

            HeroCard.gameObject.SetActive(true);
            HeroCard.UpdateUI(cardInfo, false, depth);

            CardObj.transform.localScale = Vector3.one;

        }
        else
        {
            Debug.LogError((ItemType)data.ItemType);
            return;
        }
    }

    public void SetOverDisplay(bool over)
    {
        if (data == null)
        { return; }
    }

    public void UpdateTextNameDisplay()
    {
    }

    public void Return()
    {
        // Only weapon items hold a pooled card. Clearing the reference afterwards makes SetColor
        // skip until a card is loaded again.
        if(data != null && data.ItemType == (int)ItemType.Weapon)
        {
            HeroCard.ReturnCardToPool();
            HeroCard.card = null;
        }
    }

    public void SetColor(Color color)
    {
        // Tints only when a card is loaded; the tint goes from white to the given colour.
        if (this.HeroCard != null && this.HeroCard.card != null)
            this.HeroCard.card.AnimaCtrl.ShowColor(0f, 1, Color.white, color);
    }

    public void OnCloseHud()
    {
    }
}
