/*
 * Shows the KOF round-winner panel and then either starts the next round or ends the match. Init
 * closes the match-info HUD, caches the fight mode in _fightKof and calls UpdateUI with the round
 * winner. UpdateUI fills the head, frame and names, shows the panel and schedules ReadyNext 3.5
 * seconds later. ReadyNext checks ProxyRoom.Instance.GameOver. On a final round it may first open
 * the BaoYi HUD, which gets ReallyGameOver as its callback, before opening the settle HUD.
 * Otherwise ReadyNextRount closes this HUD and requests readiness.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PG;
using DG.Tweening;
public class HudBattleResult : HudBase {
	public GameObject WinPanelRoot;
	public UI2DSprite WinHeadSprite;
    public UI2DSprite HeadKuang;
	public UILabel WinNickName;
	public UILabel WinCharName;
	/// <summary>
	/// Set in Init and read by UpdateUI and ReadyNext, so Init must run first.
	/// </summary>
	FightModeKOF _fightKof;

	public override void Init ()
	{
		base.Init ();
		
		HudManager.Instance.CloseHud(HudType.HudMatchInfo, true, null, false);
		// Clears a ReadyNext still pending from an earlier showing so the round does not advance
		// twice.
		CancelInvoke("ReadyNext");

		_fightKof = FightManager.Instance.CurFightMode as FightModeKOF;

		WinPanelRoot.gameObject.SetActive(false);

		UpdateUI (_fightKof.ThisRoundWinUserId);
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
	/// These keep their last values, so if no winner character is found the panel shows the
	/// previous or empty strings.
	/// </summary>
	string _winHeadPath = string.Empty;
	string _winNickName = string.Empty;
	string _winCharName = string.Empty;

	private void UpdateUI(int winUserId){
		// Returns null when the winner has no current character; the block is then skipped and the
		// label fields stay as they were.
		CharacterBase winCharacter = _fightKof.GetCurFightCharacter (winUserId);
		if (winCharacter != null)
		{
			_winHeadPath = ResourceType.Textures + "/$Head/" + winCharacter.SkinData.IconName;
            int characterId = winCharacter.CharacterData.Id;
            // The frame sprite is chosen from the item quality stored under the character's id.
            HeadKuang.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)DataManager.NewItemData.GetObject(characterId).ItemQuality);
            _winNickName = Common.GetShowNickName( winCharacter.OneCharacterData.NickName );
            _winCharName = Common.GetNameByIp(winCharacter.OneCharacterData.SceneCharacterData.Name);
		}

		WinHeadSprite.sprite2D = Common.GetSpriteFromResources (_winHeadPath);
		
		WinNickName.text = _winNickName;
		WinCharName.text = _winCharName;

		WinPanelRoot.gameObject.SetActive(true);

		AudioManager.PlaySound (AudioManager.PvpRoundOverPath, 0.1f, 1);
		
		// The panel stays up for 3.5 seconds before the next step.
		Invoke ("ReadyNext", 3.5f);
	}

	void ReadyNext(){
		if(ProxyRoom.Instance.GameOver){
            HudManager.Instance.CloseHud(HudType.HudKofTimeOut, false, null, false);
            // SystemAllOpen alone is enough. Otherwise every one of these must hold: server
            // control data exists, its BaoYi switch is above zero, the local user is the match
            // winner, and the local user has no entry in DieCharacters.
            if (ConfigManager.Instance.SystemAllOpen || (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.BaoYi > 0 &&
                ProxyUser.Instance.UserId == ProxyRoom.Instance.RecGameOver.WinUserId &&
                !_fightKof.DieCharacters.ContainsKey(ProxyUser.Instance.UserId)))//满足触发爆衣的条件
            {
                
                //本来满足条件的角色ID列表
                List<int> backupRoles = new List<int>();
                // Only the loser's list of killed character ids is scanned.
                foreach (KeyValuePair<int, List<int>> kv in _fightKof.DieCharacters)
                {
                    if (kv.Key == ProxyRoom.Instance.RecGameOver.LoseUserId)
                    {
                        //遍历被击杀的所有角色
                        for (int i = 0; i < kv.Value.Count; i++)
                        {
                            //遍历含有爆衣特性的角色列表
                            for (int j = 0; j < DataManager.SceneCharacterData.Count; j++)
                            {
                                // An id is kept when some scene character data entry has that
                                // CharacterId with TriggerBaoYi set, it is not yet in the list,
                                // and it is not zero. For example, killed ids [5, 5, 0] with 5
                                // flagged give [5].
                                if (DataManager.SceneCharacterData[j].CharacterId == kv.Value[i] &&
                                    DataManager.SceneCharacterData[j].TriggerBaoYi &&
                                    !backupRoles.Contains(kv.Value[i]) &&//被击杀的角色ID数据源中含有爆衣特性
                                    kv.Value[i] != 0)////防止被击杀的角色ID产生重复
                                {
                                    //将满足条件的角色ID加入列表
                                    backupRoles.Add(kv.Value[i]);
                                }
                            }
                        }
                    }
                }

                if (backupRoles.Count > 0)
                {
                    HudBattleBaoYi hudBattleBaoYi = HudManager.Instance.OpenHud(HudType.HudBattleBaoYi) as HudBattleBaoYi;
                    // ReallyGameOver is passed as a callback so the settle screen comes after the
                    // BaoYi HUD rather than at the same time.
                    hudBattleBaoYi.SetData(backupRoles, ReallyGameOver);
                }
                else
                {
                    ReallyGameOver();
                }
            }
            else
            {
                ReallyGameOver();
            }
		}else{
			ReadyNextRount();
		}
	}

	private void ReallyGameOver()
	{
        HudBattleSettle hudBattleSettle = HudManager.Instance.OpenHud(HudType.HudBattleSettle) as HudBattleSettle;
        // The settle screen is filled from the server's game-over record, then the fight mode is
        // told the match ended.
        hudBattleSettle.UpdateUI(ProxyRoom.Instance.RecGameOver.WinUserId, ProxyRoom.Instance.RecGameOver.LoseUserId, ProxyRoom.Instance.RecGameOver.WinAddScore, ProxyRoom.Instance.RecGameOver.LoseAddScore);

        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.GameOver();
        }
    }

	private void ReadyNextRount(){
		// Closes this HUD by its own HudType before the next round.
		HudManager.Instance.CloseHud (HudType, false, null, false);
		WinPanelRoot.gameObject.SetActive (false);

		HudBattleTest hbt = HudManager.Instance.GetHud (HudType.HudBattleTest) as HudBattleTest;
		if (hbt != null) {
			// Restores the battle panel's alpha for play.
			hbt.SetPanelAlpha (1f, 1f, 0f);
		}
		// Tells the room this client is ready for the next round.
		ProxyRoom.Instance.ReqReady ();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public override void Invoke_Close ()
	{
		base.Invoke_Close ();
	}
}
