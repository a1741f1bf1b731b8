/*
 * Drives the battle HUD for a fight. Each frame it reads the virtual joystick (or the keyboard
 * axes) and turns it into facing and movement for the bound character. Depending on the configured
 * sync type, it either moves the character locally or sends clamped target positions to the server
 * at intervals, waiting for each reply before sending again. It also fills the skill buttons from
 * the character's skill data and steps one button through the equipped WuGong list. Broadcast
 * handlers rebind the character, reset the sync state, or refresh buttons. Init1 must run first,
 * because it activates RootOffset, and most methods do nothing while RootOffset is inactive.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;

public class HudBattleTest : HudBase
{
	//---[ Properties ]-------------------
	public CharacterBase Character
	{
		get { return _character; }
	}
	
	public bool SkillFlipped
	{
		get { return _skillFlipped; }
	}
	
	public bool IsControlMoveDir
	{
		get { return _isControlMoveDir; }
	}
		
	//---[ Public Variables ]-------------------
	public VirtualJoystick VirtualJoystick;
	public UIPanel VirtualJoystickPanel;
	public Transform JoystickFollow;
		
	public BattleSkillBtn WuGongSkillBtn;
	public BattleSkillBtn BattleNormalSkill;
	public List<BattleSkillBtn> BattleSkillBtns;
	public List<BattleSkillBtn> FixedSkillBtns;
	
	public GameObject WuGongSkillBtnRoot;
	public GameObject PauseButtonRoot;
	public GameObject PauseButton;	//每次进入战斗根据有没有打开暂停功能用来显示或隐藏
	public GameObject RightTopPanelRoot;
	public GameObject RightBottomPanelRoot;
	public FlashRedPanel FlashRedPanel;
	public GameObject RootOffset;							//控制这个界面的位置的隐藏或显示
	
	public GameObject EF_LastHit;
	
	//---[ Private Variables ]-------------------
	public static Vector3 LastDir;
	
	/// <summary>
	/// Static handle to the live HUD; it is set in Init1 and cleared in End.
	/// </summary>
	public static HudBattleTest Instance;
	
	/// <summary>
	/// This frame's movement direction: the joystick direction, or the Horizontal/Vertical axes
	/// when the joystick is at zero and a character is bound.
	/// </summary>
	public Vector3 Dir = Vector3.zero;
	/// <summary>
	/// True when the last non-zero horizontal input pointed left; a zero x leaves it unchanged.
	/// </summary>
	private bool _skillFlipped = false;
	/// <summary>
	/// True only on frames where the joystick's x is non-zero.
	/// </summary>
	private bool _isControlMoveDir = false;
	
	/// <summary>
	/// Reset in Init1 so that the next Init runs InitWuGongBtn once.
	/// </summary>
	private bool _initOnce = false;
	
	private CharacterBase _character;
	
	/// <summary>
	/// Minimum number of seconds of accumulated input before another target position is sent to the
	/// server.
	/// </summary>
	private float _syncMoveInterval = 0.05f;
	/// <summary>
	/// True while input is moving the character; when it goes from true to false in Update, one
	/// EndMove is sent.
	/// </summary>
	private bool _syncMoving = false;
	private float _syncMoveTiming = 0;
	/// <summary>
	/// Target position accumulated step by step for server sync; it is reset to the character's
	/// real position on ADD_ROLE_CHARACTER and STOP_CHANGE_SYNC_MOVE_POS.
	/// </summary>
	private Vector3 _nextPos;
	
	/// <summary>
	/// Cleared after each FixedMoving and set again by ROLE_REC_CHAR_MOVE_MSG, so at most one
	/// networked move message is outstanding at a time.
	/// </summary>
	private bool _hasRecCharMove = true;		//完成了上次移动消息的接收
	private float _deltaTime;
	
	/// <summary>
	/// Distances along each axis for one server sync step, computed in ServerSyncMoving.
	/// </summary>
	private float flagX;
	private float flagY;
	
	/// <summary>
	/// Index into equipedWuGong of the entry shown on the WuGong button; -1 means no entry yet, and
	/// ChangeNextWuGong increments it before use.
	/// </summary>
	public int CurWuGongFlag = -1;
	/// <summary>
	/// WuGong IDs filled by EquipWuGong; it may be the list object held by the login data or the
	/// config rather than a separate list.
	/// </summary>
	private List<int> equipedWuGong = new List<int>();
	private WuGongSkillBtn _wuGongSkillBtnEff;
	
	private AnimationClip _ultralSkillClip;
	public Transform UltralSkillUIRoot;
	public Animation UlTralSkillUIAnim;
	private UltralSkillUI _ulTralSkillUI;
	/// <summary>
	/// Handle of the pending end-callback timer; 0 means none has been scheduled.
	/// </summary>
	private int _ultralSkillUICallbackIndex = 0;
	/// <summary>
	/// Delay before the end callback fires; it stays 1 unless InitUltralSkillUI finds the clip.
	/// </summary>
	private float _ultralSkillLength = 1;
	#region HudBase Method
	
	/// <summary>
	/// Clears the static Instance so that no stale HUD stays reachable after the battle ends.
	/// </summary>
	public override void End()
	{
		base.End();
		Instance = null;
	}
	
	/// <summary>
	/// Activates RootOffset, which every gated method checks, and rearms the one-time WuGong setup
	/// for the following Init.
	/// </summary>
	public override void Init1()
	{
		base.Init1();
		_initOnce = false;
		RootOffset.SetActive(true);
		Instance = this;
	}
	
	/// <summary>
	/// Order matters: EquipWuGong fills equipedWuGong and OnAddRoleCharacter binds _character, and
	/// InitWuGongBtn later needs both.
	/// </summary>
	public override void Init()
	{
		base.Init();
		FlashRedPanel.Init();
		UltralSkillUIRoot.gameObject.SetActive(false);
		InitUltralSkillUI();
		_isControlMoveDir = false;
		_hasRecCharMove = true;
		
		EF_LastHit.SetActive(false);
		
		EquipWuGong();
		
		OnAddRoleCharacter(ProxyUser.Instance.UserId, FightManager.Instance.CurFightMode.CurRoleCharacterId);
		
		if (
			FightManager.Instance != null
			&& FightManager.Instance.CurFightMode != null
			&& FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF)
		{
			// Outside KOF, the first fixed skill button is hidden.
			FixedSkillBtns[0].gameObject.SetActive(false);
		}
		
		SetEnableWithoutMove(true);			//测试关不影响右上角的按钮
		
		if (PauseButtonRoot != null)
		{
			PauseButtonRoot.SetActive(true);
		}
		// The pause button is shown only in SingleTest mode.
		PauseButton.SetActive(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest);
		
		if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
		{
			WuGongSkillBtnRoot.SetActive(true);
			FightModeSingleTest fightModeSinleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            // The WuGong button stays hidden on the foreword level even in SingleTest.
            if (ConfigManager.Instance.TestLevel == FightGuide.FOREWORD_LEVEL_INDEX)
            {
                WuGongSkillBtnRoot.SetActive(false);
            }
		}
		else
		{
			WuGongSkillBtnRoot.SetActive(false);
		}
		
		// Runs InitWuGongBtn only on the first Init after Init1.
		if (!_initOnce)
		{
			InitWuGongBtn();			//最开始初始化的时候必须在这里，否则会出现没有调用的问题
			_initOnce = true;
		}
	}
	
	
	/// <summary>
	/// The _addListener flag from the base class stops double registration; the skill buttons are
	/// hidden before subscribing so that the start-of-battle normal attack cannot show them.
	/// </summary>
	public override void AddListener()
	{
		if (_addListener)
		{
			return;
		}
		// 战斗开始的时候普通攻击会刷新状态，让UI显示，现在强制隐藏
		for (int i = 0; i < BattleSkillBtns.Count; i++)
		{
			BattleSkillBtns[i].gameObject.SetActive(false);
		}
		
		base.AddListener();
		
		BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), OnRoleNormalSkillEnd);
		BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), OnRoleNormalSkillEndLink);
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), OnRoleNormalSkillMove);
		
		BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), OnChangeSyncMovePos);
		
		BroadcastMsg.Instance.AddListener(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString(), OnRoleRecCharMoveMsg);
		
		BroadcastMsg.Instance.AddListener(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString(), OnTriggerGuide);
		BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString(), OnChangeControlMemberSuccess);
		BroadcastMsg.Instance.AddListener(MSG_HUD.LAST_HIT_SUCCESS.ToString(), OnLastHitSuccess);
		BroadcastMsg.Instance.AddListener(MSG_FIGHT.REALIVE_SUCCESS.ToString(), OnRealiveSuccess);
		
		BroadcastMsg.Instance.AddListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
		BroadcastMsg.Instance.AddListener(MSG_FIGHT.CHANGE_WPON_STATE_SUCCESS.ToString(), OnChangeWponStateSuccess);
		FlashRedPanel.AddListener();
	}

	/// <summary>
	/// Releases the same set of subscriptions that AddListener made, but only if they were added.
	/// </summary>
	public override void ReleaseListener()
	{
		if (!_addListener)
		{
			return;
		}
		
		base.ReleaseListener();
		BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), OnRoleNormalSkillEnd);
		BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), OnRoleNormalSkillEndLink);
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), OnRoleNormalSkillMove);
		
		BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), OnChangeSyncMovePos);
		
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString(), OnRoleRecCharMoveMsg);
		
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString(), OnTriggerGuide);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString(), OnChangeControlMemberSuccess);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LAST_HIT_SUCCESS.ToString(), OnLastHitSuccess);
		BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.REALIVE_SUCCESS.ToString(), OnRealiveSuccess);
		
		BroadcastMsg.Instance.ReleaseListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);		
		BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.CHANGE_WPON_STATE_SUCCESS.ToString(), OnChangeWponStateSuccess);		
		FlashRedPanel.ReleaseListener();
	}
	
	/// <summary>
	/// Per-frame input. The flow is: gate checks, read the direction and facing, apply movement
	/// blockers, then start or stop sync and step it.
	/// </summary>
	public override void Update ()
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		//由于有个暂停按钮，所以暂停的时候不会再让他移动，用以解决暂停设为TimeScale为零时导致的摇杆残留问题
		//不过想做到暂停时可以移动的话，去每个疯狂移动的子弹加个无视TimeScale的字段就可以了
		if(FightManager.Instance.CurFightMode != null)
		{
			// While a SingleTest fight is paused from the button, input is ignored, so the
			// joystick cannot keep pushing the character at TimeScale zero.
			if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest
				&& (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.FightMode.FightRunningType == FightRunningType.FightBtnPause)
			{
				return ;
			}
		}
		// Dir still holds last frame's value here, so LastDir captures the final direction on the
		// frame the joystick returns to zero.
		if(Dir.x != 0 || Dir.y != 0)
		{
			if(this.VirtualJoystick.Dir.x == 0  && this.VirtualJoystick.Dir.y == 0)
			{
				LastDir = Dir;
			}
		}
		Dir = this.VirtualJoystick.Dir;
		if (Dir.x > 0)
		{
			_skillFlipped = false;
			_isControlMoveDir = true;
		}
		else if (Dir.x < 0)
		{
			_skillFlipped = true;
			_isControlMoveDir = true;
		}
		else
		{
			_isControlMoveDir = false;
		}
		
		if (_character == null)
		{
			return;
		}
		
		if (Dir.x == 0 && Dir.y == 0)
		{
			// The keyboard fallback runs only after the joystick-based facing above, so keyboard
			// input does not set _isControlMoveDir.
			Dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"), 0);
		}
		
		// While a skill forbids free movement or a hit reaction is active, sync is dropped without
		// an EndMove and the frame ends before the joystick-follow update.
		if ((_character.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill) || _character.CurHitBehavior != null)
		{
			_syncMoving = false;
			return;
		}
		else
		{
			if (Dir.x > 0)
			{
				_skillFlipped = false;
			}
			else if (Dir.x < 0)
			{
				_skillFlipped = true;
			}
		}
		
		// A normal attack that forbids movement ends the frame but leaves _syncMoving as it was,
		// so sync resumes afterwards.
		if(_character.SkillCtrl.NormalCanNotMove)
		{
			return;
		}
		
		if (Dir.x != 0 || Dir.y != 0)
		{
			_syncMoving = true;
		}
		else
		{
			// Input released: the timer restarts, and if the character was moving, exactly one
			// EndMove is sent. In client sync this is the current plane position; otherwise it is
			// the last target sent to the server.
			_syncMoveTiming = 0;
			if(_syncMoving)
			{
				if (ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
				{
					_character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
					_character.NetWorkCtrl.EndMove(new Vector3(_character.GetPlanePosition2D().x, 
					                                           _character.GetPlanePosition2D().y, _character.transform.position.z));
				}
				else
				{
					_character.NetWorkCtrl.EndMove(_nextPos);
				}
			}
			_syncMoving = false;
		}
		
		SyncMoving();		
		JoystickFollow.transform.position = VirtualJoystick.transform.position;
	}
	#endregion
	#region Sync Moving
	
	/// <summary>
	/// Accumulates elapsed time while moving. Client sync moves the character locally every frame.
	/// Server sync sends a step once 0.05 s has built up and the last move was acknowledged, or
	/// every frame when the fight is not networked. At a 0.0167 s frame time, three frames reach
	/// 0.05.
	/// </summary>
	private void SyncMoving()
	{
		if (_syncMoving)
		{
			_deltaTime = Time.deltaTime;
			_syncMoveTiming += _deltaTime;
			if (ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
			{
				_character.MoveCtrl.TriggerMoving(Dir);
			}
			else if((_syncMoveTiming >= _syncMoveInterval && _hasRecCharMove) || !FightManager.Instance.CurFightMode.ConnectNetwork) // 有可能自动移动不去通知服务器
			{
				ServerSyncMoving();
			}
		}
	}
	
	/// <summary>
	/// Advances _nextPos by speed × elapsed time along the normalized Dir, with Y scaled by
	/// MoveFactorY. Example: MoveToVelocityAddition 1, MoveSpeed 4, timing 0.05 gives flagX 0.2;
	/// Dir (1,1) normalizes to about (0.707,0.707), so x grows by about 0.141.
	/// </summary>
	private void ServerSyncMoving()
	{			
		flagX = _character.MoveCtrl.MoveToVelocityAddition * _character.MoveCtrl.MoveSpeed * 1 * _syncMoveTiming;
		flagY = _character.MoveCtrl.MoveToVelocityAddition * _character.MoveCtrl.MoveSpeed * ConfigManager.Instance.MoveFactorY * _syncMoveTiming;
		_nextPos = new Vector3(_nextPos.x + Vector3.Normalize(Dir).x * flagX,
		                       _nextPos.y + Vector3.Normalize(Dir).y * flagY,
		                       _character.transform.position.z);
		
		// The timer is zeroed before sending, so the next step measures only the time after this
		// one.
		_syncMoveTiming = 0;
		// Clamps the target into MoveRange on both axes, so the server never receives a position
		// outside the allowed rectangle.
		if (_nextPos.x < _character.MoveCtrl.MoveRange.xMin)
		{
			_nextPos.x = _character.MoveCtrl.MoveRange.xMin;
		}
		else if (_nextPos.x > _character.MoveCtrl.MoveRange.xMax)
		{
			_nextPos.x = _character.MoveCtrl.MoveRange.xMax;
		}
		if (_nextPos.y <= _character.MoveCtrl.MoveRange.yMin)
		{
			_nextPos.y = _character.MoveCtrl.MoveRange.yMin;
		}
		else if (_nextPos.y > _character.MoveCtrl.MoveRange.yMax)
		{
			_nextPos.y = _character.MoveCtrl.MoveRange.yMax;
		}
		
		_character.NetWorkCtrl.FixedMoving(_nextPos);
		// Blocks further steps until ROLE_REC_CHAR_MOVE_MSG arrives, unless the fight is not
		// networked.
		_hasRecCharMove = false;
	}
	#endregion
	#region MSG Response
	/// <summary>
	/// Binds the HUD to the character for this user and character ID. It starts _nextPos from the
	/// character's real position and rebuilds the skill buttons for it.
	/// </summary>
	private void OnAddRoleCharacter(int userId, int characterId)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		_character = CharacterManager.Instance.GetCharacter(userId, characterId);
		if (_character == null)
		{
			Debug.LogError("_character == null");
			return;
		}
		_nextPos = _character.transform.position;
		
		InitSkillBtn();
		this.FlashRedPanel.AddRoleCharacter(_character);
	}
	
	/// <summary>
	/// Hides all big-skill buttons, then fills them in order from BigSkillDatas. Data beyond the
	/// button count is skipped: with 3 skills and 2 buttons, the third gets no button. forceUnlock
	/// applies only to big skills; fixed and normal skills always pass true.
	/// </summary>
	private void InitSkillBtn(bool forceUnlock = true)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		foreach(BattleSkillBtn b in BattleSkillBtns)
		{
			b.gameObject.SetActive(false);
		}
		int i = 0;		// 单技能，存在被动技能 BattleSkillBtns 列表添加判断
		List<SkillData> skillDatas = _character.SkillCtrl.BigSkillDatas();
		for(int ii = 0; ii < skillDatas.Count; ii ++)
		{
			if (BattleSkillBtns.Count - 1 >= i)
			{
				BattleSkillBtns[i].Init(this, _character, false, skillDatas[ii], forceUnlock);
				i++;
			}
		}
		
		// Fixed skill buttons are used only in KOF; every other mode hides them all.
		if (
			FightManager.Instance != null
			&& FightManager.Instance.CurFightMode != null
			&& FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF)
		{
			for(int ii = 0; ii < FixedSkillBtns.Count; ii ++)
			{
				FixedSkillBtns[ii].gameObject.SetActive(false);
			}
		}
		else
		{
			List<SkillData> fixedSkillDatas = _character.SkillCtrl.SkillDatas[SkillDataType.FixedSkill];
			i = 0;		// 防护技能
			if (fixedSkillDatas != null)
			{
				foreach(SkillData skillData in fixedSkillDatas)
				{
					if (FixedSkillBtns != null && FixedSkillBtns.Count - 1 >= i)
					{
						FixedSkillBtns[i].Init(this, _character, false, skillData, true);
						i++;
					}
				}
			}
			else
			{
				for(int ii = 0; ii < FixedSkillBtns.Count; ii ++)
				{
					FixedSkillBtns[ii].gameObject.SetActive(false);
				}
			}
		}
		
		// Only the first normal skill is bound to the normal attack button.
		List<SkillData> normalSkillDatas = _character.SkillCtrl.NormalSkillDatas();		// 普通攻击
		if (normalSkillDatas.Count > 0)
		{
			BattleNormalSkill.Init(this, _character, true, normalSkillDatas[0], true);
		}
	}
	
	private void OnRoleNormalSkillEnd(int characterId)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		// The message's ID is compared with the bound character's UserId; events for anyone else
		// are ignored.
		if (characterId != _character.OneCharacterData.UserId)
		{
			return;
		}
		BattleNormalSkill.OnRoleNormalSkillEnd();
	}
	
	private void OnRoleNormalSkillMove(int characterId)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		if (characterId != _character.OneCharacterData.UserId)
		{
			return;
		}
		BattleNormalSkill.OnRoleNormalSkillMove();
	}
	
	private void OnRoleNormalSkillEndLink(int characterId, int skillId)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		if (characterId != _character.OneCharacterData.UserId)
		{
			return;
		}
		BattleNormalSkill.OnRoleNormalSkillEndLink(skillId);
	}
	
	/// <summary>
	/// Re-bases server sync on the character's actual position and stops sync, so later steps do
	/// not accumulate from a stale target.
	/// </summary>
	private void OnChangeSyncMovePos(CharacterBase character)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		if (_character == character)
		{
			_nextPos = character.transform.position;
			_syncMoving = false;
		}
	}
	
	/// <summary>
	/// Acknowledges the last networked move, allowing ServerSyncMoving to send again.
	/// </summary>
	private void OnRoleRecCharMoveMsg()
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		_hasRecCharMove = true;
	}
	
	private void OnTriggerGuide()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		// Releases the joystick when a guide step starts.
		VirtualJoystick.Release();
	}
	
	private void OnLastHitSuccess()
	{
		// Unlike the other handlers, this one has no RootOffset check.
		EF_LastHit.SetActive(true);
	}
	
	/// <summary>
	/// After the controlled member changes, the WuGong button is given the matching behavior from
	/// the bound character's skill controller. Its CurValue is carried over from the old behavior
	/// before the swap.
	/// </summary>
	private void OnChangeControlMemberSuccess()
	{
		
		if (!RootOffset.activeSelf)
		{
			return;
		}
		
		if (WuGongSkillBtn == null)
		{
			return;
		}
		
		if (WuGongSkillBtn.SkillBtnBehavior == null)
		{
			return;
		}
		
		if (WuGongSkillBtn.SkillBtnBehavior.SkillData == null)
		{
			return;
		}
		
		SkillBtnBehaviorBase newSkillBtnBehavior = _character.SkillCtrl.GetSkillBtnBehavior(WuGongSkillBtn.SkillBtnBehavior.SkillData.Id);
		newSkillBtnBehavior.ChangeCurValue(WuGongSkillBtn.SkillBtnBehavior.CurValue);
		newSkillBtnBehavior.UpdateDisplay();
		newSkillBtnBehavior.SetManagerUI(WuGongSkillBtn);
		
		WuGongSkillBtn.SkillBtnBehavior = newSkillBtnBehavior;
		WuGongSkillBtn.SkillBtnBehavior.UpdateUI();
		
		WuGongSkillBtn.Character = _character;
	}

	private void OnRealiveSuccess()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		// After revival, the WuGong rotation restarts from the first entry.
		InitWuGongBtn();
	}
		
	public void PauseGame()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		// The ad call runs only when the server's switch value is non-zero.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.ADOpen != 0)
		{
			CallJavaManager.Instance.onPauseShowAD();
		}
		
		HudPause hudPause = HudManager.Instance.OpenHud(HudType.HudPause) as HudPause;
		// The pause HUD gets false on a RoyalDuel level and true otherwise.
		hudPause.SetData(!IsRoyalDuelGuanKa());
	}
	
	private bool IsRoyalDuelGuanKa()
	{
		return DataManager.NewLevelData.GetObject(ConfigManager.Instance.TestLevel).LevelSystemType == LevelSystemType.RoyalDuel;
	}
	#endregion	
	#region WuGong
	/// <summary>
	/// Caches the WuGong component and hides the button when there is neither login data nor a
	/// config test list. Otherwise it sets the index to -1 and advances, so the button shows entry
	/// 0 with no cooldown.
	/// </summary>
	public void InitWuGongBtn()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		if (_wuGongSkillBtnEff == null)
		{
			_wuGongSkillBtnEff = WuGongSkillBtn.GetComponent<WuGongSkillBtn>();
		}
		if (_wuGongSkillBtnEff == null)
		{
			return;
		}
		if (ProxyUser.Instance.RecLogin == null && ConfigManager.Instance.TestEquipWuGong.Count == 0)
		{
			if (_wuGongSkillBtnEff != null)
			{
				_wuGongSkillBtnEff.gameObject.SetActive(false);
			}
			return;
		}
		CurWuGongFlag = -1;
		ChangeNextWuGong(false);
	}
	
	public void UpdateWuGongBtnDisplay()
	{
		if (_character == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Picks the equipped IDs in priority order: the RoyalDuel save list (copied element by
	/// element), then the login user's list, then the config test list. A CharacterTestLevel then
	/// overrides that choice.
	/// </summary>
	private void EquipWuGong()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		FightModeSingleTest fightModeSinleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
		//从session里读
		equipedWuGong = new List<int>();
		if (ProxyUser.Instance.RecLogin != null)
		{
			//如果是皇家决斗，更新data的时候要使用皇家决斗的数据
			if (fightModeSinleTest != null && fightModeSinleTest.LevelManager != null && fightModeSinleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.RoyalDuel)
			{
				for (int i = 0, count = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.WuXueList.Count; i < count; i++)
				{
					equipedWuGong.Add(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.WuXueList[i]);
				}
			}
			else
			{
				equipedWuGong = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong;
			}
		}
		else if (ConfigManager.Instance.TestEquipWuGong.Count != 0)
		{
			equipedWuGong = ConfigManager.Instance.TestEquipWuGong;
		}
		
		// 对于角色试玩，2个武功都视为玩家没有的武学
		// 检测通过 ConfigManager.TestGiftBagWuGongId 是否 != 0 来判断当前是否是激战对方勇士总动员关卡，是的话就初始化装备一个武学
		if (fightModeSinleTest != null && fightModeSinleTest.LevelManager != null && fightModeSinleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
		{
			if (ConfigManager.Instance.TestGiftBagWuGongId != 0)
			{
				// A non-zero gift-bag ID replaces the whole list with that single ID.
				equipedWuGong = new List<int>();
				equipedWuGong.Add(ConfigManager.Instance.TestGiftBagWuGongId);
			}
			else
			{
				List<int> playerExistWuXueTypeIds = new List<int>(); // 玩家现有的全部武学类型
				foreach (KeyValuePair<int, EncryptInt> kp in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
				{
					// Integer division groups IDs by hundreds; for example, 10403 becomes 10400.
					if (playerExistWuXueTypeIds.Contains((kp.Key / 100) * 100))
					{
						continue;	
					}
					playerExistWuXueTypeIds.Add((kp.Key / 100) * 100);
				}
				
				List<int> notExistWuXueIds = new List<int>(); // 测试用的试玩角色没有的武学类型
				Dictionary<int, List<WuGongData>> dict = DataManager.WuGongDataDict;
				foreach (KeyValuePair<int, List<WuGongData>> kp in dict)
				{
					// Takes every WuGongDataDict key the player has no entry of and stores key +
					// 3; for example, 10400 gives 10403.
					if (playerExistWuXueTypeIds.Contains(kp.Key)
						|| notExistWuXueIds.Contains(kp.Key + 3))
					{
						continue;
					}
					notExistWuXueIds.Add(kp.Key + 3); // 每种武学类型 +3 读取武学表对应的3级武学 WuXueId = 10401
				}
				
				int flagNum = 0;	
				if (notExistWuXueIds.Count > 0)
				{
					equipedWuGong = new List<int>();
					// Equips at most the first three collected IDs, in dictionary enumeration
					// order; if none are collected, the earlier list stays.
					while (flagNum < 3 && notExistWuXueIds.Count > 0)
					{
						equipedWuGong.Add(notExistWuXueIds[0]);
						notExistWuXueIds.RemoveAt(0);
						flagNum ++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the button to the next equipped entry. In RoyalDuel, every advance after the first
	/// calls RemoveUsedWuXue.
	/// </summary>
	public void ChangeNextWuGong(bool coolDown = false)
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		CurWuGongFlag ++;
		
		FightModeSingleTest fightModeSinleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
		if (fightModeSinleTest != null
			&& fightModeSinleTest.LevelManager != null
			&& fightModeSinleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.RoyalDuel
			&& CurWuGongFlag != 0)
		{
			Singleton<ProxyRoyalDuel>.Instance.RemoveUsedWuXue();
		}
		
		bool reStart = false;
		// Past the end of the list, a CharacterTestLevel wraps to 0; other modes disable and hide
		// the button. With 2 entries, the third call reaches index 2 and hides it, except in a
		// CharacterTestLevel, where it goes back to 0.
		if (CurWuGongFlag < equipedWuGong.Count)
		{
			reStart = false;
		}
		else
		{
			// 按武学循环
			if(fightModeSinleTest != null
			   && fightModeSinleTest.LevelManager != null
			   && fightModeSinleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
			{
				CurWuGongFlag = 0;
				reStart = false;
			}
			else
			{
				reStart = true;
			}
		}
		if (reStart)
		{
			WuGongSkillBtn.SetEnable(false);
			WuGongSkillBtn.RefreshUI();
			WuGongSkillBtnRoot.SetActive(false);
			// The index passed here equals the list count.
			_wuGongSkillBtnEff.UpdateUI(CurWuGongFlag, equipedWuGong.Count);
		}
		else
		{
            // The root is shown only when there is no fight mode, and hidden in KOF or on the
            // SingleTest foreword level; otherwise it is left as it was.
            if(FightManager.Instance.CurFightMode == null)
			{
                WuGongSkillBtnRoot.SetActive(true);
            }
			else
			{
                if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF
				   || (FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest
				       && ConfigManager.Instance.TestLevel == FightGuide.FOREWORD_LEVEL_INDEX))
				{
                    WuGongSkillBtnRoot.SetActive(false);
                }
			}
			// With an empty list, the button is not rebound.
			if (equipedWuGong.Count > 0)
			{
				SkillData skillData = DataManager.SkillData.GetObject(
					DataManager.WuGongData.GetObject(equipedWuGong[CurWuGongFlag]).SkillId);
				if(skillData != null)
				{
					WuGongSkillBtn.Init(this, _character, false, skillData);
					if (coolDown)
					{
						// The cooldown starts only in a SingleTest fight that is not a
						// CharacterTestLevel.
						if (fightModeSinleTest != null && fightModeSinleTest.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel)
						{
							WuGongSkillBtn.SkillBtnBehavior.TriggerSkillSuccess(-1);
						}
					}
					_wuGongSkillBtnEff = WuGongSkillBtn.GetComponent<WuGongSkillBtn>();
					_wuGongSkillBtnEff.gameObject.SetActive(true);
					_wuGongSkillBtnEff.UpdateUI(CurWuGongFlag, equipedWuGong.Count);
				}
			}
		}
	}

	#endregion
	
	/// <summary>
	/// Toggles the right-side panels while leaving the joystick untouched.
	/// </summary>
	public void SetEnableWithoutMove(bool enable = false)
	{
		if (!RootOffset.activeSelf)
		{
			return;	
		}
		RightTopPanelRoot.SetActive(enable);
		RightBottomPanelRoot.SetActive(enable);
	}
	
	/// <summary>
	/// The joystick panel follows the base alpha but is floored at 0.1, so it never fully
	/// disappears.
	/// </summary>
	public override void UpdatePanelAlphaDisplay()
	{
		base.UpdatePanelAlphaDisplay();
		if (VirtualJoystickPanel.alpha != _curValue)
		{
			VirtualJoystickPanel.alpha = _curValue;
		}
		if (VirtualJoystickPanel.alpha < 0.1f)
		{
			VirtualJoystickPanel.alpha = 0.1f;
		}
	}
	
	private void InitUltralSkillUI()
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		_ultralSkillClip = UlTralSkillUIAnim.GetClip("UltralCamera_Fight");
		if (_ultralSkillClip != null)
		{
			// The end callback is scheduled 0.2 s before the clip ends; for example, a 1.5 s clip
			// gives 1.3. A clip of 0.2 s or shorter falls back to 1.
			_ultralSkillLength = _ultralSkillClip.length - 0.2f;
			if(_ultralSkillLength <= 0)
			{
				_ultralSkillLength = 1f;
			}
		}
	}
	
	public void OnUltralSkillUI(CharacterData characterData, Callback endCallback)
	{
		if (!RootOffset.activeSelf)
		{
			return;
		}
		// Wraps PlayUltralSkillUI and ignores whether playback started.
		PlayUltralSkillUI(characterData, endCallback);
	}
	
	/// <summary>
	/// Reuses the cached UI when its object name matches the skin's ShortModelName. Otherwise it
	/// returns the old UI to the pool and creates a new one. It returns false on missing data or a
	/// failed creation.
	/// </summary>
	public bool PlayUltralSkillUI(CharacterData characterData, Callback endCallback)
	{
		if (!RootOffset.activeSelf)
		{
			return false;	
		}
		UltralSkillUIRoot.gameObject.SetActive(false);
		if (characterData == null)
		{
			return false;
		}
		SkinData skinData = DataManager.SkinData.GetObject(characterData.DefaultSkin);
		if (skinData == null)
		{
			Debug.LogError(string.Format("角色ID{0} 没有默认皮肤", characterData.Id));
			return false;
		}
		if (_ulTralSkillUI == null || (_ulTralSkillUI != null && _ulTralSkillUI.gameObject.name != skinData.ShortModelName))
		{
			if (_ulTralSkillUI != null)
			{
				string ultralSkillUIPrefabName = AssetBundleManager.Convert2AssetBundlePath("Ultral_" + _ulTralSkillUI.gameObject.name, ResourceType.UltraUI);
				Singleton<PoolManager>.Instance.ReturnResource(ultralSkillUIPrefabName, _ulTralSkillUI.gameObject, true);
				_ulTralSkillUI = null;
			}
			
			_ulTralSkillUI = Common.CreateUlTralSkillUI(characterData, 72, true, 1.0f);
			if (_ulTralSkillUI != null)
			{
				_ulTralSkillUI.transform.parent = UltralSkillUIRoot;
				_ulTralSkillUI.transform.localScale = Vector3.one;
				_ulTralSkillUI.transform.localPosition = new Vector3(0, 0, 100);
			}
		}
		if (_ulTralSkillUI == null)
		{
			return false;
		}
		UltralSkillUIRoot.gameObject.SetActive(true);
		UlTralSkillUIAnim.Play();
		_ulTralSkillUI.Play();
		// Any pending end callback is cancelled first, so only the latest call's callback fires.
		if (_ultralSkillUICallbackIndex != 0) {
			GameRunningData.Instance.RemoveTimer(_ultralSkillUICallbackIndex);
		}
		if (endCallback != null) 
		{
			_ultralSkillUICallbackIndex = GameRunningData.Instance.Timer(_ultralSkillLength, endCallback);
		}
		return true;
	}

	private void OnTriggerPlot(PlotType plotType)
	{
		// A director plot releases the joystick and stops sync without sending EndMove.
		if (plotType == PlotType.PlotDirector)
		{
			VirtualJoystick.Release();
			_syncMoving = false;
		}
	}

	private void OnChangeWponStateSuccess()
	{
		// A weapon state change rebuilds the skill buttons without forcing big skills to unlock.
		InitSkillBtn(false);
	}
}
