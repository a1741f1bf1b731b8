/// <summary>
/// Sets up the HUD for the hero-token ten-draw. It hides every rank and point group and shows the
/// go button with the weapon sprite. It hides the title and time labels in favour of a title image,
/// and shows HeroTokenNum as the count. The same icon is used for all three icon slots, and both
/// buy paths pass the integer value of ItemType.HeroToken as the item id.
/// </summary>
public class NormalLotteryCfg : LotteryCfgBase {
	
	public NormalLotteryCfg(HudNewLottery manager):base(manager)
	{
		
	}
	
	/// <summary>
	/// Reports the Normal lottery type.
	/// </summary>
	public override LotteryType LotteryType {
		get {
			return LotteryType.Normal;	
		}
	}
	
	public override void UpdateRankBtn()
	{
		_manager.RankObjs.SetActive (false);
		_manager.m_IntegralObj.SetActive (false);//NormalLottery don't have any reward,so it should be close.
		_manager.WeaponIntegralObjs.SetActive (false);

		// The go button shows the weapon sprite and the role sprite is hidden, so this screen
		// links to the weapon draw.
		_manager.GoBtn.SetActive (true);
		_manager.RoleSp.gameObject.SetActive (false);
		_manager.WeaponSp.gameObject.SetActive (true);
		_manager.GoLbl.text = "前往神兵十连抽";
	}
	
	public override void UpdateTitle()
	{
		_manager.TitleLbl.gameObject.SetActive (false);
		_manager.TimeLbl.gameObject.SetActive (false);
		_manager.TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString ()+"/$BG/Title_ShiLianChou_LANG");
	}
	
	public override void updateHeroToken ()
	{
		// The token count comes from the manager's HeroTokenNum.
		_manager.HeroTokenLbl.text = _manager.HeroTokenNum.ToString ();
	}
	
	public override void updateAccNum ()
	{
		_manager.IconGoods.sprite2D = Common.GetSpriteFromResources("Textures/Hud/$HudGetFullHero/Icon_ZhaoMuLing",false);
		_manager.IconOne.sprite2D = Common.GetSpriteFromResources("Textures/Hud/$HudGetFullHero/Icon_ZhaoMuLing",false);
		_manager.IconTen.sprite2D = Common.GetSpriteFromResources("Textures/Hud/$HudGetFullHero/Icon_ZhaoMuLing",false);
	}
	
	public override ItemType GetItemTypeByHudType ()
	{
		return ItemType.HeroToken;
	}
	
	public override void Invoke_BuyGoldForSelf (HudFastBuyPanel hud)
	{
		// The enum's integer value is passed to the buy panel as the item id.
		int itemIdOfPrice = (int)GetItemTypeByHudType();
		hud.SetData (itemIdOfPrice, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, 10, "购买英雄帖",
		                          null, 1, SystemType.NewLottery, 1, -1, true, AlignMentType.HudNewLottery);
	}
	
	public override void Invoke_BuyGold (HudFastBuyPanel hud, int _itemId, int _defaultBuyCount = 1, Callback _callBack = null)
	{
		// Unlike Invoke_BuyGoldForSelf, this takes the item id, default buy count and callback
		// from the caller, and passes false where that method passes true.
		hud.SetData (_itemId, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, 10, "购买英雄帖",
		                          _callBack, _defaultBuyCount, SystemType.NewLottery, 1, -1, false, AlignMentType.HudNewLottery);
	}
}
