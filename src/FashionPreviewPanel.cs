/*
 * Shows a character card wearing a given weapon or skin, built as a one-star, step-zero card of
 * that item's character, and shows or hides the panel by toggling its GameObject.
 */
using UnityEngine;

public class FashionPreviewPanel : MonoBehaviour
{
	private FashionData _fashionData;

	public HeroCard Hero;

	public void OpenPanel()
	{
		gameObject.SetActive(true);
	}

	public void SetData(FashionData fashionData, ItemType itemType)
	{
		_fashionData = fashionData;
		CardInfo cardInfo = new CardInfo();
		cardInfo.CardId = _fashionData.CharacterId;
		cardInfo.CardStar = 1;
		if (itemType == ItemType.Weapon)
		{
			// Going through object lets any FashionData be cast, so a value that is not really a
			// WeaponData throws at runtime.
			WeaponData weaponData = (WeaponData)(object)fashionData;
			cardInfo.WeaponId = weaponData.Id;
		}
		if (itemType == ItemType.Skin)
		{
			SkinData skinData = (SkinData)(object)fashionData;
			cardInfo.SkinId = skinData.Id;
		}
		cardInfo.StepLv = 0;
		Hero.Init(false);
		Hero.ChangeFashion(_fashionData, itemType);
		Hero.UpdateUI(cardInfo, false, 55, "UI", false, false, false, false);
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
