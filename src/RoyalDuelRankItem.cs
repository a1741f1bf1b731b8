/*
 * Fills one leaderboard row from a RoyalDuelRankInfo. Ranks up to 3 use a dedicated sprite and
 * background picked by rank, while other ranks show the number over a shared background, and the
 * name, streak and wave texts get a different color tag in each case. The row then rebuilds its
 * card grid from the team list unless IsHideXiake is set. Invoke_FriendInfo opens the friend info
 * screen for the row's uid.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoyalDuelRankItem : MonoBehaviour {

	public UIGrid Grid;
	public UI2DSprite[] RankSprites;
	public UI2DSprite[] RankBg;
	public UI2DSprite RankNormalBg;
	public UILabel RankLabel;
	public UILabel UserName;
	public UILabel LastDays;
	public UILabel DefendWaves;
	public UILabel GetStars;
	public UILabel DefanseDesc;
	public bool IsHideXiake = false;

	RoyalDuelRankInfo _rankInfo;

	List<Card> ShowCards = new List<Card>();

	public void Init(RoyalDuelRankInfo info)
	{
		_rankInfo = info;
		
		// A null info logs an error and leaves the row unchanged; UpdateUI itself assumes
		// _rankInfo is not null.
		if (_rankInfo == null)
		{
			Debug.LogError("没获取到当前段位信息！");
			return;
		}

		UpdateUI();
	}

	public void UpdateUI()
	{
		if (_rankInfo.Rank <= 3)
		{
			RankLabel.gameObject.SetActive(false);
			for (int i = 0; i < RankSprites.Length; ++i)
			{
				// Rank 2 turns on RankSprites[1] and RankBg[1] and hides the rest. RankBg must be
				// at least as long as RankSprites, because the same loop indexes both.
				if (i == _rankInfo.Rank - 1)
				{
					RankSprites[i].gameObject.SetActive(true);
					RankBg[i].gameObject.SetActive(true);
				}
				else
				{
					RankSprites[i].gameObject.SetActive(false);
					RankBg[i].gameObject.SetActive(false);					
				}			
				RankNormalBg.gameObject.SetActive(false);
			}

			UserName.text = string.Format("[57230c]{0}", _rankInfo.Name);

			// A streak of zero days hides the streak label entirely.
			if (_rankInfo.continueday == 0)
			{
				LastDays.gameObject.SetActive(false);
			}
			else
			{						
				LastDays.gameObject.SetActive(true);
				LastDays.text = string.Format("[57230c]连续进榜{0}天", _rankInfo.continueday);
			}
			DefanseDesc.text = string.Format("[57230c]守卫波数：");
		}
		else
		{
			RankLabel.gameObject.SetActive(true);
			RankLabel.text = _rankInfo.Rank.ToString();
			for (int i = 0; i < RankSprites.Length; ++i)
			{
				RankSprites[i].gameObject.SetActive(false);
				RankBg[i].gameObject.SetActive(false);
				RankNormalBg.gameObject.SetActive(true);
				RankNormalBg.type = UIBasicSprite.Type.Advanced;
				RankNormalBg.border = new Vector4(20.5f, 48.75f, 7.98f, 15.34f);

			}

			UserName.text = string.Format("[174544]{0}", _rankInfo.Name);

			if (_rankInfo.continueday == 0)
			{
				LastDays.gameObject.SetActive(false);
			}
			else
			{
				LastDays.gameObject.SetActive(true);
				LastDays.text = string.Format("[174544]连续进榜{0}天", _rankInfo.continueday);
			}
			DefanseDesc.text = string.Format("[174544]守卫波数：");

		}
		DefendWaves.text = _rankInfo.levelcount.ToString();
		GetStars.text = _rankInfo.starnum.ToString();

		// Old cards are destroyed and the list is emptied before rebuilding, so repeated calls
		// don't accumulate cards.
		ShowCards.Clear();
		Grid.transform.DestroyAllChild();
		if (!IsHideXiake)
		{
			for (int i = 0; i < _rankInfo.TeamLst.Count; ++i)
			{
				var _card = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud +
				"/$Items/Card", CacheResType.None) as GameObject)).GetComponent<Card>();
				_card.transform.parent = Grid.transform;
				_card.transform.localPosition = Vector3.zero;
				_card.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				ShowCards.Add(_card);
			}
		}

		// Looping over ShowCards rather than TeamLst means no card is initialised when IsHideXiake
		// skipped creating them. Each card's character is found through its skin's CharacterId.
		for (int i = 0; i < ShowCards.Count; ++i)
		{
			var charData = Ex.GetObject(DataManager.CharacterData,
						   DataManager.SkinData.GetObject(_rankInfo.TeamLst[i].SkinID, true).CharacterId);

			ShowCards[i].Init(charData, _rankInfo.TeamLst[i].StarLevel,0, _rankInfo.TeamLst[i].SkinID,0);
		}

		// Asks the grid to lay out the newly added cards.
		Grid.repositionNow = true;

	}
	public void Invoke_FriendInfo()
	{	
		HudFriendInfo info = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
		info.SetData(_rankInfo.uid);
	}
}
