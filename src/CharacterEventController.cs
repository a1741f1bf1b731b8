/*
 * Receives animation-event callbacks for one character and routes them to its skill, movement,
 * animation, camera, audio and effect systems. Init must run before the events fire, since most
 * handlers read the stored character and return early when it or the needed subsystem is null. The
 * skill component chosen by OnSkillCompEvent or OnHitStop is kept in a field, exposed through
 * SkillCompCtrl, and cleared by Init and OnEndSkill. Handlers that take pipe-separated strings
 * differ: the camera shakes default only absent fields, the effect spawner needs six fields, and
 * the cooldown handler parses strictly.
 */
using UnityEngine;
using PG;
using System;

public class CharacterEventController : MonoBehaviour {

    private CharacterBase _character;
    private CameraShakeInfo _cameraShakeInfo;
    private CameraShake2Info _cameraShake2Info;
    private SkillCompController _skillCompCtrl;
    public SkillCompController SkillCompCtrl {
        get {
            return _skillCompCtrl;
        }
    }


    private string _fxName;
    private int _fxBindingType;
    private float _fxPosX;
    private float _fxPosY;
    private int _fxRotateType;
    /// <summary>
    /// The scale starts at 1 but each effect event overwrites it with its sixth field, which
    /// becomes 0 if that field does not parse.
    /// </summary>
    private float _fxScale = 1;
    private bool _needChangeMat;
    public void Init(CharacterBase character) {
        _character = character;

        if (_cameraShakeInfo == null) {
            _cameraShakeInfo = new CameraShakeInfo();
        }
        if (_cameraShake2Info == null) {
            _cameraShake2Info = new CameraShake2Info();
        }

        // Clearing the selection here means no component from an earlier skill stays selected
        // after Init.
        _skillCompCtrl = null;
    }

    public void OnSkillFlaw() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.OnSkillFlaw();
    }

    public void OnEndSkill() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _skillCompCtrl = null;

        // When the current frame equals ProxySkill's recorded trigger frame, EndSkill and the
        // action reset are skipped. The component reference above is cleared either way.
        if (Time.frameCount != ProxySkill.Instance.SkillTriggerFrameCount) {
            _character.SkillCtrl.EndSkill(true);

            _character.CharacterUnit.BeHitLevelBySkill = 0;
            _character.CurActionType = ActionType.EndSkill;
        }
    }

    public void OnEndComboLink() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.EndNormalSkillLink();
    }

    public void OnCameraShake(int index) {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        // Shakes on this event only when the component's data does not limit shaking to hits. An
        // index with no component does nothing.
        SkillCompController skillCtrl = _character.SkillCtrl.GetCompCtrlByIndex(index);
        if (skillCtrl != null) {
            if (!skillCtrl.Data.CameraShakeOnlyHit) {
                skillCtrl.TriggerCameraShake(skillCtrl.SkillData.ShakeLevel);
            }
        }
    }
    /// <summary>
    /// 震动方法1
    /// </summary>
    public void OnCameraShake1(string param) {
        var shakeTime = 0f;
        var shakeAmplitude = 0f;
        var shakeFrequency = 0f;
        var loopTimes = 1;
        var applyToCamera = false;
        int distance = 1;
        // Fields are time|amplitude|frequency|loops|applyToCamera|distance. Absent trailing fields
        // keep the defaults above, but a present field that fails to parse becomes 0 or false,
        // because TryParse writes its default on failure. For example, "0.3|2" gives time 0.3,
        // amplitude 2, frequency 0, 1 loop, applyToCamera false and distance 1.
        var splits = param.Split('|');
        if (splits.Length >= 1) {
            float.TryParse(splits[0], out shakeTime);
        }
        if (splits.Length >= 2) {
            float.TryParse(splits[1], out shakeAmplitude);
        }
        if (splits.Length >= 3) {
            float.TryParse(splits[2], out shakeFrequency);
        }
        if (splits.Length >= 4) {
            int.TryParse(splits[3], out loopTimes);
        }
        if (splits.Length >= 5) {
            bool.TryParse(splits[4], out applyToCamera);
        }
        if (splits.Length >= 6) {
            int.TryParse(splits[5], out distance);
        }
        CameraManager.Instance.ShakeScreen(shakeTime, shakeAmplitude, shakeFrequency, loopTimes, applyToCamera, distance);
    }
    /// <summary>
    /// 震动方法2
    /// </summary>
    public void OnCameraShake2(string param) {
        var shakeTime = 0f;
        var shakeAmplitude = 0f;
        var shakeFrequency = 0f;
        var loopTimes = 1;
        var applyToCamera = true;
        int shakeType = 1;
        int distance = 1;
        // Same layout as OnCameraShake1 with a shake type inserted before distance. applyToCamera
        // defaults to true here, and the type integer is cast straight to ShakeType.
        var splits = param.Split('|');
        if (splits.Length >= 1) {
            float.TryParse(splits[0], out shakeTime);
        }
        if (splits.Length >= 2) {
            float.TryParse(splits[1], out shakeAmplitude);
        }
        if (splits.Length >= 3) {
            float.TryParse(splits[2], out shakeFrequency);
        }
        if (splits.Length >= 4) {
            int.TryParse(splits[3], out loopTimes);
        }
        if (splits.Length >= 5) {
            bool.TryParse(splits[4], out applyToCamera);
        }
        if (splits.Length >= 6) {
            int.TryParse(splits[5], out shakeType);
        }
        if (splits.Length >= 7) {
            int.TryParse(splits[6], out distance);
        }
        CameraManager.Instance.ShakeScreen2(shakeTime, shakeAmplitude, shakeFrequency, loopTimes, applyToCamera, (ShakeType)shakeType, distance);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySoundByName(string name) {
        var soundRatio = 1f;

        // The volume ratio stays 1 unless a fight mode is running and a character is set. In that
        // case the mode derives the ratio from the character's transform.
        if (FightManager.Instance.CurFightMode != null && _character != null) {
            soundRatio = FightManager.Instance.CurFightMode.GetCharacterSoundVolumn(_character.transform);
        }
        AudioManager.PlaySound("Sounds/" + name, 0f, soundRatio);
    }

    /// <summary>
    /// 按索引触发技能组件
    /// </summary>
    public void OnSkillCompEvent(int which) {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        // The result is stored even when null, so OnHitStop and hit boxes see the latest choice.
        // Components flagged TriggerAtStart are not triggered here.
        _skillCompCtrl = _character.SkillCtrl.GetCompCtrlByIndex(which);

        if (_skillCompCtrl != null && !_skillCompCtrl.Data.TriggerAtStart) {
            _skillCompCtrl.Trigger();
        }

        _character.m_CurUsingSkillCompController = _skillCompCtrl;
    }

    // 是否受击的判定
    public void OnChangeBeHitLevel(int index) {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.SetBeHitLevelByIndex(index);
    }

    //连接攻击,不抓人
    public void OnLinkSkill() {
        // Collects the characters touched by this character's hit boxes and filters them, then
        // stops with a null list when none remain. Otherwise it reads the current skill's
        // LinkSkill id before OnEndSkill runs. It then freezes the animator, triggers the link
        // skill, marks this character Catching and marks every listed target Caught.
        _character.SkillCtrl.TriggerCatchCharList = _character.ColliderCtrl.GetTriggers();
        _character.SkillCtrl.FilterCatchCharacters(_character.SkillCtrl.TriggerCatchCharList);
        if (_character.SkillCtrl.TriggerCatchCharList.Count == 0) {
            _character.SkillCtrl.TriggerCatchCharList = null;
            return;
        }
        //进入抓取状态
        int linkSkillId = _character.SkillCtrl.CurSkillData.LinkSkill;
        OnEndSkill();
        if (_character.AnimaCtrl != null) {
            _character.AnimaCtrl.CanExecuteAnimEventFrame = false;
            _character.AnimaCtrl.Animator.speed = 0;
        }
        _character.SkillCtrl.TriggerSkill(linkSkillId, _character.Flipped, null, 0f);
        _character.CatchingState = CatchingStateType.Catching;
        for (int i = 0, count = _character.SkillCtrl.TriggerCatchCharList.Count; i < count; i++) {
            _character.SkillCtrl.TriggerCatchCharList[i].CatchingState = CatchingStateType.Caught;
        }
    }

    //瞬移
    public void GotoOthersPos(string param) {
        CharacterBase otherInfo = null;
        // param names a FindCharacterType, and any other value leaves the character where it is.
        // The local position is copied, so the character lands on the target's world position when
        // both share a parent.
        FindCharacterType findType = Ex.Convert2EnumType<FindCharacterType>(param);
        switch (findType) {
            case FindCharacterType.Random:
                otherInfo = CharacterManager.Instance.GetEnemyRandom(_character.CharacterType);
                break;
            case FindCharacterType.Closest:
                otherInfo = CharacterManager.Instance.GetEnemyWithClosest(_character);
                break;
            case FindCharacterType.BloodLowest:
                otherInfo = CharacterManager.Instance.GetEenmyWithLowestHealth(_character.CharacterType);
                break;
            default:
                break;
        }

        if (otherInfo != null) {
            _character.transform.localPosition = otherInfo.transform.localPosition;
        }
    }

    public void ShowLog(string test) {
        PGDebug.Log(test + "  " + Time.frameCount);
    }

    //技能伤害点开始
    //普通攻击+技能抓取
    public void OnCatchCharacters() {
        // Re-enables the animation event frames that OnLinkSkill switched off. It ends the skill
        // when there is nothing to catch.
        _character.AnimaCtrl.CanExecuteAnimEventFrame = true;
        if (_character.SkillCtrl.TriggerCatchCharList == null || _character.SkillCtrl.TriggerCatchCharList.Count == 0) {
            OnEndSkill();
            return;
        }
        _character.SkillCtrl.CatchCharacters();
    }

    /// <summary>
    /// 字符串参数：抛出坐标|速度|强制回弹
    /// </summary>
    /// <param name="param"></param>
    public void OnReleaseCaughtCharacters(string param) {
        _character.SkillCtrl.ReleaseCaughtCharacters(param);
    }

    public void OnBeCaughtAnim(string animName) {
        if (_character == null || _character.AnimaCtrl == null) {
            return;
        }

        _character.AnimaCtrl.PlayBeCaughtAnim(animName);
    }

    //同步方向
    public void SyncCaughtDir() {
        // Syncs only when the animation controller has a catch offset root.
        if (_character == null || _character.AnimaCtrl == null || _character.AnimaCtrl.GetCatchOffsetRoot() == null) {
            return;
        }

        _character.SkillCtrl.SyncCaughtDir();
    }

    public void OnChangeMoveSpeed(float value) {
        if (_character == null || _character.MoveCtrl == null) {
            return;
        }

        _character.MoveCtrl.ChangeMoveSpeed(value);
    }

    public void OnResetMoveSpeed() {
        _character.MoveCtrl.ResetMoveSpeed();
    }

    public void FlipCharacter() {
        _character.SetCharacterFlipped(!_character.Flipped);
    }

    // 隐藏影子和灯光
    public void HideShadowLight() {
        if (_character == null) {
            return;
        }

        _character.HideShadowOrLight();
    }

    public void RevertShadowLight() {
        if (_character == null) {
            return;
        }

        _character.RevertShadowOrLight();
    }

    public void OnStartFreeMove() {
        _character.MoveCtrl.CanFreeMoveWhenSkill = true;
    }

    public void OnEndFreeMove() {
        _character.MoveCtrl.CanFreeMoveWhenSkill = false;
    }

    public void OnEndLink() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.EndLink();
    }

    public void OnSkillMove(int index) {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.SkillMove(index);
    }

    public void OnSkillMove2(string moveParam) {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }
        // Skill movement is ignored while animation event frames are off, as during the frozen
        // catch that OnLinkSkill sets up.
        if (!_character.AnimaCtrl.CanExecuteAnimEventFrame) {
            return;
        }
        _character.SkillCtrl.SkillMove2(moveParam);
    }

    public void OnEndSkillMove2() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.EndSkillMove2();
    }

    public void PlaySound(int i) {
        AudioManager.PlaySound("Sounds/Weapons/Fire/Dagger_" + i, 0.1f, 1f);
    }

    //站立
    public void OnStand() {
        if (FightManager.Instance.CurFightMode == null) {
            return;
        }

        // Applies only to skills that are not IsWuGong. An active skill ends unless free movement
        // during skills is on, and with no skill in use EndSkill(false) still runs.
        if (_character != null && _character.SkillCtrl != null && _character.SkillCtrl.CurSkillData != null && !_character.SkillCtrl.CurSkillData.IsWuGong) {
            if (_character.SkillCtrl.UsingSkill()) {
                if (!_character.MoveCtrl.CanFreeMoveWhenSkill) {
                    _character.SkillCtrl.EndSkill(false);
                }
            } else {
                _character.SkillCtrl.EndSkill(false);
            }
        }
    }

    /// <summary>
    /// Expects name|binding|x|y|rotate|scale plus an optional seventh bool that selects a
    /// weapon-specific material; fewer than six fields does nothing. The effect is borrowed from
    /// the pool, kept inactive while it is scaled by scale times the character's spawner factor and
    /// placed, then activated.
    /// </summary>
    public void ______OnCreateFx(string fxNameParam) {

        var strParams = Util.GetStringArrayFromString(fxNameParam, '|');
        if (strParams == null || strParams.Length < 6) {
            return;
        }

        _fxName = strParams[0];
        int.TryParse(strParams[1], out _fxBindingType);
        float.TryParse(strParams[2], out _fxPosX);
        float.TryParse(strParams[3], out _fxPosY);
        int.TryParse(strParams[4], out _fxRotateType);
        float.TryParse(strParams[5], out _fxScale);
        if (strParams.Length < 7) {
            _needChangeMat = false;
        } else {
            bool.TryParse(strParams[6], out _needChangeMat);
        }

        Material tmpMaterial = null;
        if (_needChangeMat && _character != null && _character.WeaponCtrl != null) {
            // The path is Materials/WeaponFxMat/<weaponId>_<fxName>, so weapon 12 with effect
            // Slash gives Materials/WeaponFxMat/12_Slash.
            tmpMaterial = FxMatCacheUtils.Instance.GetMaterial(string.Format("{0}/{1}_{2}", ResourceType.Materials.ToString() + "/WeaponFxMat",
                _character.WeaponCtrl.WeaponId, _fxName));
        }
        FxBase fx = PoolManager.Instance.BorrowResource(ResourceType.Fx.ToString() + "/" + _fxName, 0, CacheResType.None, true).GetComponent<FxBase>();
        if (fx != null) {
            fx.gameObject.SetActive(false);
            fx.Init(ResourceType.Fx.ToString() + "/" + _fxName, 0, tmpMaterial);
            fx.transform.localEulerAngles = Vector3.zero;
            fx.transform.parent = _character.transform;
            var scaleVal = _fxScale;
            if (_character != null) {
				scaleVal = _character.SpawnerObjScaleFactor * scaleVal;
            }
            fx.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
            // Binding 0 parents the effect to the animation object at local offset (x, y). Rotate
            // 0 forces the x scale positive and 3 forces it negative, while 1 makes it negative
            // when flipped and 2 makes it positive when flipped. Other rotate values leave the
            // effect under the character root.
            if (_fxBindingType == 0) {//绑定
                if (_fxRotateType == 0) {
                    fx.transform.parent = _character.AnimaCtrl.transform;
                    fx.transform.localScale = new Vector3(Mathf.Abs(fx.transform.localScale.x), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 1) {
                    fx.transform.parent = _character.AnimaCtrl.transform;
                    fx.transform.localScale = new Vector3(Mathf.Abs(fx.transform.localScale.x) * (_character.Flipped ? -1 : 1), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 2) {
                    fx.transform.parent = _character.AnimaCtrl.transform;
                    fx.transform.localScale = new Vector3(Mathf.Abs(fx.transform.localScale.x) * (_character.Flipped ? 1 : -1), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 3) {
                    fx.transform.parent = _character.AnimaCtrl.transform;
                    fx.transform.localScale = new Vector3(-Mathf.Abs(fx.transform.localScale.x), fx.transform.localScale.y, fx.transform.localScale.z);
                }
                fx.transform.localPosition = new Vector3(_fxPosX, _fxPosY, 0);
            } else if (_fxBindingType == 1) {
                fx.transform.parent = null;
                if (_fxRotateType == 0) {
                    fx.transform.localScale = new Vector3(fx.transform.localScale.x * (_character.Flipped ? -1 : 1), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 1) {
                    fx.transform.localScale = new Vector3(-Mathf.Abs(fx.transform.localScale.x), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 2) {
                    fx.transform.localScale = new Vector3(Mathf.Abs(fx.transform.localScale.x), fx.transform.localScale.y, fx.transform.localScale.z);
                } else if (_fxRotateType == 3) {
                    fx.transform.localScale = new Vector3(fx.transform.localScale.x * (_character.Flipped ? 1 : -1), fx.transform.localScale.y, fx.transform.localScale.z);
                }
                fx.transform.position = _character.transform.position + new Vector3(_fxPosX * (_character.Flipped ? -1 : 1), _fxPosY, 0);
            }
            fx.gameObject.SetActive(true);
        }
    }

    public void SetCurSkillData(int skillID) {
        if (_character == null) {
            return;
        }

        if (_character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.SetCurSkillData(skillID);
    }

    public void CheckTurn() {
        if (_character == null || _character.CharacterType != CharacterType.Role) {
            return;
        }
        if (HudBattleTest.Instance == null) {
            return;
        }

        float dirX = HudBattleTest.Instance.Dir.x;
        // Only the Role character turns, following the sign of the battle HUD stick direction. A
        // near-zero x keeps the current facing, and x -0.4 sets Flipped true.
        if (Mathf.Abs(dirX) <= float.Epsilon) {
            return;
        }

        bool toLeft = dirX < 0;
        if (_character.Flipped != toLeft) {
            _character.SetCharacterFlipped(toLeft);
        }
    }

    public void OnTestGotoSkill(string str) {
        // Parsed as skillId|value|startTime but passed to PlaySkillAnim as skill, start time,
        // value. All three fields must be present.
        string[] strGroup = str.Split('|');
        int skillId = 0;
        float value = 0;
        float startTime = 0;
        int.TryParse(strGroup[0], out skillId);
        float.TryParse(strGroup[1], out value);
        float.TryParse(strGroup[2], out startTime);
        _character.AnimaCtrl.PlaySkillAnim(skillId, startTime, value);
    }

    // 技能抓取玩家开关
    public void CheckSwitchOn_SkillHitTarget() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.CheckSkillHit = true;
    }

    public void CheckSwitchOff_SkillHitTarget() {
        if (_character == null || _character.SkillCtrl == null) {
            return;
        }

        _character.SkillCtrl.CheckSkillHit = false;
    }

    /// <summary>
    /// Gates the combo-check handlers: it needs a character with a CheckCtrl and, by default, the
    /// Role type. The direction, key and key-count checks therefore apply only to the Role, while
    /// the hit, border, release, be-hit and timing checks apply to any character.
    /// </summary>
    private bool _CommonCheck(bool needRole = true) {
        if (_character == null) {
            return false;
        }

        if (needRole && _character.CharacterType != CharacterType.Role) {
            return false;
        }

        if (_character.CheckCtrl == null) {
            return false;
        }
        return true;
    }

    public void NextSkillByDir(string param) {
        if (!_CommonCheck()) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.HoldJoystick, param);
    }

    public void NextSkillByKey(string param) {
        if (!_CommonCheck()) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.JoystickAndSkillBtn, param);
    }

    public void NextSkillIfAttackTarget(string param) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.SkillHit, param);
    }

    public void NextSkillOnBorder(string param) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.HitOnBorder, param);
    }

    public void NextSkillByKeyCount(string param) {
        if (!_CommonCheck()) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.SkillKeyCount, param);
    }

    public void NextSkillByKeyRelease(string param) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.SkillKeyRelease, param);
    }

    public void NextSkillByBeAtk(string param) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.AddCheck(CheckType.SkillBeHit, param);
    }

    public void NextSkillBeginExecute(int id) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.SetCanExecute(id);
    }

    public void NextSkillEndByID(int id) {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.SetTimeOver(id);
    }

    public void CleanSkillKeyBuff() {
        // Resets the shared pending skill button to none, whichever character fired the event.
        BattleSkillBtn.CurSkillIdx = BattleSkillBtn.NONE_KEY_INDEX;
    }

    public void CleanAtkBuff() {
        if (!_CommonCheck(false)) {
            return;
        }
        _character.CheckCtrl.SkillHitCache = false;
    }

    public void CanBeHit(bool hitFlag) {
        if (_character == null) {
            return;
        }

        _character.SkillCtrl.CanBeHit(hitFlag);
    }
    public void SkillCoolDown(string param) {

        if (_character == null || _character.SkillCtrl == null || _character.SkillCtrl.SkillBtnBehaviors == null) {
            return;
        }

        SkillBtnBehaviorBase cdBehv = null;
        // An empty param restarts the current skill's button cooldown at its full MaxValue.
        // Otherwise the format is skillId|type|value: type 1 uses value as the cooldown, type 2
        // scales MaxValue by value, and any other type keeps MaxValue. With MaxValue 10, "5|2|0.5"
        // gives 5. These fields use Parse, so malformed or missing ones throw instead of
        // defaulting.
        if (string.IsNullOrEmpty(param)) {
            if (_character.SkillCtrl.CurSkillData != null) {
                _character.SkillCtrl.SkillBtnBehaviors.TryGetValue(_character.SkillCtrl.CurSkillData.Id, out cdBehv);
            }
            if (cdBehv != null) {
                cdBehv.TriggerSkillSuccess(cdBehv.MaxValue);
            }
        } else {
            string[] skilParams = param.Split('|');
            int skillId = int.Parse(skilParams[0]);
            int type = int.Parse(skilParams[1]);
            float value = float.Parse(skilParams[2]);

            _character.SkillCtrl.SkillBtnBehaviors.TryGetValue(skillId, out cdBehv);
            if (cdBehv != null) {
                float cd = cdBehv.MaxValue;
                if (type == 1) {
                    cd = value;
                } else if (type == 2) {
                    cd = cdBehv.MaxValue * value;
                }

                cdBehv.TriggerSkillSuccess(cd);
            } else {
                Debug.LogError("技能CD触发失败, 参数: " + param);
            }

        }

    }

	public void OnHitStop(int which) {
		if (_character == null || _character.SkillCtrl == null) {
			return;
		}

		// This replaces the same stored component that OnSkillCompEvent sets, before the hit stop
		// starts.
		_skillCompCtrl = _character.SkillCtrl.GetCompCtrlByIndex(which);
		if (_skillCompCtrl != null) {
			HitStopController.Instance.PlayHitStop(_skillCompCtrl);
		}
	}

	/// <summary>
	/// 波动
	/// </summary>
	/// <param name="offset">参数格式：wavespeed|wavelifetime|waveamplitude|waverange|trangename</param>
	private Vector3 _waveTemp;
	public void OnShockWave(string offset) {
        if (FightManager.Instance.CurFightMode == null) {
            return;
        }

        // Shock wave and radial blur go to the fight mode with the raw parameter string and this
        // character, and do nothing outside a fight.
        FightManager.Instance.CurFightMode.OnShockWave(offset, _character);
    }

	public void OnBlurRadial(string offset) {
        if (FightManager.Instance.CurFightMode == null) {
            return;
        }

        FightManager.Instance.CurFightMode.OnBlurRadial(offset, _character);
    }

	/// <summary>
	/// 雷迪安径向模糊结束
	/// </summary>
	public void OnBlurRadialFinish() {
		// Turns the radial blur filter off directly through the camera manager, even when no fight
		// mode exists.
		CameraManager.Instance.SetCameraFilter (CameraFilterType.BlurRadial, false, -1f);
	}


	/// <summary>
	/// 焦点模糊
	/// </summary>
	public void OnBlurFocus() {
	}


}
