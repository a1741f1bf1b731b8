/*
 * Shows the 3v3 match result panel and then sends the player back to the level scene. Init
 * schedules GameOver four seconds later, and GameOver disconnects and loads the level. UpdateUI
 * picks one of three result icons, fills the score and coin labels, and plays the victory or
 * defeat sound. It then calls UpdateXunZhangDisplay for the medal row and rebuilds
 * GameRunningData.Instance.FightRewards from the static reward values.
 */
using UnityEngine;
using DG.Tweening;
using PG;
using System.Collections.Generic;
public class Hud3vs3BattleSettle : HudBase
{
	public UILabel JiFenNum;
	public UILabel CoinNum;
	public UILabel JiFenXunZhangNum;
	public GameObject JiFenXunZhangRoot;
	public GameObject ResultIconRoot;

    public GameObject InfoRoot;

	public override void Init ()
	{
		base.Init ();
		
		// Cancelling first means a repeated Init leaves only one GameOver pending, four seconds
		// after the latest call.
		CancelInvoke ("GameOver");
		Invoke ("GameOver", 4.0f);
	}

	public override void AddListener ()
	{
		base.AddListener ();
	}

	public override void ReleaseListener ()
	{
		base.ReleaseListener ();
	}

	/// <summary>
	/// 游戏结束，返回大厅
	/// </summary>
	public void GameOver()
	{
		PGDebug.Log ("GameOver");

		// The connection is dropped before the scene load starts.
		GameRunningData.Instance.DisConnect();

		HudLoading.Instance.ApplicationLoadLevel (SceneName.Level);
	}

	public void UpdateUI(int winUserId, int loseUserId, int winAddScore, int loseAddScore)
	{
		// Precondition: the current fight mode must be a FightMode3vs3, otherwise the as-cast
		// yields null and the loop below throws.
		FightMode3vs3 mode = FightManager.Instance.CurFightMode as FightMode3vs3;
		int dyingCount = 0;
		// Counts the winning side's characters that are in the Dying state; only a count of zero
		// allows the first result icon.
		foreach (KeyValuePair<int, CharacterBase> item in mode.CharacterPool[winUserId]) {
			if (item.Value.OneCharacterData.CharacterState == CharacterState.Dying) {
				dyingCount += 1;
			}
		}

		// Child 0 is shown only when the local user won with no dying character. Child 1 is shown
		// for any other user who is not the loser, including a winner with a dying character. The
		// loser gets child 2.
		if(ProxyUser.Instance.UserId == winUserId && dyingCount == 0){
			ResultIconRoot.transform.SetChildActive(0);
			JiFenNum.text = "[3bdb27]+" + winAddScore.ToString() + "[-]";
			// The coin amount is the static silver reward times the player's level, so a reward of
			// 50 at level 10 shows "+500".
			CoinNum.text = "+" + (Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
			AudioManager.PlaySound (AudioManager.VictoryPath, 0.1f, 1);
		}
		else if(ProxyUser.Instance.UserId != loseUserId) 
		{
			ResultIconRoot.transform.SetChildActive(1);
			JiFenNum.text = "[3bdb27]+" + winAddScore.ToString() + "[-]";
			CoinNum.text = "+" + (Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
			AudioManager.PlaySound (AudioManager.VictoryPath, 0.1f, 1);
		}
		else
		{
			ResultIconRoot.transform.SetChildActive(2);
			// No "+" is prepended here, so the label shows loseAddScore with whatever sign it
			// carries.
			JiFenNum.text = "[A12828]" + loseAddScore.ToString() + "[-]";
			CoinNum.text = "+" + (Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
			AudioManager.PlaySound (AudioManager.DefeatedPath, 0.1f, 1);
		}
        UpdateXunZhangDisplay (winUserId, loseUserId, winAddScore, loseAddScore);

		// 战斗奖励
		GameRunningData.Instance.FightRewards = new List<NewItemStruct>();
		// 胜负玩家积分战勋
		if (ProxyUser.Instance.UserId == winUserId) {
			NewItemStruct xunzhuang = new NewItemStruct(3, (int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_REWARD_METAL)));
			GameRunningData.Instance.FightRewards.Add(xunzhuang);
			// The product is cast to int, which drops any fraction of the float.
			NewItemStruct jinbi = new NewItemStruct(2, (int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
			GameRunningData.Instance.FightRewards.Add(jinbi);
		}else{
			NewItemStruct xunzhuang = new NewItemStruct(3, (int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_REWARD_METAL)));
			GameRunningData.Instance.FightRewards.Add(xunzhuang);
			NewItemStruct jinbi = new NewItemStruct(2, (int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
			GameRunningData.Instance.FightRewards.Add(jinbi);
		}
	}

	/// <summary>
	/// Sets the medal label from the win or lose metal reward and shifts InfoRoot 50 units left for
	/// the winner. The row is hidden when the amount is zero.
	/// </summary>
	private void UpdateXunZhangDisplay(int winUserId, int loseUserId, int winAddScore, int loseAddScore){
		float xunzhang = 0;
		if (ProxyUser.Instance.UserId == winUserId) {
			// Mathf.Abs means a negative configured value is still shown with a plus, so -5
			// becomes "+5".
			xunzhang = Mathf.Abs (Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_REWARD_METAL));
			InfoRoot.transform.localPosition = new Vector3 (-50f, 0f, 0f);
		} else {
			xunzhang = Mathf.Abs (Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_REWARD_METAL));
			InfoRoot.transform.localPosition = new Vector3 (0f, 0f, 0f);
		}
		if (xunzhang > 0) {
			JiFenXunZhangNum.text = "+" + xunzhang.ToString ();
			JiFenXunZhangRoot.SetActive (true);
		} else {
			JiFenXunZhangRoot.SetActive (false);
		}
	}
}
