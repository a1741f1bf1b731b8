/*
 * Drives one battle session: it loads the room's characters, stages their entry, tracks the
 * running state and elapsed time, computes skill damage, and handles switching control between a
 * user's own fighters. Init builds the pools, subscribes to ADD_CHARACTER and loads and preloads
 * resources. GameStart then places the characters that take part, and ReallyGameStart puts them
 * into Fighting and sets the mode Running. End or GameOver undoes the subscription and forces
 * Over. Derived modes override the virtual hooks (damage, health, attack, cooldown, appear and
 * ultimate UI) to change rules, while the shared fields carry state between these stages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using PG;
using Object = UnityEngine.Object;

/// <summary>
/// Default fight rules; each virtual member returns the plain value or does nothing, so a subclass
/// only overrides what its mode changes.
/// </summary>
public class FightModeBase
{
	/// <summary>
	/// Guards Init and End so each runs once per session; Init sets it last and End clears it
	/// first.
	/// </summary>
	private bool _init;
	/// <summary>
	/// Reset by GameStart and set by CharacterDie, so it records whether any character has died
	/// since the round started.
	/// </summary>
	protected bool _characterDie;
	public static float ReadyCountDownTime = 4;
	public static float FightCountDonwTime = 64;
	public static float FightCountDonwTimeTest = 1003;
	public bool IsPlaying;
	public float Timing;
	public bool IsGameStart;
	public bool IsReallyGameStart;
	public bool ConnectNetwork = false;
	public CharacterType SelfCharacterType = CharacterType.Role;
	public CharacterType OtherCharsSameUserCharaType = CharacterType.Partner;
	public FightModeType FightModeType;
	public float EdgeMoveOffset = 0.5F;
	protected float _defaultScaleFactor;
	protected int _defaultAI;
	protected FightRunningType _fightRunningType;
	public bool ForceLimitPosition;
	public bool NotNeedDisappear;
	public bool ResourceLevel;
	public bool HasResultOver;
	public bool NoNeedPosAndScaleLimit;
	protected int _sceneStreetId = 1201;
	
	/// <summary>
	/// Characters that passed AddCharacterCondition, keyed first by user id and then by character
	/// data id; GameStart only stages characters found here.
	/// </summary>
	public Dictionary<int, Dictionary<int, CharacterBase>> CharacterPool = new Dictionary<int, Dictionary<int, CharacterBase>>();

	public bool ShowDamage_Num = true;
	public bool ShowDamage_SpriteFont = true;
	public float ShowDamageSpriteFontScale = 1f;

	// 伤害统计
	public Dictionary<int, string> UserNames = new Dictionary<int, string>();
	protected  bool _isOpenNoCD = true;
	
	// 几个因素都会影响伤害大小，所以抽出边缘性的因素作为浮动因素，矮小，属性克制
	private string[] _preFxByComp;
	private float targetDefence;
	private float selfAttack;
	private float _fudong;
	private int _tempDmgValue;
	private SkillCompController _compCtrl;

	public virtual void SetLevelNoCD( bool isNoCD )
	{

	}

	/// <summary>
	/// Own character ids other than the current role, in switch order; UpdateOtherFightInfo
	/// rebuilds it.
	/// </summary>
	private List<int> _otherFightChars;
	public List<int> OtherFightChars
	{
		get { return _otherFightChars; }
	}

	protected CharacterAppearScript _appearScript;
	protected string _appearFx = string.Empty;
	
	public virtual ChallengeMode ChallengeType
	{
		get { return ChallengeMode.None; }
	}

	private Vector3 _radialTemp;
	private Vector3 _waveTemp;
	protected bool _isUltralSkillUI;
	
	private int _curRoleCharacterId;

	public int CurRoleCharacterId
	{
		 get { return _curRoleCharacterId; }
		 set { _curRoleCharacterId = value; }
	}

	public FightRunningType FightRunningType
	{
		get { return _fightRunningType; }
	}

	/// <summary>
	/// Repeated calls are ignored until End runs. The order matters: pools and drop items are reset
	/// before LoadRoomResources creates characters, and those characters raise ADD_CHARACTER into
	/// the fresh CharacterPool. InitFightCharInfos runs after that.
	/// </summary>
	public virtual void Init()
	{
		if( _init )
			return;

		LevelManager.UpdateIsCaveRush(ConfigManager.Instance.TestLevel);
		IsUltralSkillUI = false;
		NoNeedPosAndScaleLimit = false;
		HasResultOver = false;
		
		CharacterPool = new Dictionary<int, Dictionary<int, CharacterBase>>();
		
		UserNames = new Dictionary<int, string>();
		
		// 初始化掉落的物品池
		InitDropItem();

		ProxyCharMove.Instance.ClearSyncMove();
		
		// Releasing before adding keeps exactly one OnAddCharacter subscription, even if a
		// previous session's End never ran.
		BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), OnAddCharacter);
		BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), OnAddCharacter);
		
		LoadRoomResources();
		CameraManager.Instance.SetOrthographicSize(2.4f);
		IsPlaying = false;
		IsGameStart = false;
		IsReallyGameStart = false;
		CameraManager.Instance.CameraFollower.enabled = true;
		ForceLimitPosition = false;
		NotNeedDisappear = false;

		InitFightCharInfos();

		AudioManager.MuteFlag = false;

		_init = true;
	}

	/// <summary>
	/// Does nothing unless Init has completed.
	/// </summary>
	public virtual void End()
	{
		if( !_init )
			return;

		BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.ADD_CHARACTER.ToString(), OnAddCharacter);
		
		_init = false;
		// 修复在战斗最后一击时，被强行结束战斗，导致Result 无法显示的问题。
		this.SetFightRunningType(global::FightRunningType.Over, false);
	}

	public virtual void RecordDamage(CharacterBase attackCha, CharacterBase defenseCha, long damage)
	{
	}

	/// <summary>
	/// Stages the round from RecStartBattle, whose UserIds and CharIds are parallel arrays (entry i
	/// is user i's character). It moves every pooled character far away, then brings back only the
	/// listed ones, so characters that don't take part stay out of view.
	/// </summary>
	public virtual void GameStart()
	{
		_characterDie = false;
		int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;

		// 记录自己的角色
		for( int i = 0; i < userIds.Length; i++ )
		{
			if( userIds[i] == ProxyUser.Instance.UserId )
			{
				CurRoleCharacterId = charIds[i];
				break;
			}
		}

		foreach (Dictionary<int, CharacterBase> chars in CharacterPool.Values)
		{
			foreach (CharacterBase charBase in chars.Values)
			{
				// Moves the character off-screen and lifts its position and scale limits so the
				// move isn't clamped back into the arena.
				charBase.transform.position = new Vector3(1000, 1000, 1000);
				charBase.MoveCtrl.NeedLimitPositionX = false;
				charBase.MoveCtrl.NeedLimitPositionY = false;
				charBase.MoveCtrl.NeedLimitScale = false;
			}
		}

		for( int i = 0; i < userIds.Length; i++ )
		{
			// Both dictionary levels are checked, so a listed pair that was never added is skipped
			// silently.
			if( CharacterPool.ContainsKey( userIds[i] ) && CharacterPool[userIds[i]].ContainsKey( charIds[i] ) )
			{
				CharacterBase charBase = CharacterPool[userIds[i]][charIds[i]];
			
				charBase.OneCharacterData.CharacterState = CharacterState.Reaady;
				// 初始化状态 出现特效
				charBase.Appear( false );
				charBase.MoveCtrl.NeedLimitPositionX = true;
				charBase.MoveCtrl.NeedLimitPositionY = true;
				charBase.MoveCtrl.NeedLimitScale = true;
				
				// Only the Role character is announced to the HUD and followed by the camera; with
				// several Roles listed, the last one processed keeps the camera.
				if( charBase.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role )
				{
					BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), charBase.OneCharacterData.UserId, 
														charBase.CharacterData.Id);
					CameraManager.Instance.CameraFollower.Init( charBase, true );
				}
			}
		}

		StreetControl.Instance.gameObject.SetActive( true );

		// The round is started but not yet playing; ReallyGameStart is what sets IsPlaying.
		IsPlaying = false;
		IsGameStart = true;
		IsReallyGameStart = false;

		Timing = 0;

		IsPlaying = false;

		BroadcastMsg.Instance.Broadcast(MSG_HUD.FIGHT_MODE_GAME_START.ToString());
	}

	/// <summary>
	/// Second stage after GameStart: it looks up each listed character through CharacterManager
	/// rather than CharacterPool and sets it to Fighting if it exists.
	/// </summary>
	public virtual void ReallyGameStart()
	{
		int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
		
		IsPlaying = true;
		for( int i = 0; i < userIds.Length; i++ )
		{
			CharacterBase characterBase = CharacterManager.Instance.GetCharacter(userIds[i], 
					charIds[i]);
			if( characterBase!= null)
			{
				characterBase.OneCharacterData.CharacterState = CharacterState.Fighting;
			}
			
		}

		// force is needed so Running replaces a leftover Over state from the previous session.
		this.SetFightRunningType( global::FightRunningType.Running , true);

	}

	public virtual void Update()
	{
		
		// Timing stops growing once the mode is Over, so after the battle it holds the fight's
		// duration.
		if( this.FightRunningType!= global::FightRunningType.Over )
			Timing += Time.deltaTime;

	}
	
	public virtual void CharacterDamage( CharacterBase attackCharacter, CharacterBase dieCharacter )
	{
		
	}

	/// <summary>
	/// Marks that a death happened even when dieCharacter is null; the rest of the arguments are
	/// passed straight to Die.
	/// </summary>
	public virtual void CharacterDie( CharacterBase attackCharacter, 
									   CharacterBase dieCharacter, 
									   bool commitSuicide = false,
									   int  breakDir = 3,
									   float breakRate = 1.0f )
	{
		_characterDie = true;
		if( dieCharacter!= null)
			dieCharacter.Die( attackCharacter, commitSuicide, breakDir, breakRate );

	}

	public virtual void CharacterDisappear( CharacterBase dieCharacter )
	{

	}

	public void ClearCharList()
	{
		_tempCharacters.Clear();
	}

	protected  virtual void _CreateWallCharacters()
	{
	}

	/// <summary>
	/// Every character created from the room, each listed once; PreLoad walks it to warm effect
	/// pools.
	/// </summary>
	protected  List<CharacterBase> _tempCharacters = new List<CharacterBase>();
	/// <summary>
	/// Filled only while LoadRoomResources runs so PreLoad can read the local user's characters,
	/// then cleared again.
	/// </summary>
	protected  List<CharacterBase> _ownCharList = new List<CharacterBase>();
	/// <summary>
	/// Creates a character for every character id of every room user. The local user's characters
	/// are tagged EVERYONE when networked, and other users' characters are tagged OTHERS; both fall
	/// back to NODEAL offline. Every character is created inactive, and PreLoad runs before
	/// _ownCharList is cleared.
	/// </summary>
	public virtual void LoadRoomResources()
	{
		// 位置要重新初始化
		_tempCharacters.Clear();

        _ownCharList.Clear();
        
		//  创建出通用的角色
		CharacterManager.Instance.CreateCommonCharacter(ConnectNetwork);

		_CreateWallCharacters();

		for( int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++ )
		{
			RoomUserInfo userInfo = ProxyRoom.Instance.RoomState.RoomUserInfos[i];

			// CharacterStars (when present), WeaponIds and SkinIds are indexed with j, so they
			// must have at least as many entries as CharacterId.
			for( int j = 0; j < userInfo.CharacterId.Count; j++ )
			{
				CharacterBase charBase = null;
				//创建出玩家的角色 and  相同的角色，只会创建一次
				if( ProxyUser.Instance.UserId == userInfo.UserId )
				{
					// Level 1 is used when no login record or user info is present, for example in
					// local play.
					int userLevel = 1;
					if( ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo != null )
					{
						userLevel = ProxyUser.Instance.RecLogin.UserInfo.Lv;
					}
					CharacterType charType = SelfCharacterType;
					
					// Only the first character id gets SelfCharacterType; every later one of the
					// same user gets OtherCharsSameUserCharaType (Role and Partner by default).
					if( j > 0 )
						charType = OtherCharsSameUserCharaType;


							
					// The constructor gets SelfCharacterType, but SceneCharacterData.CharacterType
					// is then set to charType, so the per-index type is the one stored in the
					// scene data.
					OneCharacterData oneCharacterData = new OneCharacterData(userInfo.CharacterId[j], SelfCharacterType, userLevel);
					oneCharacterData.UserId = userInfo.UserId;
					oneCharacterData.ParentUserId = oneCharacterData.UserId;
					oneCharacterData.UserLevel = userLevel;
					oneCharacterData.NickName = userInfo.NickName;
					oneCharacterData.FightTeam = userInfo.FightTeam;
					oneCharacterData.CommucationType = ConnectNetwork ? MSG_COMMUCATION_TYPE.EVERYONE : MSG_COMMUCATION_TYPE.NODEAL;
					// Random vertical offset between -0.1 and 0.1 world units, so the local user's
					// characters don't start exactly on top of one another.
					oneCharacterData.InitPos = new Vector3( 0F, UnityEngine.Random.Range( -10f, 10f )/100f, 0 );
					oneCharacterData.CharacterState = CharacterState.Reaady;
					oneCharacterData.SceneCharacterData.CharacterId = userInfo.CharacterId[j];
					oneCharacterData.SceneCharacterData.CharacterType = charType;
					if(userInfo.CharacterStars != null)
						oneCharacterData.CardStar = userInfo.CharacterStars[j];
					// Zero means "no override": the scale factor and AI id from the character's
					// own data stay in place.
					if( _defaultScaleFactor != 0 )
					{
						oneCharacterData.SceneCharacterData.ScaleFactor = _defaultScaleFactor;
					}
					if( _defaultAI != 0 )
						oneCharacterData.SceneCharacterData.AIId = _defaultAI;
			
					charBase = CreateCharacter(oneCharacterData, false, false, null, null, false, false, 2, null,userInfo.WeaponIds[j],userInfo.SkinIds[j]);
					_ownCharList.Add( charBase );
				}
				//创建出其他玩家的角色
				else
				{
					// Other users' characters are always created at level 1, at the origin, and
					// typed Enemy whatever team they are on.
					OneCharacterData oneCharacterData = new OneCharacterData(userInfo.CharacterId[j], CharacterType.Role, 1);
					oneCharacterData.UserId = userInfo.UserId;
					oneCharacterData.ParentUserId = oneCharacterData.UserId;
					oneCharacterData.UserLevel = 1;
					oneCharacterData.NickName = userInfo.NickName;
					oneCharacterData.FightTeam = userInfo.FightTeam;
					oneCharacterData.CommucationType = ConnectNetwork ? MSG_COMMUCATION_TYPE.OTHERS : MSG_COMMUCATION_TYPE.NODEAL;
					oneCharacterData.InitPos = new Vector3( 0, 0, 0 );
					oneCharacterData.CharacterState = CharacterState.Reaady;
					oneCharacterData.SceneCharacterData.CharacterId = userInfo.CharacterId[j];
					oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Enemy;
					if(userInfo.CharacterStars != null)
						oneCharacterData.CardStar = userInfo.CharacterStars[j];
					if( _defaultScaleFactor != 0 )
					{
						oneCharacterData.SceneCharacterData.ScaleFactor = _defaultScaleFactor;
					}
					if( _defaultAI != 0 )
						oneCharacterData.SceneCharacterData.AIId = _defaultAI;

					charBase = CreateCharacter(oneCharacterData, false, false, userInfo.AttrDic,null , false, false,1, null,userInfo.WeaponIds[j],userInfo.SkinIds[j]);
				}
				// Kept hidden until GameStart calls Appear on the characters that are listed.
				charBase.gameObject.SetActive( false );
				if( !_tempCharacters.Contains( charBase ) )
					_tempCharacters.Add( charBase );
			}
		}
		
		
		PreLoad();
        _ownCharList.Clear();
	}

    public virtual CacheResType CacheResType
    {
        get { return CacheResType.None; }
    }


	/// <summary>
	/// Warms the PoolManager caches by borrowing each effect once and returning it at once. Hit
	/// effects and PreFx are gathered from every room character's skill components, and
	/// TriggerEventFactory is preloaded for events named in scene data and in the local user's
	/// skills.
	/// </summary>
	public virtual void PreLoad()
	{
		// 为了解决创建特效producetype为1的判断完整性，现在的关卡都加上PreFx
		// FixTransform 判断的特效--->对象角色特效    producetype = 1

		List<string> hitFxNames = new List<string>();
		foreach( CharacterBase charBase in _tempCharacters )
        {
            if (charBase != null && charBase.SkillCtrl != null)
            {
                foreach (var charSkillListM in charBase.SkillCtrl.SkillCompCtrls)
                {
                    foreach (var charSkillM in charSkillListM.Value)
                    {
                        if (!hitFxNames.Contains(charSkillM.Data.HitEffect))
                        {
                            hitFxNames.Add(charSkillM.Data.HitEffect);
                        }

                        // PreFx is a '|'-separated list. Names that are already queued as hit
                        // effects are skipped here, because the final loop warms them.
                        _preFxByComp = Util.GetStringArrayFromString(charSkillM.Data.PreFx, '|');
                        if (_preFxByComp != null && _preFxByComp.Length > 0)
                        {
                            for (int i = 0; i < _preFxByComp.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(_preFxByComp[i]) && !hitFxNames.Contains(_preFxByComp[i]))
                                {
                                    GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + _preFxByComp[i], 0, CacheResType.None, true);
                                    PoolManager.Instance.ReturnResource(ResourceType.Fx + "/" + _preFxByComp[i], go, true);
                                }
                            }
                        }
                    }
                }
            }

			// TriggerEventWhenSkillComp needs at least three '|' fields: the second is parsed as
			// the TriggerEventType number and the third is that event's preload argument.
			if( !string.IsNullOrEmpty( charBase.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp ) )
			{
				string[] strArray = Util.GetStringArrayFromString( charBase.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp, '|' );
			
				if( strArray != null && strArray.Length >= 3 )
				{
					TriggerEventFactory.PreLoad( (TriggerEventType)int.Parse(strArray[1]), strArray[2] );
				}
			}
		}

        // Only the local user's characters get this pass, and only TriggerEvent_CreateCharacter
        // events are preloaded. A TriggerEvent needs at least two fields: the type number, then
        // its argument.
        if (_ownCharList != null)
        {
            foreach (CharacterBase charBase in _ownCharList)
            {
                if (charBase != null && charBase.SkillCtrl != null)
                {
                    foreach (var charSkillListM in charBase.SkillCtrl.SkillCompCtrls)
                    {
                        foreach (var charSkillM in charSkillListM.Value)
                        {
                            if (!string.IsNullOrEmpty(charSkillM.Data.TriggerEvent))
                            {
                                string[] strArray = Util.GetStringArrayFromString(charSkillM.Data.TriggerEvent, '|');

                                if (strArray != null && strArray.Length >= 2)
                                {
                                    TriggerEventType triggerEventType = (TriggerEventType)int.Parse(strArray[0]);
                                    if (triggerEventType == TriggerEventType.TriggerEvent_CreateCharacter)
                                    {
                                        TriggerEventFactory.PreLoad(triggerEventType, strArray[1]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

		foreach( string fxName in hitFxNames )
        {
			// Components with no hit effect add an empty name to the list, so empty names are
			// skipped here.
			if(string.IsNullOrEmpty(fxName))
            {
                continue;
            }

            GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + fxName, 0, CacheResType.None, true);
            PoolManager.Instance.ReturnResource(ResourceType.Fx + "/" + fxName, go, true);
        }
	}
	
	protected List<PassiveSkillType> _tempPassiveSkillType = new List<PassiveSkillType>();

    /// <summary>
    /// Once the mode is Over, further changes are refused unless force is true; End and
    /// ReallyGameStart use force. Entering CharPause also ends the movement of every character
    /// CharacterManager tracks.
    /// </summary>
    public void SetFightRunningType( FightRunningType fightRunningType, bool force = false)
    {
		// 已经Over
		if( _fightRunningType == global::FightRunningType.Over && !force )
			return;
        
        _fightRunningType = fightRunningType;
        
        if( _fightRunningType == global::FightRunningType.CharPause )
        {
            foreach (KeyValuePair<int, List<CharacterBase>> charM in CharacterManager.Instance.AllCharacters)
            {
				foreach( CharacterBase characterBase in charM.Value )
                {
                    characterBase.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
                }
            }
        }
    }
    
    /// <summary>
    /// Ends movement for every tracked character without changing the running state.
    /// </summary>
    public void SetAllCharEndMove()
    {
	    Dictionary<int, List<CharacterBase>>.Enumerator iter = CharacterManager.Instance.AllCharacters.GetEnumerator();
	    while (iter.MoveNext())
	    {
		    List<CharacterBase> charList = iter.Current.Value;
			for( int j = 0, count = charList.Count; j < count; j++ )
		    {
				charList[j].MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
			}
	    }
    }

	public virtual void GameOver()
	{
		End();
	}

    // 记录伤害统计
    public virtual void OnAddCharacter(CharacterBase character)
    {
		if( !AddCharacterCondition( character ) )
			return;

        // 记录伤害统计     
        if (!CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            CharacterPool.Add(character.OneCharacterData.UserId, new Dictionary<int, CharacterBase>());
        }

        CharacterPool[character.OneCharacterData.UserId][character.CharacterData.Id] = character;
        
        if (!UserNames.ContainsKey(character.OneCharacterData.UserId))
        {
            UserNames.Add(character.OneCharacterData.UserId, character.OneCharacterData.NickName);
        }
        else
        {
            UserNames[character.OneCharacterData.UserId] = character.OneCharacterData.NickName;
        }
    }

	/// <summary>
	/// Default filter: accept a character only if its CanAddCharacter flag is set.
	/// </summary>
	public  virtual bool AddCharacterCondition( CharacterBase character )
	{
		if( character.CanAddCharacter )
			return true;

		return false;
	}

	public virtual int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
	{
		return GetCommonDamage( attackCharacter, skillData, compData, damageCharacter);
	}
	
	public virtual Rect GetReallyMoveRange(Rect moveRange)
	{
		return moveRange;
	}
	private float GetFuDong()
	{
		return _fudong;
	}
	/// <summary>
	/// Raw damage for one hit, before sign and per-segment splitting, using targetDefence and
	/// _fudong from the GetCommonDamage call in progress. Example: attack 1000, defence 400, param
	/// 1.5, rate 1, SkillDamageAdd 50, float 1. Normal gives 10 + 600*1.5 + 50 = 960. JueXue gives
	/// 10 + 650*1.5 = 985. Unknown types log an error and return 0.
	/// </summary>
	protected int _GetDamageValueByType( float baseAttack, float wuGongAttackRate, float wuGongDamageAdd,  SkillData skillData )
	{
		SkillDamageType skillDmgType = (SkillDamageType)skillData.DamageType;
		//计算需要造成的伤害值
		int tempDmgValue = 0;
		switch(skillDmgType)
		{
		case SkillDamageType.Normal://普通伤害为：攻击力乘以伤害参数乘以浮动值（最小为10点伤害）
			// Normal: a floor of at least 10 plus attack minus defence (at least 1) times the
			// skill factor, plus the flat adds, with the whole sum multiplied by the float.
			tempDmgValue = (int)(( Mathf.Max( baseAttack * 0.01f ,10 ) + Mathf.Max( baseAttack- targetDefence, 1 ) * Mathf.Abs(skillData.SkillDamageParam * wuGongAttackRate)   + skillData.SkillDamageAdd + wuGongDamageAdd) * GetFuDong());
			break;
		case SkillDamageType.JueXue://绝学伤害为： (攻击力 - 防御力 + 伤害参数 + 数值加成)  * 浮动值（）
			// JueXue: the flat adds are counted before the skill factor is applied, and the float
			// multiplies only that product, not the 1% attack term.
			tempDmgValue = (int)(baseAttack * 0.01f + (baseAttack - targetDefence + skillData.SkillDamageAdd + wuGongDamageAdd) * Mathf.Abs(skillData.SkillDamageParam* wuGongAttackRate) * GetFuDong());
			break;
		default:
			PGDebug.LogError("没有这种伤害类型: " + skillDmgType);
			break;
		}
		return tempDmgValue;
	}

	// 变形术的武贡是-199 ,为了显示的话，掐多几个血硬点伤害处理
	private int _GetMinBaseDamage( int damageValue )
	{
		// Unity's integer Random.Range excludes its maximum. Results from 0 down to -500 become 5
		// to 9, results below -500 become 1 to 4, and positive values pass through unchanged.
		if( damageValue >= -500 && damageValue <= 0)
			damageValue = UnityEngine.Random.Range( 5, 10 );
		else if( damageValue < -500 )
			damageValue = UnityEngine.Random.Range( 1, 5 );

		return damageValue;
	}

	/// <summary>
	/// Returns the signed HP change for one skill-component hit: negative for damage, and positive
	/// when the skill's damage parameter is negative. It draws a new random float, chooses a
	/// formula by the attacker's spawner setting, splits the value across the skill's segments, and
	/// then applies the plot override and the sign.
	/// </summary>
	public int GetCommonDamage(CharacterBase attackCharacter, SkillData skillData, SkillCompData skillComp, CharacterBase damageCharacter)
	{
		// 初始每帧的浮动参数
		_fudong = 1 + UnityEngine.Random.Range(-0.1F, 0.1F);
		
		if( attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role &&
			ConfigManager.Instance.AttackTest != 0 )
		{
			// When the AttackTest setting is non-zero, every Role hit deals exactly that amount
			// and all later steps are skipped.
			return -ConfigManager.Instance.AttackTest;
		}
		
		// 确保仍然存在的技能控制器
		_compCtrl = null;

		if (skillData != null && skillComp != null)
		{
			_compCtrl = attackCharacter.SkillCtrl.GetCompCtrlById(skillData.Id, skillComp.Id);
		}

		// Zero when either data object is null or the attacker no longer has this component's
		// controller.
		if (_compCtrl == null)
		{
			return 0;
		}
		
		// 一段的伤害
		_tempDmgValue = 0;
		targetDefence = 0;
		selfAttack = 0;
		
		float wuGongAttackRate = 1;
		float wuGongDamageAdd = 0;

		// 如果是技能才有目标
		if( skillData.SkillDamageParam > 0 && damageCharacter != null )
			targetDefence = damageCharacter.CharacterUnit.Defence;
		
		if( attackCharacter.LevelSpawner != null )
		{
			// 受击角色
			if ( attackCharacter.LevelSpawner.Data.AttackValueType == AttackValueType.Multiple )
			{
				if( attackCharacter != null && damageCharacter != null )
				{
					GetWuGongRate( attackCharacter, skillData.Id, out wuGongAttackRate, out wuGongDamageAdd );
					
					selfAttack = attackCharacter.CharacterUnit.Attack;
					
					_tempDmgValue = _GetDamageValueByType( selfAttack, wuGongAttackRate, wuGongDamageAdd, skillData );
					// In this branch the minimum-damage adjustment only applies when attack is
					// below defence.
					if( selfAttack < targetDefence )
					{
						_tempDmgValue = _GetMinBaseDamage( _tempDmgValue );
					}
				}
			}
			// 伤害为一个参数乘以攻击方的某个属性
			else
			{
				if( attackCharacter != null && damageCharacter != null )
				{
					GetWuGongRate( attackCharacter, skillData.Id, out wuGongAttackRate, out wuGongDamageAdd );
					
					// Damage scales with the target's max health. Example: param 0.2, rate 1,
					// AttackFactor 0.5 and MaxHealth 10000 give selfAttack 1000; with defence 400
					// and float 1, the result is 600.
					selfAttack = Mathf.Abs(skillData.SkillDamageParam * wuGongAttackRate)
						* attackCharacter.LevelSpawner.Data.AttackFactor 
						* damageCharacter.CharacterUnit.MaxHealth;
					_tempDmgValue = (int)((selfAttack - targetDefence) * GetFuDong());
					if( selfAttack < targetDefence )
					{
						_tempDmgValue = _GetMinBaseDamage( _tempDmgValue );
					}
				}
			}
		}
		else
		{
			if( attackCharacter != null && damageCharacter != null )
			{
				GetWuGongRate( attackCharacter, skillData.Id, out wuGongAttackRate, out wuGongDamageAdd );
				
				selfAttack = attackCharacter.CharacterUnit.Attack;
				
				_tempDmgValue = _GetDamageValueByType( selfAttack, wuGongAttackRate, wuGongDamageAdd, skillData );

				// Without a spawner the minimum adjustment always runs; it only changes results of
				// zero or below.
				_tempDmgValue = _GetMinBaseDamage( _tempDmgValue );
			}
		}
		
		// 解决同时打出两个子技能，同一段造成两次伤害的问题，在此基础上进行伤害计算
		if (attackCharacter.SkillCtrl.CompCounts[skillData.Id] != 0 && 
			attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][skillComp.Id] != 0 )
		{
			_tempDmgValue = _tempDmgValue / attackCharacter.SkillCtrl.CompCounts[skillData.Id] / 
				attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][skillComp.Id];
			// 防止把伤害参数变成0
			if(_tempDmgValue == 0 )
				_tempDmgValue = 1;
		}
		else
		{
			_tempDmgValue = 0;
		}

		// During a plot, all earlier results are replaced by the component's fixed damage times
		// the character's DamageFactor.
		if (PlotManager.Instance.IsPlotting)
		{
			_tempDmgValue = (int)(attackCharacter.OneCharacterData.SceneCharacterData.DamageFactor * skillComp.FixDamage);
		}
		
		// Sets the final sign: a negative damage parameter gives a positive value, and anything
		// else gives a negative one.
		if( skillData.SkillDamageParam < 0 )
			_tempDmgValue = Mathf.Abs(_tempDmgValue);
		else
		{
			_tempDmgValue = -Mathf.Abs(_tempDmgValue);
		}
		
		return _tempDmgValue;
	}

	public virtual long GetMaxHealth( CharacterBase character )
	{
		return character.CharacterUnit.MaxHealth;
	}

	public virtual void TriggerState( CharacterBase character )
	{

	}

	/// <summary>
	/// Sets the outputs to rate 1 and add 0 for non-WuGong skills. WuGong skills default to rate 5
	/// and add 0, and a logged-in Role with that skill equipped uses the equipped data instead.
	/// </summary>
	public void GetWuGongRate( CharacterBase attackCharacter, int skillId, out float attackRate, out float damageAdd )
	{
		attackRate = 1f;
		damageAdd = 0;
		
		if( !attackCharacter.SkillCtrl.IsWuGongSkill( skillId ) )
			return;

		attackRate = 5;
		damageAdd = 0;

		// 如果是已经登录的玩家
		if( attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role
			&& ProxyUser.Instance.RecLogin != null )
		{
			WuGongData wuGongData = ProxyUser.Instance.GetEquipedWuGongDataBySkillId( skillId );

			if( wuGongData != null )
			{
				attackRate = wuGongData.AttackRate;
				damageAdd = wuGongData.SkillDamageAdd;
			}
		}
	}

    /// <summary>
    /// Item id to total count picked up this session; InitDropItem empties it in Init.
    /// </summary>
    private Dictionary<int, int> _dropItems = new Dictionary<int, int>();

    /// <summary>
    /// 掉落物品
    /// </summary>
    public Dictionary<int, int> DropItems { get { return _dropItems; } }

    /// <summary>
    /// 初始化掉落的物品
    /// </summary>
    private void InitDropItem()
    {
        _dropItems.Clear();
    }

    /// <summary>
    /// 获取掉落物品
    /// </summary>
    /// <param name="itemId">item id</param>
    /// <param name="itemNum">item count to add</param>
	public virtual void GetDropItem(int itemId, int itemNum)
    {
        if (!_dropItems.ContainsKey(itemId))
        {
            _dropItems.Add(itemId, 0);
        }

		// Counts add up per item id, so two pickups of 3 and 2 leave 5.
		_dropItems[itemId] = _dropItems[itemId] + itemNum;
    }
	
	/// <summary>
	/// Character ids the local user brought into the room, in room order.
	/// </summary>
	private List<int> _fightChars = new List<int>();

    /// <summary>
    /// 战斗上场角色id
    /// </summary>
    public List<int> FightChars { get { return _fightChars; } }

    /// <summary>
    /// 可切换角色 BackBtnPressed
    /// </summary>
    /// <returns></returns>
    public bool ChangeControlMember()
    {
        //去掉不可操作的切换
        if (!FightChars.Contains(CharacterManager.Instance.Role.CharacterData.Id))
        {
            return false;
        }

        if (FightChars == null || FightChars.Count <= 1)
        {
            return false;
        }

        CharacterBase curMainChar = CharacterManager.Instance.Role;

        if (curMainChar != null)
        {
            if (curMainChar.SkillCtrl.CurSkillData != null)
            {
                if (curMainChar.SkillCtrl.CurSkillData.IsUltralSkill)
                {
                    return false;
                }
            }

            if (curMainChar.CatchingState != CatchingState.None)
                return false;
        }

        CharacterBase firstOtherFightChar = GetOtherCanFightChar();
        if ( firstOtherFightChar == null)
        {
            return false;
        }

        curMainChar.OneCharacterData.SceneCharacterData.CharacterType = CharacterType.Partner;

		// The old role is restarted on its current AI id so it keeps fighting under AI.
		curMainChar.CharAICtrl.InitAI(curMainChar.CharAICtrl.CurAIId);
        curMainChar.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
        curMainChar.CharacterUIController.UpdateUI();
        curMainChar.InitLight();
        foreach(var v in curMainChar.SkillCtrl.SkillBtnBehaviors)
        {
            // Detaches the old role's skill buttons from the UI so input no longer reaches it.
            v.Value.SetManagerUI(null);
        }
        firstOtherFightChar.OneCharacterData.SceneCharacterData.CharacterType = CharacterType.Role;
        firstOtherFightChar.CharacterUIController.HideHealthBar();
        firstOtherFightChar.CharacterUIController.ShowHealthBar(Common.GreenHealthColor);
        firstOtherFightChar.CharacterUIController.UpdateUI();
        firstOtherFightChar.InitLight();
	    
	    // 立马停止移动
	    firstOtherFightChar.MoveCtrl.StopTweenMove();
	    
        // CharacterManager.Role must change before UpdateOtherFightInfo, which leaves the current
        // role out of the rotation.
        CharacterManager.Instance.Role = firstOtherFightChar;

        // A new role that isn't casting a skill is forced to the end of its movement so it doesn't
        // keep AI motion.
        if (firstOtherFightChar.SkillCtrl.CurSkillData == null)
        {
            firstOtherFightChar.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        }

        UpdateOtherFightInfo();
        // 记录 hudpanel 人物
        BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), firstOtherFightChar.OneCharacterData.UserId, firstOtherFightChar.CharacterData.Id);

		CurRoleCharacterId = firstOtherFightChar.CharacterData.Id; 
		
		
		CameraManager.Instance.CameraFollower.Init( firstOtherFightChar, false );
		BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_CONTROL_MEMBER_SUCCESS.ToString());

        return true;
    }

	/// <summary>
	/// Returns the first character in the rotation that exists for the local user id and is not
	/// Dying, or null.
	/// </summary>
	public CharacterBase GetOtherCanFightChar()
	{
		if( _otherFightChars == null || _otherFightChars.Count == 0 )
			return null;

		for( int i = 0; i < _otherFightChars.Count; i++ )
		{
			// 本地登录没有USERID
			CharacterBase charBase = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, 
																			_otherFightChars[i]);
			if( charBase != null && charBase.OneCharacterData.CharacterState != CharacterState.Dying )
			{
				return charBase;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Copies the local user's CharacterId list into _fightChars and builds the rotation. It
	/// returns early when there is no room state, which leaves the previous lists in place.
	/// </summary>
	public void InitFightCharInfos()
    {
        if (ProxyRoom.Instance.RoomState == null)
            return;

        _fightChars = new List<int>();
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId == ProxyUser.Instance.UserId)
            {
                _fightChars = KGFUtility.ToDynList<int>(ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId);
                break;
            }
        }
        UpdateOtherFightInfo();
    }

    /// <summary>
    /// Rebuilds the rotation from the active fight mode's FightChars, without the current role and
    /// starting right after it. Example: [A,B,C,D] with role B gives [C,D,A], so the role that was
    /// just switched out ends up last. If the role isn't in the list, the order is unchanged.
    /// </summary>
    public void UpdateOtherFightInfo()
    {
		_otherFightChars = new List<int>();
    	for (int i = 0; i < FightManager.Instance.CurFightMode.FightChars.Count; i++)
        {
            _otherFightChars.Add(FightManager.Instance.CurFightMode.FightChars[i]);
        }
		
		if (_otherFightChars.Count == 0 || CharacterManager.Instance.Role == null || CharacterManager.Instance.Role.CharacterData == null)
		{
			return;
		}
		
		List<int> tempTailChars = new List<int>();

		// 使被切换的角色置于队尾
		for (int i = _otherFightChars.Count - 1; i >= 0; i--)
        {
            if (_otherFightChars[i] != CharacterManager.Instance.Role.CharacterData.Id)
            {
				tempTailChars.Add(_otherFightChars[i]);
				continue;
			}
			
			_otherFightChars.RemoveAt(i);
			break;
        }

		for (int i = 0; i < tempTailChars.Count; i++)
			if (_otherFightChars.Contains(tempTailChars[i]))
				_otherFightChars.Remove(tempTailChars[i]);
		
		// Inserting each collected id at the front undoes the reversal, so those ids lead in their
		// original order.
		for (int i = 0; i < tempTailChars.Count; i++)
			_otherFightChars.Insert(0, tempTailChars[i]);
    }

    public virtual void Realive()
    {
        HudManager.Instance.OpenHud(HudType.HudBattleTest, true, null, true, string.Empty);
    }

    #region Char Action Special Treatment

	// Base Class CharacterBase
    // 角色出来动画
    public virtual void OnGetUp(CharacterBase character)
	{
		
	}

    /// <summary>
    /// Skipped when the character has already appeared unless force is set; otherwise it runs both
    /// appear-finish steps right away.
    /// </summary>
    public virtual void OnAppear(CharacterBase character, bool force = false)
    {
        if (character.IsAppear && !force)
            return;

        character.MoveCtrl.BufferZ();
        character.AppearFinish1();
        character.AppearFinish2();
    }

    #endregion
   

    public virtual float GetSkillDataCoolDown( SkillData skillData )
    {
        if( skillData == null )
            return 0;
        
        return skillData.CoolDown;
    }


    public virtual long GetReallyMaxHealth(CharacterBase character, long inputHealth)
	{
		return inputHealth;
	}
	
	public virtual int GetReallyAttack(CharacterBase character, int inputAttack)
	{
		return inputAttack;
	}

    public virtual void SetEnergePoint( CharacterBase character,  int value)
    {
        character.StatisticsCtrl.CurEnerge = value;
        character.SkillCtrl.OnUpdateSkillEnergePoint();
        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), character);
    }

    public virtual bool TouchPlaneToInvincible(CharacterBase character)
    {
        return true;
    }

    /// <summary>
    /// offset is "x_y" in screen fractions. The character's screen position is divided by the pixel
    /// size to get a 0 to 1 fraction, and the x offset is mirrored when the character is flipped.
    /// Example: x at pixel 480 of 960, offset "0.1_0.2", flipped, gives a centre x of 0.4. Fewer
    /// than two values does nothing.
    /// </summary>
    public virtual void OnBlurRadial(string offset, CharacterBase character)
    {
        float[] pos = Util.GetFloatArrayFromString(offset, '_');
        if (pos != null && pos.Length > 1)
        {
            _radialTemp = CameraManager.Instance.Camera.WorldToScreenPoint(character.transform.position);
            float flipped = character.Flipped ? -1 : 1;
            CameraManager.Instance.SetCameraFilterPackBlurRadial(_radialTemp.x / CameraManager.Instance.Camera.pixelWidth + pos[0] * flipped,
                _radialTemp.y / CameraManager.Instance.Camera.pixelHeight + pos[1]);
            CameraManager.Instance.SetCameraFilter(CameraFilterType.BlurRadial, true, 0.5f);
        }
    }

    /// <summary>
    /// Same position mapping as OnBlurRadial, applied to the wave filter, with strength and
    /// duration set to 0.7.
    /// </summary>
    public virtual void OnShockWave(string offset, CharacterBase character)
    {
        float[] pos = Util.GetFloatArrayFromString(offset, '_');
        if (pos != null && pos.Length > 1)
        {
            _waveTemp = CameraManager.Instance.Camera.WorldToScreenPoint(character.transform.position);
            float flipped = character.Flipped ? -1 : 1;
            CameraManager.Instance.SetCameraFilterPackWave(_waveTemp.x / CameraManager.Instance.Camera.pixelWidth + pos[0] * flipped,
                _waveTemp.y / CameraManager.Instance.Camera.pixelHeight + pos[1], 0.7f);
            CameraManager.Instance.SetCameraFilter(CameraFilterType.Wave, true, 0.7f);
        }
    }

    public bool IsUltralSkillUI
    {
        get { return _isUltralSkillUI; }
        set { _isUltralSkillUI = value; }
    }

    public virtual bool UltralSkillUI(CharacterData characterData, Callback endCallback)
	{
		IsUltralSkillUI = false;
		
		return false;
	}

    #region 声音衰减系数

    /// <summary>
    /// Slopes and intercepts of two straight-line volume ramps, one left and one right of the
    /// camera; InitSoundCtrl computes them.
    /// </summary>
    private float SountCtrlParamA;
    private float SountCtrlParamB;
    private float SountCtrlParamAA;
    private float SountCtrlParamBB;

    private float _tempValue;
    private float _tempValue2;

	private float	_soundMaxRangeOffset  = 1f;
    private float	_soundMinRangeOffset = 1f;

    private bool _initSOundCtrl = false;

    public bool InitSOundCtrl
    {
        get { return _initSOundCtrl; }
        set { _initSOundCtrl = value; }
    }

    /// <summary>
    /// Builds each ramp so that it is 1 at one unit from the camera and 0 at the camera's edge plus
    /// one unit. Example: camera x 0, left edge -5 gives span 5, slope 0.2 and intercept 1.2, so x
    /// -6 gives 0 and x -3.5 gives 0.5. It returns false when a span is zero, to avoid dividing by
    /// zero.
    /// </summary>
    public bool InitSoundCtrl()
    {
        _tempValue = CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset - (CameraManager.Instance.CameraFollower._edgeX.x - _soundMinRangeOffset);
        _tempValue2 = CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset - (CameraManager.Instance.CameraFollower._edgeX.y + _soundMinRangeOffset);

        if (_tempValue == 0 || _tempValue2 == 0)
        {
            return false;
        }

        SountCtrlParamA = 1 / _tempValue;
        SountCtrlParamB = 1 - (SountCtrlParamA * (CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset));

        SountCtrlParamAA = 1 / _tempValue2;
        SountCtrlParamBB = 1 - (SountCtrlParamAA * (CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset));
        _initSOundCtrl = true;
        return true;
    }

    protected bool _characterSountActive = false;

    /// <summary>
    /// Returns 0 while character sound is switched off or the fight is paused. Within one unit of
    /// the camera it returns 1, and farther out it uses the ramp on that side. The ramps are
    /// rebuilt on every call, so they follow the camera, and if they can't be built the volume is
    /// 1.
    /// </summary>
    public float GetCharacterSoundVolumn(Transform trans)
    {
        if (!_characterSountActive)
            return 0;
        
        if (FightRunningType == FightRunningType.CharPause || FightRunningType == FightRunningType.Pause)
            return 0;

        if (InitSoundCtrl())
        {
            if (trans.position.x <= CameraManager.Instance.Camera.transform.position.x - _soundMaxRangeOffset)
                return SountCtrlParamA * trans.position.x + SountCtrlParamB;
            if (trans.position.x >= CameraManager.Instance.Camera.transform.position.x + _soundMaxRangeOffset)
                return SountCtrlParamAA * trans.position.x + SountCtrlParamBB;

            return 1;
        }
        return 1;
    }

    public void SetCharacterSoundActive(bool active)
    {
        _characterSountActive = active;
    }

    #endregion

    /// <summary>
    /// Forwards to CharacterManager in the same order, with a fixed false inserted after skinId;
    /// subclasses override this to change how characters are created.
    /// </summary>
    public virtual CharacterBase CreateCharacter(OneCharacterData oneCharacterData,
	                                              bool isBoss,
	                                              bool isCaveRushBoss,
	                                              Dictionary<AttrType, float> attrDic,
	                                              LevelCharSpawner spawner = null,
	                                              bool editor = false, 
	                                              bool appear = true,
	                                              int advanceLv = 0,
	                                              Dictionary<PassiveSkillType,string> passiveSkills = null,
	                                              int weaponId = 0,
                                                  int skinId = 0,
                                                  bool addCharacter = true,
                                                  int parentCharacterId = 0,
                                                  CacheResType advTag = CacheResType.None)
	{
		return CharacterManager.Instance.CreateCharacter( oneCharacterData,
		                                                  isBoss,
		                                                  isCaveRushBoss,
		                                                  attrDic,
		                                                  spawner,
		                                                  editor, 
		                                                  appear , 
		                                                  advanceLv,
		                                                  passiveSkills,
		                                                  weaponId,
                                                          skinId,
		                                                  false,
		                                                  addCharacter, 
	                                                      parentCharacterId,
                                                          advTag);
	}

    public virtual void TriggerHitFeeling(CharacterBase character, float duration) { }

    #region Ultral Skill Effect

    private float streetChangeValue = 0.5f;
    private float changeHudAlphaValue;

    /// <summary>
    /// 绝学释放时街景变暗、HUD 变淡；退出时恢复
    /// </summary>
    /// <param name="enter"></param>
    /// <param name="changeTime"></param>
    public void UltralSkillEffect(bool enter = true, float changeTime = 0.2f)
    {
        if (enter)
        {
            StreetControl.Instance.ChangeStreetColor(Color.white, new Color(streetChangeValue, streetChangeValue, streetChangeValue, 1), changeTime);
            HudBase hud = HudManager.Instance.GetHud(HudType.HudSingle);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudBattleTest);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);

                UI2DSprite[] uiSprites = ((HudBattleTest)hud).VirtualJoystick.GetComponentsInChildren<UI2DSprite>();
                foreach(UI2DSprite ui in uiSprites)
                {
                    ui.alpha = 0.1f;
                }
            }

            hud = HudManager.Instance.GetHud(HudType.Hud3vs3);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudKOF);
            if (hud != null)
            {
                hud.SetPanelAlpha(1, changeHudAlphaValue, changeTime);
            }
        }
        else
        {
            StreetControl.Instance.ChangeStreetColor(new Color(streetChangeValue, streetChangeValue, streetChangeValue, 1), Color.white, changeTime);
            HudBase hud = HudManager.Instance.GetHud(HudType.HudSingle);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudBattleTest);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
                
                UI2DSprite[] uiSprites = ((HudBattleTest)hud).VirtualJoystick.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite ui in uiSprites)
                {
                    ui.alpha = 1f;
                }
            }

            hud = HudManager.Instance.GetHud(HudType.Hud3vs3);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            }

            hud = HudManager.Instance.GetHud(HudType.HudKOF);
            if (hud != null)
            {
                hud.SetPanelAlpha(changeHudAlphaValue, 1, changeTime);
            }
        }
    }
    #endregion

    public virtual void SetCurHealth(CharacterBase character) { }

    public virtual int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        return dmgValue;
    }

    /// <summary>
    /// The base mode adds no initial attributes and returns an empty dictionary on every call.
    /// </summary>
    public virtual Dictionary<AttrType, float> GetCharacterInitAttr(OneCharacterData oneCharacterData,
                                                                      bool isBoss,
                                                                      bool isCaveRushBoss,
                                                                      Dictionary<AttrType, float> attrDic)
    {
        return new Dictionary<AttrType, float>();
    }
}
