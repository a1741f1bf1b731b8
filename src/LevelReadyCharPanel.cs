/*
 * Shows one hero card. UpdateUI builds a CardInfo with only the id set, renders it in CardRoot and
 * gives the same id to the click trigger, so the card and its trigger refer to the same card.
 * ReturnCardsToPool hands the card back to the pool.
 */
using UnityEngine;

public class LevelReadyCharPanel : MonoBehaviour
{
    //-------------------------------------------------
    private HudLevelReady _manager;
    public HeroCard CardRoot;
    private int _cardId;
    public LevelReadyChangeMemberTrigger ChangeMemberTrigger;
	public void Init()
    {
        CardRoot.Init(false);
    }

    public void SetData(int cardId)
    {
        UpdateUI(cardId);
    }

    public void UpdateUI(int cardId)
    {
        _cardId = cardId;
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = _cardId;
		CardRoot.UpdateUI(cardInfo, false, 32, "UI");
		ChangeMemberTrigger.Init(_cardId);
    }

    public void ReturnCardsToPool()
    {
        CardRoot.ReturnCardToPool();
    }
}
