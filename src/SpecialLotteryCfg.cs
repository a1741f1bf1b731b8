/// <summary>
/// Sets up the HUD for the event hero draw. It shows the rank and point groups only while
/// LotteryPoolManager reports an active activity, and fills the time label from the manager's start
/// and end times. It sets the event title image and shows HeroCardNum as the count. Both buy paths
/// use ItemType.HeroCard and a different use type from the normal draw.
/// </summary>
public class SpecialLotteryCfg : LotteryCfgBase {
	
	public SpecialLotteryCfg(HudNewLottery manager):base(manager)
	{
		
	}
	
	/// <summary>
	/// Reports the Normal lottery type, the same as the other configs.
	/// </summary>
	public override LotteryType LotteryType {
		get {
			return LotteryType.Normal;	
		}
	}
	
	public override void UpdateRankBtn()
	{
		// The rank and point groups show only when InergralNum is 0 or more and ActivityId is
		// positive. With InergralNum 0 and ActivityId 5 they show "0"; with ActivityId 0 they are
		// hidden.
		if (Singleton<LotteryPoolManager>.Instance.InergralNum >= 0 && Singleton<LotteryPoolManager>.Instance.ActivityId > 0) {
			_manager.RankObjs.SetActive (true);
			_manager.m_IntegralObj.SetActive (true);
			_manager.RankLbl.text = Singleton<LotteryPoolManager>.Instance.InergralNum.ToString ();
		} else {
			_manager.m_IntegralObj.SetActive (false);
			_manager.RankObjs.SetActive (false);
		}
		// The weapon points group, weapon sprite and go button are always hidden here. RoleSp is
		// not changed.
		_manager.WeaponIntegralObjs.SetActive (false);
		_manager.WeaponSp.gameObject.SetActive (false);
		_manager.GoBtn.SetActive (false);
	}
	
	public override void UpdateTitle()
	{
		_manager.TitleLbl.gameObject.SetActive (false);
		_manager.TimeLbl.gameObject.SetActive (true);
		// The time label is always shown, but its text is set only when both times are non-empty;
		// otherwise it keeps its earlier text.
		if (!string.IsNullOrEmpty (Singleton<LotteryPoolManager>.Instance.StartTime)
		    && !string.IsNullOrEmpty (Singleton<LotteryPoolManager>.Instance.EndTime)) {
			_manager.TimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI (
				Singleton<LotteryPoolManager>.Instance.StartTime, 
				Singleton<LotteryPoolManager>.Instance.EndTime, false, "活动时间");
		}

		_manager.TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/LtyHuoDongTitle");
		// Resizes the title sprite to its texture's native size. This is the only title setter
		// shown here that does so.
		_manager.TitleSprite.MakePixelPerfect ();
	}
	
	public override void updateHeroToken ()
	{
		// The count here is HeroCardNum, not HeroTokenNum.
		_manager.HeroTokenLbl.text = _manager.HeroCardNum.ToString ();
	}
	
	public override void updateAccNum ()
	{
		_manager.IconGoods.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/yingXiongTie");
		_manager.IconOne.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/yingXiongTie");
		_manager.IconTen.sprite2D = Common.GetSpriteFromResources("Textures/$Goods/yingXiongTie");
	}
	
	public override ItemType GetItemTypeByHudType ()
	{
		return ItemType.HeroCard;
	}
	
	public override void Invoke_BuyGoldForSelf (HudFastBuyPanel hud)
	{
		int itemIdOfPrice = (int)GetItemTypeByHudType();
		// The item id comes from ItemType.HeroCard, and the use type differs from the normal hero
		// draw.
		hud.SetData (itemIdOfPrice, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, 10, "购买英雄帖",
		                          null, 1, SystemType.NewLottery, 1, -1, true, AlignMentType.HudNewLottery);
	}
	
	public override void Invoke_BuyGold (HudFastBuyPanel hud, int _itemId, int _defaultBuyCount = 1, Callback _callBack = null)
	{
		// Takes the item id, default count and callback from the caller, and passes false where
		// the self-buy path passes true.
		hud.SetData (_itemId, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, 10, "购买英雄帖",
		                          _callBack, _defaultBuyCount, SystemType.NewLottery, 1, -1, false, AlignMentType.HudNewLottery);
	}
}
