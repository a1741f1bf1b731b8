/*
 * Lazily loads UI prefabs through GameRunningData.Instance.Load and hands out the matching
 * component of each loaded GameObject. It caches that component so later reads return the same
 * object without loading again. One shared instance, created on the first read of Instance, holds
 * the prefab cache fields. The four accessory level sprites instead live in static fields and are
 * gathered into the static AccessoryLevel array. Each getter builds its path from ResourceType.Hud
 * or ResourceType.Textures plus a fixed folder and asset name, casts the result to GameObject and
 * calls GetComponent. No call order is needed, since every getter loads on demand.
 */
using UnityEngine;
using Hotfix_LT.UI;

public class PrefabLoader {
	/// <summary>
	/// Set once by the Instance getter and reused from then on; nothing in this class resets it.
	/// </summary>
	private static PrefabLoader instance;
	/// <summary>
	/// Prefab caches start null and are each filled by the property of the same type on its first
	/// read.
	/// </summary>
	protected SkillItem skillItemPrefab;
	protected WuXueSelectIconItem wuXueSelectIconItemPrefab;
	protected WuXueSelectUseItem wuXueSelectUseItemPrefab;
	protected WuXueItem wuXueItemPrefab;
	protected EventItem eventItemPrefab;
	protected NewShopItem newShopItemPrefab;
	protected NewItem newItemPrefab;
	protected NewItem3 newItem3Prefab;
	protected DetailItem detailItemPrefab;
	protected AccessoryItem newAccessoryItemPrefab;
	protected SuitItem suitItemPrefab;
	protected AccessoryBarItem accessoryBarPrefab;
	
	
	protected SevenDayCeleItem sevenDayCeleItem;
	protected NewYearCeleItem newYearCeleItem;
	protected RoyalDuelFiveRewardItem royalDuelFiveRewardItem;
	protected RoyalEventRewardItem royalEventRewardItem;
	/// <summary>
	/// These are static, unlike the prefab caches, because the static AccessoryLevel initializer
	/// must reach them without an instance.
	/// </summary>
	protected static UI2DSprite accessoryLevel_Tian;
	protected static UI2DSprite accessoryLevel_Di;
	protected static UI2DSprite accessoryLevel_Xuan;
	protected static UI2DSprite accessoryLevel_Huang;
	/// <summary>
	/// Built during the type's static initialization, which the first static field access triggers
	/// (for example Instance reading instance), so all four sprites are loaded then. Index 0 and 1
	/// both hold the Huang sprite, and indices 2, 3 and 4 hold Xuan, Di and Tian. Huang is loaded
	/// once for index 0, and its cache serves index 1. The array keeps the references taken at that
	/// moment. A load failure here surfaces as TypeInitializationException on later use of the
	/// type.
	/// </summary>
	public static UI2DSprite[] AccessoryLevel = new UI2DSprite[]{AccessoryLevel_Huang, AccessoryLevel_Huang, AccessoryLevel_Xuan, AccessoryLevel_Di, AccessoryLevel_Tian};
	
	protected WeaponLotteryPanel weaponLotteryPanel;
	protected HeroLotteryPanel heroLotteryPanel;
	
	protected HeadItem _headItem;
	protected MyFriendItem _MyFriendItem;
	protected FriendInfoItem _FriendInfoItem;
	protected FriendChatItem _FriendChatItem;
	protected MyChatItem _MyChatItem;
	protected SystemGongGaoItem _SystemGongGaoItem;
	
	protected ChatPanel _ChatPanel;
	protected HeadSelectItem _HeadSelectItem;
	protected HeadFrameSelectItem _HeadFrameSelectItem;
	protected FriendLikeItem _FriendLikeItem;
	
	/// <summary>
	/// Creates the single instance on first read; the private constructor keeps other code from
	/// making more.
	/// </summary>
	public static PrefabLoader Instance {
		get {
			if (instance == null) {
				instance = new PrefabLoader();
			}
			return instance;
		}
	}
	private PrefabLoader () {
	}
	
	
	
	
	public SkillItem SkillItemPrefab {
		get {
			// Every getter below repeats this load-once pattern, and only the path and component
			// type change.
			if (null == skillItemPrefab) {
				// If Load does not return a GameObject, the as cast yields null and GetComponent
				// throws NullReferenceException, leaving the field null so the next read tries
				// again. A GameObject without the component gives null, which is stored and so
				// also triggers a reload on every read.
				skillItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/SkillItem") as GameObject).GetComponent<SkillItem>();
			}
			return skillItemPrefab;
		}
	}
	public WuXueSelectIconItem WuXueSelectIconItemPrefab {
		get {
			if (null == wuXueSelectIconItemPrefab) {
				// WuXue select items come from the $HudWuXue folder rather than $Items.
				wuXueSelectIconItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudWuXue/WuXueSelectIconItem") as GameObject).GetComponent<WuXueSelectIconItem>();
			}
			return wuXueSelectIconItemPrefab;
		}
	}
	public WuXueSelectUseItem WuXueSelectUseItemPrefab {
		get {
			if (null == wuXueSelectUseItemPrefab) {
				wuXueSelectUseItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudWuXue/WuXueSelectUseItem") as GameObject).GetComponent<WuXueSelectUseItem>();
			}
			return wuXueSelectUseItemPrefab;
		}
	}
	public WuXueItem WuXueItemPrefab {
		get {
			if (null == wuXueItemPrefab) {
				wuXueItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/WuXueItem") as GameObject).GetComponent<WuXueItem>();
			}
			return wuXueItemPrefab;
		}
	}
	public EventItem EventItemPrefab {
		get {
			if (null == eventItemPrefab) {
				eventItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/EventItem") as GameObject).GetComponent<EventItem>();
			}
			return eventItemPrefab;
		}
	}
	
	public NewShopItem NewShopItemPrefab {
		get {
			if (null == newShopItemPrefab) {
				// The asset name is ShopItem under $HudShop. The component type is what ties it to
				// this property.
				newShopItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudShop/ShopItem") as GameObject).GetComponent<NewShopItem>();
			}
			return newShopItemPrefab;
		}
	}
	
	public NewItem NewItemPrefab {
		get {
			if (null == newItemPrefab) {
				// Loads the asset named Item, not NewItem.
				newItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Item") as GameObject).GetComponent<NewItem>();
			}
			return newItemPrefab;
		}
	}
	
	public NewItem3 NewItem3Prefab {
		get {
			if (null == newItem3Prefab) {
				// Loads the asset named Item3 and expects a NewItem3 component on it.
				newItem3Prefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Item3") as GameObject).GetComponent<NewItem3>();
			}
			return newItem3Prefab;
		}
	}
	
	public DetailItem DetailItemPrefab {
		get {
			if (detailItemPrefab == null) {
				detailItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/DetailItem") as GameObject).GetComponent<DetailItem>();
			}
			return detailItemPrefab;
		}
	}
	
	public AccessoryItem NewAccessoryItemPrefab {
		get {
			if (null == newAccessoryItemPrefab) {
				// This cache is separate from the static accessory level sprites further down.
				newAccessoryItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/AccessoryItem") as GameObject).GetComponent<AccessoryItem>();
			}
			return newAccessoryItemPrefab;
		}
	}
	
	public SuitItem SuitItemPrefab {
		get {
			if (null == suitItemPrefab) {
				suitItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/SuitItem") as GameObject).GetComponent<SuitItem>();
			}
			return suitItemPrefab;
		}
	}
	
	public AccessoryBarItem AccessoryBarPrefab {
		get {
			if (null == accessoryBarPrefab) {
				accessoryBarPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/AccessoryBarItem") as GameObject).GetComponent<AccessoryBarItem>();
			}
			return accessoryBarPrefab;
		}
	}
	
	
	/**********************************************七日目标************************************/

	
	public SevenDayCeleItem SevenDayCeleItem {
		get {
			if (null == sevenDayCeleItem) {
				// Loads from $Items like the general item prefabs, not from a dedicated folder.
				sevenDayCeleItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/SevenDayCeleItem") as GameObject).GetComponent<SevenDayCeleItem>();
			}
			return sevenDayCeleItem;
		}
	}
	
	/**********************************************新年活动************************************/
	public NewYearCeleItem NewYearCeleItem {
		get {
			if (null == newYearCeleItem) {
				newYearCeleItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/NewYearCeleItem") as GameObject).GetComponent<NewYearCeleItem>();
			}
			return newYearCeleItem;
		}
	}

	
	/**********************************************皇位战************************************/
	public RoyalDuelFiveRewardItem RoyalDuelFiveRewarPrefab {
		get {
			if (null == royalDuelFiveRewardItem) {
				// The asset is RoyalFiveAwardItem in $HudRoyalDuel, though the property is named
				// RoyalDuelFiveRewarPrefab.
				royalDuelFiveRewardItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudRoyalDuel/RoyalFiveAwardItem") as GameObject).GetComponent<RoyalDuelFiveRewardItem>();
			}
			return royalDuelFiveRewardItem;
		}
	}
	
	public RoyalEventRewardItem RoyalEventRewardItem {
		get {
			if (null == royalEventRewardItem) {
				// Shares the $HudRoyalDuel folder with the five-reward item above.
				royalEventRewardItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudRoyalDuel/RoyalEventRewardItem") as GameObject).GetComponent<RoyalEventRewardItem>();
			}
			return royalEventRewardItem;
		}
	}
	/**********************************************饰品icon显示************************************/
	protected static UI2DSprite AccessoryLevel_Tian {
		get { 
			if (null == accessoryLevel_Tian) {
				// Loads from ResourceType.Textures rather than Hud, and expects the loaded object
				// to carry a UI2DSprite.
				accessoryLevel_Tian = (GameRunningData.Instance.Load (ResourceType.Textures + "/$Accessory/Icon_TextT") as GameObject).GetComponent<UI2DSprite>();
			}
			return accessoryLevel_Tian;
		}
	}
	protected static UI2DSprite AccessoryLevel_Di {
		get { 
			if (null == accessoryLevel_Di) {
				// Same Textures path pattern, differing only in the final asset name.
				accessoryLevel_Di = (GameRunningData.Instance.Load (ResourceType.Textures + "/$Accessory/Icon_TextD") as GameObject).GetComponent<UI2DSprite>();
			}
			return accessoryLevel_Di;
		}
	}
	protected static UI2DSprite AccessoryLevel_Xuan {
		get { 
			if (null == accessoryLevel_Xuan) {
				// Loaded once by the AccessoryLevel initializer, for index 2.
				accessoryLevel_Xuan = (GameRunningData.Instance.Load (ResourceType.Textures + "/$Accessory/Icon_TextX") as GameObject).GetComponent<UI2DSprite>();
			}
			return accessoryLevel_Xuan;
		}
	}
	protected static UI2DSprite AccessoryLevel_Huang {
		get { 
			if (null == accessoryLevel_Huang) {
				// Read twice by the AccessoryLevel initializer, loading only on the first read.
				accessoryLevel_Huang = (GameRunningData.Instance.Load (ResourceType.Textures + "/$Accessory/Icon_TextH") as GameObject).GetComponent<UI2DSprite>();
			}
			return accessoryLevel_Huang;
		}
	}
	
	
	/**********************************************神兵转盘************************************/
	public WeaponLotteryPanel WeaponLotteryPrefab {
		get {
			if (null == weaponLotteryPanel) {
				// Whole lottery panels are cached here the same way as list items. The returned
				// component belongs to the loaded asset, so every caller shares the same object.
				weaponLotteryPanel = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudNewLottery/WeaponLotteryPanel") as GameObject).GetComponent<WeaponLotteryPanel>();
			}
			return weaponLotteryPanel;
		}
	}
	
	
	/**********************************************招募武将转盘************************************/
	public HeroLotteryPanel HeroLotteryPrefab {
		get {
			if (null == heroLotteryPanel) {
				// Shares the $HudNewLottery folder with the weapon lottery panel.
				heroLotteryPanel = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudNewLottery/HeroLotteryPanel") as GameObject).GetComponent<HeroLotteryPanel>();
			}
			return heroLotteryPanel;
		}
	}
	
	/*******************************************聊天************************************************/
	public HeadItem HeadItem {
		get {
			if (null == _headItem) {
				// The chat and friend prefabs from here to the end of the class all load from
				// $HudFriend.
				_headItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/HeadItem") as GameObject).GetComponent<HeadItem>();
			}
			return _headItem;
		}
	}
	
	public MyFriendItem MyFriendItem {
		get {
			if (null == _MyFriendItem) {
				_MyFriendItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/MyFriendItem") as GameObject).GetComponent<MyFriendItem>();
			}
			return _MyFriendItem;
		}
	}
	
	public FriendInfoItem FriendInfoItem {
		get {
			if (null == _FriendInfoItem) {
				// Same pattern; the field keeps the underscore-prefixed naming used by this group.
				_FriendInfoItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/FriendInfoItem") as GameObject).GetComponent<FriendInfoItem>();
			}
			return _FriendInfoItem;
		}
	}
		
	public FriendChatItem FriendChatItem {
		get {
			if (null == _FriendChatItem) {
				// A failed load leaves _FriendChatItem null, so each later read retries the load.
				_FriendChatItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/FriendChatItem") as GameObject).GetComponent<FriendChatItem>();
			}
			return _FriendChatItem;
		}
	}
	
	public MyChatItem MyChatItem {
		get {
			if (null == _MyChatItem) {
				// Kept apart from FriendChatItem by its own cache field and asset.
				_MyChatItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/MyChatItem") as GameObject).GetComponent<MyChatItem>();
			}
			return _MyChatItem;
		}
	}
	
	public SystemGongGaoItem SystemGongGaoItem {
		get {
			if (null == _SystemGongGaoItem) {
				// Loads the SystemGongGaoItem asset from $HudFriend.
				_SystemGongGaoItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/SystemGongGaoItem") as GameObject).GetComponent<SystemGongGaoItem>();
			}
			return _SystemGongGaoItem;
		}
	}
	
	public ChatPanel ChatPanel {
		get {
			if (null == _ChatPanel) {
				// A panel-level prefab kept in the same cache pattern as the chat list items.
				_ChatPanel = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/ChatPanel") as GameObject).GetComponent<ChatPanel>();
			}
			return _ChatPanel;
		}
	}
	public HeadSelectItem HeadSelectItem {
		get {
			if (null == _HeadSelectItem) {
				// Head and head-frame selection items are cached separately, each with its own
				// asset.
				_HeadSelectItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/HeadSelectItem") as GameObject).GetComponent<HeadSelectItem>();
			}
			return _HeadSelectItem;
		}
	}
	public HeadFrameSelectItem HeadFrameSelectItem {
		get {
			if (null == _HeadFrameSelectItem) {
				_HeadFrameSelectItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/HeadFrameSelectItem") as GameObject).GetComponent<HeadFrameSelectItem>();
			}
			return _HeadFrameSelectItem;
		}
	}
	public FriendLikeItem FriendLikeItem {
		get {
			if (null == _FriendLikeItem) {
				// Last of the $HudFriend prefabs, loaded and cached like the rest.
				_FriendLikeItem = (GameRunningData.Instance.Load(ResourceType.Hud + "/$HudFriend/FriendLikeItem") as GameObject).GetComponent<FriendLikeItem>();
			}
			return _FriendLikeItem;
		}
	}
}
