/*
 * Shows one card slot in a member-selection list. It pulls a pooled card view when it has none,
 * positions it under itself and fills it from the card info. A click either frees its numbered
 * selection or asks the manager to select its card.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectWuXueItem : MonoBehaviour
{
	public List<GameObject> AllIndexs;
	public Card CardItem;
	private int _selectIndex;
	private HudChangeMemberBase _manager;
	private CardInfo _cardInfo;

	public void Init(HudChangeMemberBase manager)
	{
		_manager = manager;
	}

	public void UpdateUI(CardInfo cardInfo, int selectIndex)
	{
		_cardInfo = cardInfo;
		_selectIndex = selectIndex;
		CharacterData characterData = null;
		// Character data stays null for a missing card or id 0, which gives an empty card.
		if (cardInfo != null&& cardInfo.CardId!=0)
		{
			characterData = DataManager.CharacterData.GetObject(cardInfo.CardId);
		}

		if (CardItem == null)
		{
			var obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Card", 0);
			CardItem = obj.GetComponent<Card>();
		}
		CardItem.transform.parent = this.transform;
		CardItem.transform.localPosition = Vector3.zero;
		CardItem.transform.localScale = Vector3.one;

		if (cardInfo != null)
		{
			CardItem.Init(characterData, cardInfo.CardStar);
		}
		else
		{
			CardItem.Init(characterData, 0);
		}
		CardItem.Callback = Invoke_Select;
		UpdateSelectIndex(_selectIndex);
	}

	public void UpdateSelectIndex(int selectIndex)
	{
		for (int i = 0; i < AllIndexs.Count; i++)
		{
			// Indices are 1-based, so 0 hides every marker. Example: 2 shows AllIndexs[1].
			if (i == selectIndex - 1)
			{
				AllIndexs[i].SetActive(true);
			}
			else
			{
				AllIndexs[i].SetActive(false);
			}
		}
	}

	public void Invoke_Select()
	{
		// A slot that already has an index gives that index back to the manager. Otherwise its
		// card is offered for selection, but only when the card has data.
		if (_selectIndex != 0)
		{
			_manager.AddCanSelectIndex(_selectIndex);
		}
		else
		{
			if (CardItem.Data != null)
			{
				_manager.SelectItem(_cardInfo);
			}
		}
	}
}
