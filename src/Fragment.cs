/*
 * Holds fragment counts for one hero, mech or weapon base id; FragmentUtils creates and stores
 * these records. Hero and mech fragments are summed counts, while weapon fragments are four slots
 * set to 1 once a piece is obtained. Each Add method accepts only its own Type, and only fragments
 * whose id divided by 100 equals BaseID; anything else is logged and ignored.
 */
using UnityEngine;

[System.Serializable]
public class Fragment {
	//碎片类型
	public Fragment_Type Type;

	//基础id
	public int BaseID;

	//英雄武器碎片返回数量
	public int HeroFragmentNum;

	//机甲碎片数量
	public int MechFragmentNum;

	//武器碎片数量,定长4
	public int[] WeaponFragmentNum;

	public Fragment(Fragment_Type type,int baseID)
	{
		Type = type;
		BaseID = baseID;
		HeroFragmentNum = 0;
		MechFragmentNum = 0;
		// Four weapon slots; a piece's slot is its fragment id mod 100, minus 1.
		WeaponFragmentNum = new int[4];
		for(int i = 0 ; i < WeaponFragmentNum.Length; i++)
		{
			WeaponFragmentNum[i] = 0;
		}
	}

	public void AddWeaponFragment(int fragmentID)
	{
		if(Type.Equals(Fragment_Type.Weapon))
		{
			// Id 1203 maps to slot 2, the third piece; ids ending in 00, or in 05 to 99, fall
			// outside 0 to 3 and are rejected.
			int which_Fragment = FragmentUtils.GetWhichFragment(fragmentID) - 1;
			if(which_Fragment > 3 || which_Fragment < 0)
			{
				PG.PGDebug.LogError("This is Error Weapon Fragment" + fragmentID);
				return;
			}
			int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
			if(baseID != BaseID)
			{
				PG.PGDebug.LogError("This is not this Weapon's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
				return ;
			}
			// Storing 1 instead of adding makes a repeated piece change nothing.
			WeaponFragmentNum[which_Fragment] = 1;
		}
		else
		{ 
			PG.PGDebug.LogError("This is not Weapon Fragment");
		}
	}

	public void AddHeroFragment(int fragmentID,int Amount)
	{
		if(Type.Equals(Fragment_Type.Hero))
		{
			int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
			if(baseID != BaseID)
			{
				PG.PGDebug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
				return ;
			}
			HeroFragmentNum += Amount;
		}
		else
		{ 
			PG.PGDebug.LogError("This is not Hero Fragment");
		}
	}

	public void AddMechFragment(int fragmentID,int Amount)
	{
		if(Type.Equals(Fragment_Type.Mech))
		{
			int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
			if(baseID != BaseID)
			{
				PG.PGDebug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
				return ;
			}
			MechFragmentNum += Amount;
		}
		else
		{ 
			PG.PGDebug.LogError("This is not Hero Fragment");
		}
	}
}
