/// <summary>
/// Sets up the HUD for the weapon draw. It hides the rank and point groups and shows a weapon
/// points group read from bag entry 7006. It shows the go button with the role sprite and shows
/// WeaponCoin as the count. Both buy paths pass the remaining buy limit from LotteryPoolManager and
/// CoinBuyCallback, which lowers that limit in two saved records and flags a save.
/// </summary>
public class WeaponLotteryCfg : LotteryCfgBase {
	
	public WeaponLotteryCfg(HudNewLottery manager):base(manager)
	{
		
	}
	
	public override LotteryType LotteryType {
		get {
			return LotteryType.Normal;	
		}
	}
	
	public override void UpdateRankBtn()
	{
		_manager.RankObjs.SetActive (false);
		_manager.m_IntegralObj.SetActive (false);
		
		
		_manager.WeaponIntegralObjs.SetActive (true);
		// A missing bag key shows "0" instead of throwing on the dictionary lookup.
		_manager.WeaponIntegralLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey (7006)
			? ProxyUser.Instance.RecLogin.UserInfo.Bag [7006].ToString () : "0";
		_manager.GoBtn.SetActive (true);
		// The role sprite is shown and the weapon sprite hidden, so the go button leads to the
		// hero draw.
		_manager.RoleSp.gameObject.SetActive (true);
		_manager.WeaponSp.gameObject.SetActive (false);
		_manager.GoLbl.text = "前往英雄招募";
	}
	
	public override void UpdateTitle()
	{
		_manager.TitleLbl.gameObject.SetActive (false);
		_manager.TimeLbl.gameObject.SetActive (false);
		_manager.TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/LtyWeaponTitle");
	}
	
	public override void updateHeroToken ()
	{
		// The count here is the manager's WeaponCoin.
		_manager.HeroTokenLbl.text = _manager.WeaponCoin.ToString ();
	}
	
	public override void updateAccNum ()
	{
		_manager.IconGoods.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/WeaponCoin");
		_manager.IconOne.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/WeaponCoin");
		_manager.IconTen.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/WeaponCoin");
	}
	
	public override ItemType GetItemTypeByHudType ()
	{
		return ItemType.WeaponCoin;
	}
	
	public override void Invoke_BuyGoldForSelf (HudFastBuyPanel hud)
	{
		int itemIdOfPrice = (int)GetItemTypeByHudType();
		// Passes the remaining LotteryBuyLimits and CoinBuyCallback, so completed purchases count
		// against the limit.
		hud.SetData (itemIdOfPrice, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, 100, "购买神兵币",
		                          null, 1, SystemType.NewLottery, 1, Singleton<LotteryPoolManager>.Instance.UserSaveInfo.LotteryBuyLimits, true, AlignMentType.HudNewLottery, CoinBuyCallback);
	}

	/// <summary>
	/// Takes the purchased amount off both the user and web save copies of the limit, then sets the
	/// flag that requests a login-data save. With a limit of 5 and a purchase of 2, both copies
	/// become 3.
	/// </summary>
	public void CoinBuyCallback(int _num)
	{
		Singleton<LotteryPoolManager>.Instance.UserSaveInfo.LotteryBuyLimits -= _num;
		Singleton<LotteryPoolManager>.Instance.WebSaveInfo.LotteryBuyLimits -= _num;
		WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
	}
	
	public override void Invoke_BuyGold (HudFastBuyPanel hud, int _itemId, int _defaultBuyCount = 1, Callback _callBack = null)
	{
		// Passes the same limit and CoinBuyCallback as the self-buy path, separately from the
		// caller's _callBack.
		hud.SetData (_itemId, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, 100, "购买神兵币",
		             _callBack, _defaultBuyCount, SystemType.NewLottery, 1, Singleton<LotteryPoolManager>.Instance.UserSaveInfo.LotteryBuyLimits, false, AlignMentType.HudNewLottery, CoinBuyCallback);
	}
}
