/*
 * Binds one on-screen skill button to a character's skill slot. Init stores the HUD, character and
 * SkillData, loads the icon through RefreshUI, and links the button to the character's
 * SkillBtnBehaviorBase for that skill id, whose CoolDown flag gates casting. Taps, presses and the
 * bound key all pass through Invoke_Skill, which checks lock, enable, pause and dying state before
 * TriggerSkill asks the character's network controller to cast. Releasing only flags matching
 * SkillKeyRelease checks. The normal-skill callbacks rotate _curSkillId through the character's
 * normal-skill list, so the next cast uses the next linked skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillBtn : MonoBehaviour
{
    /// <summary>
    /// Shared by every button instance. It starts at NONE_KEY_INDEX and TriggerSkill sets it to a
    /// button's KeyIdx once cooldown allows a cast, before the network call's result is known.
    /// </summary>
    public static int CurSkillIdx = NONE_KEY_INDEX;

    public const int NONE_KEY_INDEX = -2;

    public const int NORMAL_KEY_INDEX = 0;

    /// <summary>
    /// Slot index compared with CheckSkillKeyCount.KeyIdx and
    /// CheckSkillKeyRelease.CurCheckSkillBtnIndex, so those checks can target this particular
    /// button.
    /// </summary>
    public int KeyIdx;

    /// <summary>
    /// Polled every frame in Update; pressing this key acts like a tap on the button.
    /// </summary>
    public KeyCode KeyCode;

    /// <summary>
    /// Id actually sent to the network controller. After Init it can differ from the id Init set,
    /// because the normal-skill callbacks rotate it.
    /// </summary>
    private int _curSkillId;

    private SkillData _skillData;

    public SkillData SkillData { get { return _skillData; } }

    private bool _normalSkill;

    /// <summary>
    /// When false, Invoke_Skill does nothing and RefreshUI tints the icon black.
    /// </summary>
    private bool _enable = true;

    private CharacterBase _character;

    public CharacterBase Character { get { return _character; } set { _character = value; } }

    private HudBattleTest _manager;

    public UI2DSprite IconTexture;

    public UI2DSprite cooldownmask;

    public UI2DSprite FxCD;

    public TweenAlpha FxCDTweenAlpha;

    public GameObject UtrlSkillCDRoot;

    public UILabel cooltime;

    public UIPlaySound SoundClip;

    public Animation TouchEffect;


    private SkillBtnBehaviorBase _skillBtnBehavior;

    public SkillBtnBehaviorBase SkillBtnBehavior { get { return _skillBtnBehavior; } set { _skillBtnBehavior = value; } }

    private bool _pressingSkill = false;

    public bool Enable { get { return _enable; } }

    private bool _tempBool;

    /// <summary>
    /// Accumulates only while _skillCorrect is true; SkillCorrect clears that flag once this
    /// reaches 0.1 seconds.
    /// </summary>
    private float _skillCorrectTiming = 0;
    private bool _skillCorrect = false;

    public UltralBtnDisplay UltralBtnDisplay;

    public GameObject LockObj;

    /// <summary>
    /// Separate from _enable: SetBtnUnlock(false) clears it, which blocks Invoke_Skill and shows
    /// LockObj.
    /// </summary>
    private bool _unlock = true;

    /// <summary>
    /// Also forwards the flag to the current behavior so its state matches the button.
    /// </summary>
    public void SetEnable(bool enable)
    {
        _enable = enable;

        if (_skillBtnBehavior != null)
        {
            _skillBtnBehavior.SetEnable(_enable);
        }
    }

    /// <summary>
    /// skillData must be non-null because its Id is read right away. A null character keeps the
    /// previously assigned one, but _character must be set by the time the behavior lookup runs.
    /// </summary>
    public void Init(HudBattleTest manager, CharacterBase charactter, bool normalSkill, SkillData skillData, bool forceUnlock = true)
    {
        _manager = manager;
        if (FxCD != null)
        {
            if (!FxCD.gameObject.activeSelf) FxCD.gameObject.SetActive(true);
            // The effect is parked off-screen at x=10000 rather than deactivated, so it stays
            // active and PlayFxWhenSkillCanUse only has to move it back to the origin.
            FxCD.transform.localPosition = new Vector3(10000, 0, 0);
        }
        if (TouchEffect != null)
            TouchEffect.gameObject.SetActive(false);
        if (UtrlSkillCDRoot != null)
        {
            if (!UtrlSkillCDRoot.active) 
                UtrlSkillCDRoot.gameObject.SetActive(true);
            UtrlSkillCDRoot.transform.localPosition = new Vector3(10000, 0, 0);
        }
        if (cooltime != null )
        {
            if (!cooltime.gameObject.activeSelf) cooltime.gameObject.SetActive(true);
        }

        if (charactter != null)
        {
            _character = charactter;
        }
        SetEnable(true);
        _normalSkill = normalSkill;

        _skillData = skillData;
        _curSkillId = _skillData.Id;

        RefreshUI();
        gameObject.SetActive(true);

        // Detaches the previous behavior from this button before taking a new one, so the old
        // behavior no longer points here.
        if (_skillBtnBehavior != null)
        {
            _skillBtnBehavior.ManagerUI = null;
        }

        // The behavior is looked up by skill id in the character's SkillCtrl, so that id must be
        // present there.
        _skillBtnBehavior = _character.SkillCtrl.SkillBtnBehaviors[_curSkillId];
        _skillBtnBehavior.SetManagerUI(this);

        _skillBtnBehavior.Init(_skillData, false);

        if (this.UltralBtnDisplay != null)
        {
            this.UltralBtnDisplay.Init(this._skillBtnBehavior);
        }

        // With forceUnlock false, the lock state from earlier SetBtnUnlock calls is kept.
        if (forceUnlock)
        {
            SetBtnUnlock(true);
        }

        InitSkillCorrect();
    }

    /// <summary>
    /// With no SkillData the button is hidden, but the method still runs on. The icon folder
    /// depends on IsWuGong, and only skills that are not IsWuGong copy the icon onto the cooldown
    /// mask.
    /// </summary>
    public void RefreshUI()
    {
        if (_skillData == null)
        {
            gameObject.SetActive(false);
        }

        if (_skillData != null && !string.IsNullOrEmpty(_skillData.IconName))
        {
            Sprite sprite = null;
            if (!_skillData.IsWuGong)
            {
                sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/$Skill/" + _skillData.IconName, false);
            }
            else
            {
                sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/WuGong/$Icon/" + _skillData.IconName, false);
            }
            IconTexture.sprite2D = sprite;
            if (!_skillData.IsWuGong)
            {
                cooldownmask.sprite2D = sprite;
            }
        }

        // Only the disabled case touches the icon colour here.
        if (!_enable)
        {
            IconTexture.color = Color.black;
        }

    }

    /// <summary>
    /// Guards run in this order: lock, enable, button-pause in single-test mode, missing character,
    /// dying character. Any of them returns without casting.
    /// </summary>
    public void Invoke_Skill()
    {
        if (!_unlock)
        {
            return ;
        }

        if (!_enable)
        {
            return;
        }

        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType ==  FightModeType.SingleTest && (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.FightMode.FightRunningType == FightRunningType.FightBtnPause)
        {
            return; //战斗暂停了按钮不计时
        }
        if (_character == null)
        {
            return;
        }
        //如果主角DIE了 技能不可用
        if (this._character.OneCharacterData.CharacterState.Equals(CharacterState.Dying))
        {
            return;
        }



        // After a successful cast of an IsWuGong skill, when FightGuide reports that no cooldown
        // is needed, the HUD switches to the next WuGong skill.
        if (TriggerSkill())
        {
            if (_skillData.IsWuGong && !FightGuide.Instance.IsWuGongNeedCD())
            {
                _manager.ChangeNextWuGong(true);
            }
        }
    }

    /// <summary>
    /// Sets the shared ProxySkill.PressingSkill flag so that OnRoleNormalSkillMove keeps re-casting
    /// while the button is held, then casts once immediately.
    /// </summary>
    public void Invoke_PressSkill()
    {
        ProxySkill.Instance.PressingSkill = true;
        Invoke_Skill();
    }

    public void Invoke_ReleaseSkill()
    {
        ReleaseSkill();
    }

    /// <summary>
    /// Clears the pressing flag first, so OnRoleNormalSkillMove stops chaining casts.
    /// </summary>
    public void ReleaseSkill()
    {
        ProxySkill.Instance.PressingSkill = false;
        OnReleaseSkill_CheckControl();
    }

    /// <summary>
    /// Only the first SkillKeyRelease check aimed at this KeyIdx gets KeyRelease = 1; any later
    /// matching checks are left untouched. It reads the Character property, so _character must be
    /// set.
    /// </summary>
    private void OnReleaseSkill_CheckControl()
    {
        List<CheckInfo> skillReleaseControlList = Character.CheckCtrl.GetCheckInfo(CheckType.SkillKeyRelease);
        if (skillReleaseControlList != null && skillReleaseControlList.Count > 0)
        {
            for (int i = 0, count = skillReleaseControlList.Count; i < count; i++)
            {
                CheckSkillKeyRelease controlParam = skillReleaseControlList[i].CheckParam as CheckSkillKeyRelease;
                if (controlParam != null && this.SkillData != null && controlParam.CurCheckSkillBtnIndex == this.KeyIdx)
                {
                    controlParam.KeyRelease = 1;
                    break;
                }
            }
        }
    }


    private void InitSkillCorrect()
    {
        this._skillCorrect = false;
    }

    /// <summary>
    /// Called every frame from Update.
    /// </summary>
    private void SkillCorrect()
    {
     
        if (this._skillCorrect == true)
        {
            this._skillCorrectTiming += Time.deltaTime;

            if (this._skillCorrectTiming >= 0.1f)
            {
                _skillCorrect = false;
                return;
            }

      
        }
    }

    /// <summary>
    /// Returns true only when the network controller accepted the cast. Cooldown is read from the
    /// behavior keyed by _skillData.Id, while the cast itself uses _curSkillId.
    /// ConfigManager.SkillTest bypasses the cooldown check.
    /// </summary>
    private bool TriggerSkill()
    {
        if(!ProxySkill.Instance.OnStartSkillByRole)
        {
            return false;
        }

        if (FightManager.Instance.CurFightMode != null 
            && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause)
        {
            return false; //暂停的时候红技能不可以使用
        }
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.IsUltralSkillUI)
        {
            return false;
        }

        if (!_character.SkillCtrl.SkillBtnBehaviors[_skillData.Id].CoolDown || ConfigManager.Instance.SkillTest)
        {
            CurSkillIdx = this.KeyIdx;

            if (Character != null && Character.CheckCtrl != null)
            {
                // Each SkillKeyCount check whose KeyIdx matches this button has its controller's
                // count raised by one. This happens before the cast result is known.
                List<CheckInfo> skillKeyCountList = Character.CheckCtrl.GetCheckInfo(CheckType.SkillKeyCount);
                if (skillKeyCountList != null && skillKeyCountList.Count > 0)
                {
                    for (int i = 0, count = skillKeyCountList.Count; i < count; i++)
                    {
                        CheckSkillKeyCount keyCountParam = skillKeyCountList[i].CheckParam as CheckSkillKeyCount;
                        if (keyCountParam != null && keyCountParam.KeyIdx == this.KeyIdx)
                        {
                            keyCountParam.Contrller.SkillKeyCount += 1;
                        }
                    }
                }
            }
            
            // Facing comes from the HUD's SkillFlipped when the HUD controls move direction;
            // otherwise it comes from the character's own Flipped.
            if (_manager.IsControlMoveDir)
            {
                _tempBool = _character.NetWorkCtrl.TriggerSkill(_curSkillId, _manager.SkillFlipped, null);
            }
            else
            {
                _tempBool = _character.NetWorkCtrl.TriggerSkill(_curSkillId, _character.Flipped, null);
            }

            // Only a successful non-normal skill broadcasts ROLE_NORMAL_SKILL_END with the
            // character's UserId. Normal skills rely on the link callbacks below to swap ids
            // instead.
            if (_tempBool && !_character.SkillCtrl.IsNormalSkill(this._curSkillId))//普通技能走替换的流程
            {
                
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), _character.OneCharacterData.UserId);
                
            }



            //春节活动
            if (_curSkillId == 50002)
            {
                // These counters for three specific skill ids are bumped on every attempt that
                // passed cooldown, whether or not _tempBool is true.
                Singleton<ProxyNewYear>.Instance.AddUseJueXueYiYangZhiCount(1);
            }
            else if (_curSkillId == 50005)
            {
                Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.UseJueXueJiuYingCount, 1);
            }
            else if (_curSkillId == 50007)
            {
                Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.UseJueXueDuGuCount, 1);
            }

            return _tempBool;
        }
        
        
        return false;
    }

    /// <summary>
    /// Resets the button to the first normal skill in the character's list and reloads its
    /// SkillData from DataManager. With an empty list nothing changes.
    /// </summary>
    public void OnRoleNormalSkillEnd()
    {
        List<SkillData> normalSkillDatas = _character.SkillCtrl.NormalSkillDatas();

        if (normalSkillDatas.Count > 0)
        {
            _curSkillId = normalSkillDatas[0].Id;
            _skillData = Ex.GetObject(DataManager.SkillData, _curSkillId);
        }

    }

    /// <summary>
    /// Re-casts while the shared pressing flag is set, so holding the button chains casts.
    /// </summary>
    public void OnRoleNormalSkillMove()
    {

        if (ProxySkill.Instance.PressingSkill)
        {
            Invoke_Skill();
        }
    }

    /// <summary>
    /// Moves to the skill after skillId in the normal-skill list, wrapping around at the end. For
    /// example, with ids [A,B,C], skillId B gives C and skillId C gives A. If skillId is absent
    /// nothing changes. The loop continues after a match, so when skillId appears twice the later
    /// match decides.
    /// </summary>
    public void  OnRoleNormalSkillEndLink(int skillId)
    {
        List<SkillData> normalSkillDatas = _character.SkillCtrl.NormalSkillDatas();

        for (int i = 0; i < normalSkillDatas.Count; i++)
        {
            if (normalSkillDatas[i].Id == skillId)
            {
                if (i < normalSkillDatas.Count - 1)
                {

                    _curSkillId = normalSkillDatas[i + 1].Id;
                    _skillData = Ex.GetObject(DataManager.SkillData, _curSkillId);
                  
                }
                else
                {
                    _curSkillId = normalSkillDatas[0].Id;
                    _skillData = Ex.GetObject(DataManager.SkillData, _curSkillId);
                }
            }
        }

    }


    public void NotifySkillCanUse()
    {
        //通知 技能可用的事件  
        PlayFxWhenSkillCanUse();
    }

    /// <summary>
    /// Moves FxCD back from its parked position, restarts the alpha tween from its beginning and
    /// plays the sound. Each step is skipped when its component is unassigned.
    /// </summary>
    public void PlayFxWhenSkillCanUse()
    {
        if (FxCD == null)
        {
            return; //如果没有挂载UI组件，直接return
        }
        FxCD.transform.localPosition = Vector3.zero;
        if (FxCDTweenAlpha != null)
        {
            FxCDTweenAlpha.enabled = true;
            FxCDTweenAlpha.ResetToBeginning();
        }

        if (SoundClip != null)
        {
            SoundClip.Play();
        }
    }


    /// <summary>
    /// If the animation is already playing, it is stopped and restarted so every touch shows it
    /// from the start.
    /// </summary>
    public void PlayEffectWhenTouch()
    {
        if (TouchEffect != null)
        {
            if (!TouchEffect.isPlaying)
            {
                TouchEffect.gameObject.SetActive(true);
                TouchEffect.Play();
            }
            else
            {
                TouchEffect.Stop();
                TouchEffect.Play();
            }
        }

    }



    private void Update()
    {
        if (Input.GetKeyDown(KeyCode))
        {
            Invoke_Skill();
        }

        SkillCorrect();
    }

    /// <summary>
    /// Passing true unlocks the button; the lock overlay is refreshed immediately.
    /// </summary>
    public void SetBtnUnlock(bool enable)
    {
        this._unlock = enable;
        UpdateBtnLockDisplay();
    }

    public void UpdateBtnLockDisplay()
    {
        if (this.LockObj != null)
        {
            this.LockObj.SetActive(!this._unlock);
        }
    }



}
