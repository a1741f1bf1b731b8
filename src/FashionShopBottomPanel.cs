/*
 * Drives the bottom bar of the fashion shop for the selected item: it shows the item's name, the
 * player's coin balance for the manager's current fashion type, and the item's attack, defence and
 * health bonuses, and it handles the preview and purchase buttons. Init must run before SetData,
 * because UpdateUI and both button handlers read the manager's current type.
 */
using UnityEngine;

public class FashionShopBottomPanel : MonoBehaviour {
	public UILabel CoinName;
	public UILabel CoinNum;
	public UI2DSprite CoinSprite;

	public UILabel CurFashionItemName;

	public LANSALIXPanel LANSALIXPanel;

	private FashionShopItemBase _curFashionItem;
	private FashionData _fashionData;
	private CardData _cardData;
	private HudFashionShop _manager;
	
	public void Init(HudFashionShop manager)
	{
		_manager = manager;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reads the data through FashionItem.Data, but UpdateUI takes the label name from the item's
	/// FashionData property.
	/// </summary>
	public void SetData(FashionShopItemBase FashionShopItem)
	{
		_curFashionItem = FashionShopItem;
		_fashionData = _curFashionItem.FashionItem.Data;
		
		if(_fashionData != null)
			_cardData = DataManager.CardData.GetObject(_fashionData.CharacterId);
		
		UpdateUI();
	}
	
	public void UpdateUI()
	{
		if(_curFashionItem != null)
		{
			// NameNoIp is used only while the card-name switch is None and it is non-empty; in
			// every other case Name is used.
			if(ProxyUser.Instance.RecServerControl.SwitchControl.CardName==(int)CardNameSwitchType.None)
			{
				if(string.IsNullOrEmpty(_curFashionItem.FashionData.NameNoIp))
				{
					CurFashionItemName.text = _curFashionItem.FashionData.Name + ":" ;
				}
				else
				{
					CurFashionItemName.text = _curFashionItem.FashionData.NameNoIp + ":" ;
				}
			}
			else
			{
				CurFashionItemName.text = _curFashionItem.FashionData.Name + ":" ;
			}
		}
			

		//金币
		CoinName.text = _manager.CurFashionType.GetFashionName () + "币" ;
		
		// A type other than Weapon or Skin leaves the count and sprite from the previous call.
		if (_manager.CurFashionType == ItemType.Weapon)
		{
			CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/WeaponCoin");
		}
				  
		if (_manager.CurFashionType == ItemType.Skin)
		{				
			CoinNum.text = ProxyUser.Instance.RecLogin.UserInfo.SkinCoin.ToString();
            CoinSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/SkinCoin");
		}
				
		
		UpdateLANSALIXPanelDisplay();
	}

	public void UpdateLANSALIXPanelDisplay()
	{
		if(_curFashionItem == null)
			return;
		LANSALIXPanel.gameObject.SetActive(true);

		LANSALIXPanel.UpdateUI(_fashionData.AddAttack,_fashionData.AddDefence,_fashionData.AddHealth);
	}
	
	public void Invoke_Preview()
	{
		_manager.FashionPreviewPanel.OpenPanel();
		_manager.FashionPreviewPanel.SetData(_fashionData,_manager.CurFashionType);
	}	
	
	/// <summary>
	/// If the item is already owned, a tip shows for 1.0 seconds and no request is sent.
	/// </summary>
	public void Invoke_Get()
	{
		if(_fashionData.GetFashionEquipType(_manager.CurFashionType)!=FashionEquipType.None)
		{
			HudTips.Instance.PlayTip("已拥有该"+_manager.CurFashionType.GetFashionName(),1.0f);
			return;
		}
		
		// Starts as WeaponCoin, so any type other than Skin is paid in weapon coins.
		ItemType coinType = ItemType.WeaponCoin;

		if (_manager.CurFashionType == ItemType.Weapon) 
		{
			coinType = ItemType.WeaponCoin;
		} 
		else if (_manager.CurFashionType == ItemType.Skin) 
		{
			coinType = ItemType.SkinCoin;
		} 
		
		ProxyUser.Instance.ReqGainFashion(_fashionData.Id,coinType,_fashionData.CostThisCoin,_manager.CurFashionType,true);
	}
	
	public void ClosePanel()
	{
		gameObject.SetActive(false);
	}
}
