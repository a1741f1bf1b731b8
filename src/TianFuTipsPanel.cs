/*
 * Fills a talent tooltip for one card and one passive skill, choosing the title, lock hint and
 * star display by TianFuType. OpenPanel activates the object and sets the icon and description
 * first. It then runs four independent type checks, each setting StarRoot, TitleLbl, MaxTips and
 * StarLbl visibility, and a type that matches none of them leaves those widgets as they were. The
 * name label and the panel effect come last.
 */
using UnityEngine;

public class TianFuTipsPanel : MonoBehaviour
{
    public UI2DSprite IconSprite;

    private string _cardName;
    public UILabel StarLbl;
    public UILabel DescriptLbl;
    public UILabel MaxTips;
    public UILabel NameLbl;
    public UILabel TitleLbl;
    public GameObject StarRoot;
    public PanelEffect PanelEffect;

    private CardData _cardData;

    public void OpenPanel(CardInfo cardInfo, PassiveSkillData data, int showStar, TianFuType tianFuType)
    {
        gameObject.SetActive(true);
        // The icon and _cardData are refreshed only when a card is given. The TianFu type builds
        // its icon path from the default skin's short model name, while other types use the
        // skill's own icon name.
        if (cardInfo != null)
        {
            var defaultSkinData = DataManager.GetDefaultSkinData(cardInfo.CardId);
            _cardName = defaultSkinData.ShortModelName;
            _cardData = DataManager.CardData.GetObject(cardInfo.CardId);
            IconSprite.sprite2D = null;
            if (tianFuType == TianFuType.TianFu)
                IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _cardName + "_TianFu");
            else
                IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + data.IconName);
        }
        var arr = PassiveSkillManager.GetPassiveSkillTipValueStr(data);
        // Tips itself becomes the format string, so its placeholders are filled from arr. For
        // example, Tips "Attack +{0}%" with "10" in arr gives "[634037]Attack +10%[-]".
        DescriptLbl.text = string.Format("[634037]" + data.Tips + "[-]", arr);

        if (tianFuType == TianFuType.JueXing)
        {
            StarRoot.SetActive(false);
            TitleLbl.text = "觉醒";
            // Full star means a displayed star of exactly 5. CardStar 4 with CardStarShowAdd 1
            // hides the hint, and CardStar 3 with 1 shows it.
            if ((cardInfo.CardStar + _cardData.CardStarShowAdd) != 5)
            {
                MaxTips.text = "[A12828]英雄升星至满星后[-][634037]可解锁[-]";
                MaxTips.gameObject.SetActive(true);
            }
            else
                MaxTips.gameObject.SetActive(false);
            StarLbl.text = showStar.ToString();
            StarLbl.gameObject.SetActive(true);
        }
        if (tianFuType == TianFuType.BaoYi)
        {
            StarRoot.SetActive(false);
            TitleLbl.text = "崩坏";
            // The hint is shown unless the player's unlocked list contains this card id.
            if (!ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(cardInfo.CardId))
            {
                MaxTips.text = "[A12828]解锁崩坏后[-][634037]可解锁[-]";
                MaxTips.gameObject.SetActive(true);
            }
            else
                MaxTips.gameObject.SetActive(false);
            StarLbl.gameObject.SetActive(false);
        }
        if (tianFuType == TianFuType.TianFu)
        {
            StarRoot.SetActive(true);
            TitleLbl.text = "普通天赋";
            // The hint is shown when the card id is not among the player's owned cards.
            if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardInfo.CardId))
            {
                MaxTips.text = "[A12828]获得英雄后[-][634037]可解锁[-]";
                MaxTips.gameObject.SetActive(true);
            }
            else
                MaxTips.gameObject.SetActive(false);
            StarLbl.text = showStar.ToString();
            StarLbl.gameObject.SetActive(true);
        }
        if (tianFuType == TianFuType.Step)
        {
            StarRoot.SetActive(false);
            TitleLbl.text = "突破";
            // This uses the same displayed-star check as the JueXing branch.
            if ((cardInfo.CardStar + _cardData.CardStarShowAdd) != 5)
            {
                MaxTips.text = "[A12828]英雄升星至满星后[-][634037]可解锁[-]";
                MaxTips.gameObject.SetActive(true);
            }
            else
                MaxTips.gameObject.SetActive(false);
            StarLbl.gameObject.SetActive(false);
        }
        // The skill title and level are joined by a single space.
        NameLbl.text = data.Title + " " + data.Level;
        PanelEffect.Do(0.0f);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        ClosePanel();
    }
}
