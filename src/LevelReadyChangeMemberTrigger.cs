/*
 * Click target for a character card. Init stores the card id. Invoke_Click opens the member-change
 * screen with its panel effect cleared, the mask shown and its tween turned off. It then hands
 * over a one-entry dictionary, keyed 1, holding that card's id and star, read from the login
 * record's Cards.
 */
using System.Collections.Generic;
using UnityEngine;
using PG;

public class LevelReadyChangeMemberTrigger : MonoBehaviour
{
	public BoxCollider2D BoxCollider2D;

    public UIEventTrigger EventTrigger;

	int _cardId;

	public void Init(int cardId)
	{
		_cardId = cardId;
	}

	public void Invoke_Click()
    {
		PGDebug.LogError("Invoke_Click");
		// Id 0 marks an empty slot, so clicking it does nothing.
		if(_cardId == 0)
		{
			return;
		}
		HudChangeMember hud = HudManager.Instance.OpenHud(HudType.HudChangeMember, false) as HudChangeMember;
		hud.ClearPanelEffect();
		hud.UpdateAutoMaskDisplay(true);
		hud.DoTween(false);
		Dictionary<int, CardInfo> dict = new Dictionary<int, CardInfo>();
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = _cardId;
        cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardId];
        dict.Add(1, cardInfo);
        hud.SetData(dict, HudType.HudLevelReady, true);
	}
}
