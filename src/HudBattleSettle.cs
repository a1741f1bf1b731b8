/*
 * Shows the KOF match settlement and then returns to the level scene. BattleSettleKofItem is one
 * row of name, max combo, damage and score. HudBattleSettle fills one row for the local player and
 * one for the other player. Init schedules GameOver four seconds later. GameOver disconnects,
 * loads the level and bumps the daily and weekly PvP counters kept in player prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PG;

public class BattleSettleKofItem : MonoBehaviour
{
	public UILabel UserName;
	public UILabel MaxLianJi;
	public UILabel AttackValue;
	public UILabel GetScore;
	public bool Self;

	public void UpdateUI(string userName, int maxLianJi, int attackValue, int getScore)
	{
		//角色的姓名及段位
		UserName.text = userName;
		//当前角色的最高连击
		MaxLianJi.text = maxLianJi.ToString();
		//当前角色的总伤害
		AttackValue.text = attackValue.ToString();
		//当前角色的当局比赛的积分
		GetScore.text = getScore.ToString();
	}

	public void Init(HudBattleSettle manager)
	{

	}
}

public class HudBattleSettle : HudBase
{
	public BattleSettleKofItem SelfItem;
	public BattleSettleKofItem OtherItem;
	public GameObject ResultIconRoot;

	public override void Init ()
	{
		base.Init ();
		
		CancelInvoke ("GameOver");
		// Cancel then invoke so only one GameOver is pending, four seconds after the latest Init.
		Invoke ("GameOver", 4);

		SelfItem.Init (this);
		OtherItem.Init (this);
	}

	public override void AddListener ()
	{
		base.AddListener ();
	}

	public override void ReleaseListener ()
	{
		base.ReleaseListener ();
	}

	public void GameOver()
	{
		PGDebug.Log ("GameOver");

		GameRunningData.Instance.DisConnect();

		HudLoading.Instance.ApplicationLoadLevel (SceneName.Level);

		// Counters default to 0, so the first finished match stores 1.
		int pvpdayNumm = PlayerPrefsUtil.GetInt (PlayerPrefsEnum.PvpdayNum.ToString(),0);
		int pvpweekNumm = PlayerPrefsUtil.GetInt (PlayerPrefsEnum.PvpweekNum.ToString(),0);
		pvpdayNumm += 1;
		pvpweekNumm += 1;
		PlayerPrefsUtil.SetInt (PlayerPrefsEnum.PvpdayNum.ToString(), pvpdayNumm);
		PlayerPrefsUtil.SetInt (PlayerPrefsEnum.PvpweekNum.ToString(), pvpweekNumm);
	}

	public void UpdateUI(int winUserId, int loseUserId, int winAddScore, int loseAddScore)
	{
		// Parallel lists: index 0 holds the winner's id and score, index 1 the loser's, matched by
		// position in the loop below.
		List<int> userIdsList = new List<int>();
		userIdsList.Add(winUserId);
		userIdsList.Add(loseUserId);

		List<int> addScoreList = new List<int>();
		addScoreList.Add(winAddScore);
		addScoreList.Add(loseAddScore);

		// Precondition: the current mode must be FightModeKOF; otherwise mode is null and the next
		// line throws.
		FightModeKOF mode = FightManager.Instance.CurFightMode as FightModeKOF;
		// Child 0 needs the local user to be the winner with no entry in DieCharacters. A winner
		// with dead characters, or any non-loser, gets child 1.
		if(ProxyUser.Instance.UserId == winUserId && !mode.DieCharacters.ContainsKey(ProxyUser.Instance.UserId)){
			AudioManager.PlaySound (AudioManager.VictoryPath, 0.1f, 1);
			ResultIconRoot.transform.SetChildActive(0);
		}else if(ProxyUser.Instance.UserId != loseUserId){
			AudioManager.PlaySound (AudioManager.VictoryPath, 0.1f, 1);
			ResultIconRoot.transform.SetChildActive(1);
		}else{
			AudioManager.PlaySound (AudioManager.DefeatedPath, 0.1f, 1);
			ResultIconRoot.transform.SetChildActive(2);
		}

		for (int i=0; i<userIdsList.Count; ++i) {
			int totalHurt = 0;
			// Sums every character's total damage for the user at index i; users missing from
			// CharacterPool get 0.
			foreach (KeyValuePair<int,Dictionary<int,CharacterBase>> kv in mode.CharacterPool) {
				if (kv.Key == userIdsList [i]) {
					foreach (KeyValuePair<int ,CharacterBase> cKv in kv.Value) {
						totalHurt += cKv.Value.StatisticsCtrl.GetAllDamage ();
					}
				}
			}
			if (userIdsList [i] == ProxyUser.Instance.UserId) {
				// A row is only written when the user's name is known, otherwise it keeps its
				// earlier text.
				if (FightManager.Instance.CurFightMode.UserNames.ContainsKey (userIdsList [i])) {
                    // The max-combo column is always given 100 here.
                    SelfItem.UpdateUI(Common.GetShowNickName(FightManager.Instance.CurFightMode.UserNames [userIdsList [i]]), 100, totalHurt, addScoreList [i]);
				}
			} else {
				if (FightManager.Instance.CurFightMode.UserNames.ContainsKey (userIdsList [i])) {
                    OtherItem.UpdateUI(Common.GetShowNickName(FightManager.Instance.CurFightMode.UserNames[userIdsList[i]]), 100, totalHurt, addScoreList[i]);
				}
			}
		}
	}
}
