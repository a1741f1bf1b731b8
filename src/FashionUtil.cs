/*
 * Answers questions about owned weapons and skins for the fashion screens: which ids the user owns
 * or has equipped, a character's default id, whether an item is owned, its equip state, and how to
 * label where it comes from. Ownership comes from the login user info on ProxyUser and defaults
 * from DataManager.CharacterData. A character's default id counts as owned even when it is not in
 * the owned list. SetXianShiHuoDongOpen fills the two static event caches that XianShiHuoDongOpen
 * and XianShiHuoDongTime expose, so it must run before they are read, including through
 * GetGetFashionPathType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FashionUtil : MonoBehaviour {

	static bool _xianShiHuoDongOpen = false;
	static int _xianShiHuoDongTime = 0;
	
	/// <summary>
	/// Only Weapon and Skin have equip tables; any other type gives null.
	/// </summary>
	public static Dictionary<int,EncryptInt> GetEquipFashions(ItemType itemType)
	{
        if (itemType == ItemType.Weapon)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.EquipWeapons;
        }
        if (itemType == ItemType.Skin)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.EquipSkins;
        }
		return null;
	}

    public static List<int> GetFashions(ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            // Weapon ownership is the key set of WeaponsDic, while skin ownership is the Skins
            // list.
            return KGFUtility.ToDynList<int>(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.Keys);
        }
        if (itemType == ItemType.Skin)
        {
            return ProxyUser.Instance.RecLogin.UserInfo.Skins;
        }
        return null;
    }

	public static int GetDefaultFashionId(int characterId,ItemType itemType)
	{
        if (itemType == ItemType.Weapon)
        {
            return DataManager.CharacterData.GetObject(characterId).DefaultWeapon;
        }
        if (itemType == ItemType.Skin)
        {
            return DataManager.CharacterData.GetObject(characterId).DefaultSkin;
        }
		// Types other than Weapon and Skin give 0, so no default matches them.
		return 0;
	}

	public static bool HasThisFashion(FashionData fashionData, ItemType itemType)
	{
		// A null fashion counts as owned.
		if(fashionData == null){
			return true;
		}
		
		var fashions = FashionUtil.GetFashions(itemType);
		
		if(fashions.Contains(fashionData.Id))
		{
			return true;
		}
		else
		{
			// An id missing from the owned list still counts as owned when it is the character's
			// default.
			if(FashionUtil.GetDefaultFashionId(fashionData.CharacterId,itemType) == fashionData.Id)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

    //判断是否为专属武器
    public static bool IsWeaponZhuanShu(int _fashionId)
    {
        // Scans every WeaponSoul entry and returns true at the first one that names this id as its
        // exclusive weapon.
        for (int i = 0, iMax = DataManager.WeaponSoul.Count; i < iMax; i++)
        {
            if (DataManager.WeaponSoul[i].ExclusiveWeaponId == _fashionId)
            {
                return true;
            }
        }
        return false;
    }
    
    public static FashionEquipType GetFashionEquipType(FashionData fashionData,ItemType itemtype)
	{
		FashionEquipType fashionEquipType = FashionEquipType.CanGet;

   
		// An owned id is HasEquip when worn and CanEquip otherwise. A default id that is not owned
		// is also HasEquip when the current id is 0, since nothing else is worn. Anything else is
		// CanGet.
		if(GetFashions(itemtype).Contains(fashionData.Id))
		{
			if(ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId,itemtype) == fashionData.Id)
			{
				fashionEquipType = FashionEquipType.HasEquip;
			}
			else
			{
				fashionEquipType = FashionEquipType.CanEquip;
			}
		}
		else
		{
			if(GetDefaultFashionId(fashionData.CharacterId,itemtype) == fashionData.Id)
			{
				if(ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId,itemtype) == fashionData.Id)
				{
					fashionEquipType = FashionEquipType.HasEquip;
				}
				else if(ProxyUser.Instance.GetCurrectFashionId(fashionData.CharacterId,itemtype) == 0)
				{
					fashionEquipType = FashionEquipType.HasEquip;
				}
				else
				{
					fashionEquipType = FashionEquipType.CanEquip;
				}
			}
			else
			{
				fashionEquipType = FashionEquipType.CanGet;
			}
		}
		return fashionEquipType;
	}

	/// <summary>
	/// 限时活动当前是否开启
	/// </summary>
	/// <value><c>true</c> if xian shi huo dong open; otherwise, <c>false</c>.</value>
	public static bool XianShiHuoDongOpen
	{
		get
		{
			return _xianShiHuoDongOpen;
		}
    }
           
	/// <summary>
	/// 移除了不到一天的设置为1
	/// </summary>
	/// <value>The xian shi huo dong time.</value>
	public static int XianShiHuoDongTime
	{
		get
		{
			return _xianShiHuoDongTime;
		} 
	}
	
	public static void SetXianShiHuoDongOpen() 
	{
		_xianShiHuoDongOpen = false;
		
		if(ProxyUser.Instance.RecServerControl == null){
			_xianShiHuoDongOpen = false;
			return;
		}
			
		
		if(ProxyUser.Instance.RecServerControl.HuoDong == null || ProxyUser.Instance.RecServerControl.HuoDong.Count == 0){
			_xianShiHuoDongOpen = false;
		}
		else
		{
			HuoDong huodong = null;
			for(int i = 0; i < ProxyUser.Instance.RecServerControl.HuoDong.Count; i++){
				// Every entry is scanned; if several have this type, the last one supplies the end
				// time.
				if(ProxyUser.Instance.RecServerControl.HuoDong[i].ActivityType == "weaponskin"){
					_xianShiHuoDongOpen = true;
					huodong = ProxyUser.Instance.RecServerControl.HuoDong[i];
				}
			}
			
			_xianShiHuoDongTime = 0;
			
			if(huodong != null){
				string endtime = huodong.EndTime;
				DateTime curtime = ServerTime.Instance.GetTime(true);
				// Convert.ToDateTime parses with the current culture and throws FormatException on
				// text it cannot read.
				DateTime temptime = Convert.ToDateTime(endtime);
				
				TimeSpan curTimeSpan = new TimeSpan(curtime.Ticks);
				TimeSpan tmpTimeSpan = new TimeSpan(temptime.Ticks);
				
				// Duration makes the gap positive whether the end time is past or future, and +1
				// counts a part day as a whole one: 2 days 5 hours apart gives 3.
				TimeSpan span = curTimeSpan.Subtract(tmpTimeSpan).Duration();
				
				 _xianShiHuoDongTime = span.Days + 1;
				if( _xianShiHuoDongTime < 0)
				{
					_xianShiHuoDongTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Display text for each acquisition path, wrapped in a hex color tag closed by [-]; the
	/// BySpecialTip entry holds a {0} slot for string.Format.
	/// </summary>
	public static Dictionary<GetFashionPathType,string> GetFashionPathTypeStr = new Dictionary<GetFashionPathType, string>{
		{GetFashionPathType.ByHuoDong_NoOpen,"[ffef82]限时活动未开启[-]"},//限时活动
		{GetFashionPathType.ByHuoDong_Open,"[ffef82]限时活动已开启[-]"},//限时活动
		{GetFashionPathType.ByTaoZhuang,"[ffef82]购买时装获得[-]"},
		{GetFashionPathType.HasGet,"[ffef82]已拥有[-]"},//已拥有
		{GetFashionPathType.HasEquip,"[43B055]已装备[-]"},//已装备
		{GetFashionPathType.NoGet,"[ffef82]未拥有[-]"},//没有
		{GetFashionPathType.ByHuoDong,"[ffef82]通过活动获得[-]"},//活动
		{GetFashionPathType.BySpecialTip,"[ffef82]{0}[-]"},
		{GetFashionPathType.ByZhuJian,"[ffef82]通过铸剑获得[-]"},//铸剑
	};
	
	public static GetFashionPathType GetGetFashionPathType(FashionData data,ItemType itemType,bool onlyShowHasGet = false)
	{
		GetFashionPathType retType = GetFashionPathType.ByHuoDong_NoOpen;
		
		FashionEquipType fashionEquipType = GetFashionEquipType(data,itemType);
		// For an unowned item the hint is chosen in this order: VIP first, then the timed-event
		// flag (open or closed per the cached state), then LV, Activityl and ZhuJian, and NoGet
		// otherwise.
		if(fashionEquipType == FashionEquipType.CanGet)
		{
			if(data.GetBySpecialPath == WeaponGetType.VIP)
			{
				retType = GetFashionPathType.BySpecialTip;
				return retType;
			}
			else
			{
 
				if(data.FixedTimeGet == 1)
				{
					if(XianShiHuoDongOpen)
					{
						retType = GetFashionPathType.ByHuoDong_Open;
					}
					else
					{
						retType = GetFashionPathType.ByHuoDong_NoOpen;
					}
				}
				else if(data.GetBySpecialPath == WeaponGetType.LV)
				{
					retType = GetFashionPathType.ByTaoZhuang;
				}
				else if(data.GetBySpecialPath == WeaponGetType.Activityl)
				{
					retType = GetFashionPathType.ByHuoDong;
				}
				else if(data.GetBySpecialPath == WeaponGetType.ZhuJian)
				{
					retType = GetFashionPathType.ByZhuJian;
				}
				else
				{
					retType = GetFashionPathType.NoGet;
				}
			}
		}
		else if(fashionEquipType == FashionEquipType.CanEquip)
		{
			retType = GetFashionPathType.HasGet;
		}
		else
		{
			retType = GetFashionPathType.HasEquip;
		}
		
		// onlyShowHasGet turns HasEquip into HasGet so callers can show ownership without the
		// equipped label.
		if(onlyShowHasGet)
		{
			if(retType == GetFashionPathType.HasEquip)
			{
				retType = GetFashionPathType.HasGet;
			}
		}
		
		return retType;
	}

	public static string GetFashionName(ItemType itemType)
	{
		if(itemType == ItemType.Skin)
		{
			return "时装";
		}
		
		if(itemType == ItemType.Weapon){
			return "神兵";
		}
		if(itemType == ItemType.SkinCoin)
		{
			return "时装币";
		}
		if(itemType == ItemType.WeaponCoin)
		{
			return "神兵币";
		}
		
		// Other types give an empty name.
		return string.Empty;
	}

	//获得这个职业下的所有时装，按顺序排好
	public static List<int> GetThisCardFashions(int characterId, ItemType itemType)
	{
		var list = new List<int>();
		
		var cardData = DataManager.CharacterData.GetObject(characterId);
		if(cardData == null){
			return list;
		}

		if(itemType == ItemType.Weapon)
		{
			
			// The default id leads the list. Owned ids for this character follow in data-table
			// order, and the Contains check keeps the default from appearing twice.
			list.Add(cardData.DefaultWeapon);

			foreach(var data in DataManager.WeaponData.Objects){
				if(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(data.Id) && data.CharacterId == characterId && !list.Contains(data.Id))
				{
					list.Add(data.Id);
				}
			}
			return list;
		}
		if(itemType == ItemType.Skin)
		{
			list.Add(cardData.DefaultSkin);

			foreach(var data in DataManager.SkinData.Objects){
				if(ProxyUser.Instance.RecLogin.UserInfo.Skins.Contains(data.Id) && data.CharacterId == characterId && !list.Contains(data.Id))
				{
					list.Add(data.Id);
				}
			}
			return list;
		}
		
		// A missing character gives an empty list, but any type other than Weapon or Skin gives
		// null.
		return null;
	}
}
