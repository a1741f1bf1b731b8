/// <summary>
/// Packs fragment ids as base id × 100 plus a piece number, so 1203 is piece 3 of base 12, and
/// GetFragmentIDByHeroMechID builds piece 1 from Util.GetOriginalID of a hero or mech id.
/// AddFragment splits the id and fetches the Fragment stored under the base id in GameStaticData,
/// creating one if absent. It then applies the change through the matching Add method and removes
/// and re-adds the entry, which stores a newly created Fragment. The getters look up by
/// Util.GetOriginalID rather than by dividing. On a miss they return the values of a fresh empty
/// Fragment, 0 or four zero slots, without storing it. GetWeaponFragment returns the stored array
/// itself, so writing to it changes the stored record.
/// </summary>
public class FragmentUtils
{
	//通过英雄或机甲ID得到基础碎片ID
	public static int GetFragmentIDByHeroMechID(int heroID)
	{
		return Util.GetOriginalID(heroID) * 100 + 1;
	}

	//通过碎片ID得到基础碎片ID
	public static int GetFragmentBaseID(int FragmentID)
	{
		return FragmentID / 100;
	}

	//通过碎片ID得到该碎片为第几个碎片
  	public static int GetWhichFragment(int FragmentID)
	{
		return FragmentID % 100;
	}
	//增加碎片
	public static void AddFragment(Fragment_Type type,int FragmentID,int Amount)
	{
		int baseID = GetFragmentBaseID(FragmentID);
		switch(type)
		{
		case Fragment_Type.Hero:
				Fragment hero_fragment;
			if(!GameStaticData.Instance.HeroFragments.TryGetValue(baseID,out hero_fragment))
			{
					hero_fragment = new Fragment(Fragment_Type.Hero,baseID);
			}
				hero_fragment.AddHeroFragment(FragmentID,Amount);
				GameStaticData.Instance.HeroFragments.Remove(baseID) ;
				GameStaticData.Instance.HeroFragments.Add(baseID,hero_fragment);
			break;
		case Fragment_Type.Weapon:
				Fragment weapon_fragment;
				if(!GameStaticData.Instance.WeaponFragments.TryGetValue(baseID,out weapon_fragment))
				{
					weapon_fragment = new Fragment(Fragment_Type.Weapon,baseID);
				}
				weapon_fragment.AddWeaponFragment(FragmentID);
				GameStaticData.Instance.WeaponFragments.Remove(baseID) ;
				GameStaticData.Instance.WeaponFragments.Add(baseID,weapon_fragment);
			break;
		case Fragment_Type.Mech:
				Fragment mech_fragment;
				if(!GameStaticData.Instance.HeroFragments.TryGetValue(baseID,out mech_fragment))
				{
					mech_fragment = new Fragment(Fragment_Type.Mech,baseID);
				}
				mech_fragment.AddMechFragment(FragmentID,Amount);
				GameStaticData.Instance.HeroFragments.Remove(baseID );
				GameStaticData.Instance.HeroFragments.Add(baseID,mech_fragment);
			break;
		}
	}

	public static int[] GetWeaponFragment(int id)
	{
		int baseID = Util.GetOriginalID(id);
		Fragment weapon_fragment;
		if(!GameStaticData.Instance.WeaponFragments.TryGetValue(baseID,out weapon_fragment))
		{
			weapon_fragment = new Fragment(Fragment_Type.Weapon,baseID);
		}

		return weapon_fragment.WeaponFragmentNum;
	}

	public static int GetHeroFragment(int id)
	{
		int baseID = Util.GetOriginalID(id);
		Fragment hero_fragment;
		if(!GameStaticData.Instance.HeroFragments.TryGetValue(baseID,out hero_fragment))
		{
			hero_fragment = new Fragment(Fragment_Type.Hero,baseID);
		}

		return hero_fragment.HeroFragmentNum;
	}

	public static int GetMechFragment(int id)
	{
		int baseID = Util.GetOriginalID(id);
		Fragment mech_fragment;
		if(!GameStaticData.Instance.HeroFragments.TryGetValue(baseID,out mech_fragment))
		{
			mech_fragment = new Fragment(Fragment_Type.Mech,baseID);
		}
		return mech_fragment.MechFragmentNum;
	}
}
