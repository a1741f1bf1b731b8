/*
 * Save state for the royal duel mode: layers, the BattleXiake and CanUseXiake lists, star and
 * battle counts, SaoDang and buff data, pending popups, layer and group setup, shop data and timed
 * events. The constructor creates every list and dictionary empty. After deserialization, a hook
 * reloads the rank reply from a Base64 JSON string in PlayerPrefs. ToString builds a readable
 * summary. RoyalDuelGroupInfo turns a stored group into level data through ProxyRoyalDuel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;

public class RoyalDuelSaveInfo
{
	public bool IsFirstJoin;
	public bool IsFirstOpen;
	public bool IsFirstOpenHud;
	public int CurrentLayer;
	/// <summary>
	/// PassedLayer, LeftBattleCount and CanUseStarNums use EncryptInt, while the counters next to
	/// them are plain ints.
	/// </summary>
	public EncryptInt PassedLayer;
	public bool IsFirstBattle;
	public List<int> BattleXiake;
	public List<int> CanUseXiake;
	public int MaxLayerToday;
	public int MaxLayerAllTime;
	public Dictionary<int, int> HistoryInfo;
	public string LastJoinTime;
	public bool HasGetYesterDayReward;
	public bool HasJoinBattleHud;
	public int LastDayStarsNum;
	public EncryptInt LeftBattleCount;
	public int FiveStartNums;
	public EncryptInt CanUseStarNums;
	public int TotalStarNums;
	public int SaoDangRemainPopCount;
	public int SaoDangRemainStarCount;
	public int SaoDangIndex;
	public bool IsAutoSelect;
	public bool IsSaoDangFlag;
	public Dictionary<int, float> SaoDangBuffDatas;
	public int WuXueCanUseCount;
	public List<int> WuXueList;
	public bool NeedPopEventUI;
	public bool NeedPopFirstPassUI;
	public bool NeedPopRankUI;
	public bool NeedPopBuffUI;
	public bool NeedPopSaoDangBuffUI;
	public bool NeedPopRewardUI;
	public bool NeedPopSaoDangRewardUI;
	public bool NeedPopExtraReawrdUI;
	public bool NeedPopAcheieTips;
	public Dictionary<int, float> CurBuffDatas;
	public int EventSeed;
	public RoyalDuelLayerInfo CurLayerInfo;
	public RoyalDuelLayerInfo NextLayerInfo;
	public RoyalDuelShopSaveInfo ShopSaveInfo;
	[NonSerialized]
	public RecRoyalDuelRank RoyalDuelRank;
	public Dictionary<int, RoyalDuelEventInfo> RoyalDuelEventSaveDic;
	[NonSerialized]
	public Dictionary<int, RoyalDuelEventInfo> RoyalDuelEventPreDic;

	public RoyalDuelSaveInfo()
	{
		BattleXiake = new List<int>();
		CanUseXiake = new List<int>();
		HistoryInfo = new Dictionary<int, int>();
		CurBuffDatas = new Dictionary<int, float>();
		SaoDangBuffDatas = new Dictionary<int, float>();
		ShopSaveInfo = new RoyalDuelShopSaveInfo();
		RoyalDuelEventSaveDic = new Dictionary<int, RoyalDuelEventInfo>();
		// This dictionary is marked [NonSerialized], so the constructor is what gives it a value.
		RoyalDuelEventPreDic = new Dictionary<int, RoyalDuelEventInfo>();
		WuXueList = new List<int>();
	}

	/// <summary>
	/// Runs after deserialization. If decoding the stored text throws, the rank is reset to a new
	/// empty RecRoyalDuelRank. If decoding yields non-empty text, that text is parsed as JSON into
	/// RoyalDuelRank. Otherwise the field keeps whatever it held.
	/// </summary>
	[OnDeserialized]
	private void OnDeserialized(StreamingContext context)
	{
		string encoded = PlayerPrefs.GetString("RoyalDuelRankKey", string.Empty);
		string decoded = string.Empty;
		try
		{
			decoded = StringExtension.Base64Decode(encoded);
		}
		catch (Exception)
		{
			decoded = string.Empty;
			RoyalDuelRank = new RecRoyalDuelRank();
		}
		if (!string.IsNullOrEmpty(decoded))
		{
			RoyalDuelRank = JsonConvert.DeserializeObject<RecRoyalDuelRank>(decoded);
		}
	}

	public override string ToString()
	{
		// Builds the summary by concatenation in this order: current layer; each BattleXiake and
		// CanUseXiake entry, numbered from 1; daily and all-time max layer; last join time; reward
		// and star counts; then each CurBuffDatas pair as key + value.
		string text = string.Empty;
		text = text + "当前层：" + CurrentLayer.ToString() + "   ";
		for (int i = 0; i < BattleXiake.Count; i++)
		{
			text = text + (i + 1).ToString() + "号出站侠客" + BattleXiake[i].ToString() + "   ";
		}
		for (int j = 0; j < CanUseXiake.Count; j++)
		{
			text = text + (j + 1).ToString() + "号可用侠客" + CanUseXiake[j].ToString() + "   ";
		}
		text = text + "当日最高到达层数: " + MaxLayerToday.ToString() + "   ";
		text = text + "历史最高到达层数: " + MaxLayerAllTime.ToString() + "   ";
		text = text + "上次战斗具体时间: " + LastJoinTime + "   ";
		text = text + "是否领取昨日奖励: " + HasGetYesterDayReward.ToString() + "   ";
		text = text + "昨天获得的星星数: " + LastDayStarsNum.ToString() + "   ";
		text = text + "当前剩余可战斗次数: " + LeftBattleCount.ToString() + "   ";
		text = text + "可使用星星数: " + CanUseStarNums.ToString() + "   ";
		text = text + "单次获得的星星总数: " + TotalStarNums.ToString() + "   ";
		text += "当前Buff信息: ";
		foreach (KeyValuePair<int, float> pair in CurBuffDatas)
		{
			text = text + pair.Key.ToString() + "+ " + pair.Value.ToString() + "   ";
		}
		return text;
	}
}

public class RoyalDuelLayerInfo
{
	public int Layer;
	public RoyalDuelGroupInfo EasyGroupInfo;
	public RoyalDuelGroupInfo NormalGroupInfo;
	public RoyalDuelGroupInfo DifficultGroupInfo;
	public Vector3 BuffData;

	public override string ToString()
	{
		return "当前层：" + Layer.ToString();
	}
}

public class RoyalDuelGroupInfo
{
	public int GoBattleCardNum;
	public RoyalDuelStageDiffculty Diffcilty;
	public List<RoyalDuelEnemyInfo> EnemysInfo;
	public int RecommendZDL;
	public int BattlePalaceLevel;

	public NewLevelData LevelData()
	{
		// Delegates to the ProxyRoyalDuel singleton, passing this group's difficulty, enemy list
		// and RecommendZDL.
		return Singleton<ProxyRoyalDuel>.Instance.FakeNewLevelData(Diffcilty, EnemysInfo, RecommendZDL);
	}
}

public class RoyalDuelEnemySaveInfo
{
	public List<RoyalDuelEnemyInfo> EnemyInfos;
}

public class RoyalDuelEventInfo
{
	public string Time;
	/// <summary>
	/// Only Time, ChooseID, IsFinished and IsTimeOut lack [NonSerialized]. Serializers that honour
	/// the attribute skip EventId, the two choice ids and DisCount.
	/// </summary>
	[NonSerialized]
	public int EventId;
	[NonSerialized]
	public int ChooseID1;
	[NonSerialized]
	public int ChooseID2;
	public int ChooseID;
	[NonSerialized]
	public float DisCount;
	public bool IsFinished;
	public bool IsTimeOut;

	public RoyalDuelEventInfo(DateTime _time, int _eventId, int chooseID1, int chooseID2, float discount)
	{
		// The time is stored as DateTime.ToString text, whose format follows the current culture.
		Time = _time.ToString();
		EventId = _eventId;
		ChooseID1 = chooseID1;
		ChooseID2 = chooseID2;
		DisCount = discount;
	}
}
