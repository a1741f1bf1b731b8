/*
 * Shows a card's attack, defence and health bonuses and a fighting-capacity total on labels, and
 * opens or closes the panel by toggling its GameObject. SetData fills the labels from the card's
 * static data and the logged-in user's owned cards.
 */
using UnityEngine;

public class CharLANSALIXPanel : MonoBehaviour
{
	public UILabel CurAddAttackLbl;

	public UILabel CurAddDefenceLbl;

	public UILabel CurAddHealthLbl;

	private int _curStar;

	public UILabel CurZDL;

	private CardInfo _cardInfo;

	private CardData _cardData;

	private Vector3 _curStarLANSALIX;

	public void OpenPanel()
	{
		base.gameObject.SetActive(true);
	}

	public void SetData(CardInfo cardInfo)
	{
		this._cardInfo = cardInfo;
		this._cardInfo = cardInfo;
		this._cardData = Ex.GetObject<CardData>(DataManager.CardData, this._cardInfo.CardId);
		this._curStarLANSALIX = Vector3.zero;
		// An unowned card shows "--" on every label.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(this._cardInfo.CardId))
		{
			this.CurAddAttackLbl.text = "--";
			this.CurAddDefenceLbl.text = "--";
			this.CurAddHealthLbl.text = "--";
			this.CurZDL.text = "[BCFFEE]战力: --[-]";
		}
		else
		{
			// The displayed star adds CardStarShowAdd to the owned value, e.g. 3 + 1 = 4.
			this._curStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[this._cardInfo.CardId] + this._cardData.CardStarShowAdd;
			this._curStarLANSALIX = ProxyUser.Instance.CalculateSingleCardValue(this._cardData);
			this.CurAddAttackLbl.text = this._curStarLANSALIX.x.ToString();
			this.CurAddDefenceLbl.text = this._curStarLANSALIX.y.ToString();
			this.CurAddHealthLbl.text = this._curStarLANSALIX.z.ToString();
			// Components are cast to int, truncating fractions (12.7 becomes 12), before the
			// capacity calculation.
			this.CurZDL.text = "[BCFFEE]战力: " + Common.CalculateFightingCapacity((int)this._curStarLANSALIX.x, (int)this._curStarLANSALIX.y, (int)this._curStarLANSALIX.z) + "[-]";
		}
	}

	public void ClosePanel()
	{
		base.gameObject.SetActive(false);
	}

	public void Invoke_Close()
	{
		this.ClosePanel();
	}
}
