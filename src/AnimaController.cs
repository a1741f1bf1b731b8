/*
 * Drives a character's sprite animation and tinting. The first Init caches the Animator and every
 * child SpriteRenderer. State names are picked per current normal skill type from
 * SkillDataAnimaInfos and are mostly played on Animator layer 1. ShowColor, ResetSpriteColor and
 * Damage kill running DOTween tweens on each sprite and scale every target color by _colorRate;
 * ChangeColorCallback reports completion and records the shown color so repeated requests for the
 * same color can be skipped. Death breakup enables the Gravity pieces, disables the Animator and
 * chains two color fades before the caller's callback runs. Init must run before the play or color
 * methods, since they read _character and _allSprites.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// Anima controller.
/// </summary>
public class AnimaController : MonoBehaviour
{
    public Transform m_CatchRoot;
    public Transform m_CatchOffsetRoot;

    //------------------------ Public ------------------------
    public Animator Animator
    {
        get { return this._animator; }
    }

    public CharacterBase Character
    {
        get { return this._character; }
    }

    public SpriteRenderer[] AllSprites
    {
        get { return this._allSprites; }
    }

    /// <summary>
    /// Only stored and read through this property; it starts true and Init sets it true again.
    /// </summary>
    public bool CanExecuteAnimEventFrame
    {
        get { return m_CanExecuteAnimEvent; }
        set {  m_CanExecuteAnimEvent = value; }
    }

    /// <summary>
    /// Sets the gravity position.
    /// </summary>
    [ContextMenu("Set Gravity Position")]
    private void _InitGravityPos()
    {
        // Editor context-menu helper: copies each Gravity's current local position into
        // GravityInitPoss at the same index, which Init later restores; GravityInitPoss needs at
        // least as many entries as Gravitys.
        for (int i = 0, imax = this.Gravitys.Count; i < imax; ++i)
        {
            this.GravityInitPoss[i] = this.Gravitys[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Init the specified myChar.
    /// </summary>
    /// <param name="character">My char.</param>
    /// <param name="needFight">If set to <c>true</c> need fight.</param>
    public void Init(CharacterBase character, bool needFight = true)
    {
        this.CanExecuteAnimEventFrame = true;
        _character = character;//将Character类指向该脚本的GameObject物体
        _onceCallback = false;
        // Animator and sprite lookups happen on the first Init only; later Inits reuse the cached
        // arrays.
        InitOnlyOnce();
        // Resets the hit-animation alternation so the next PlayBeAttackAnim plays BeAttack_1.
        _beAttackSwap = false;
       // Because _onceCallback was just cleared, the same-color guard in ShowColor cannot skip, so
       // the sprites are set to scaled white at once and ChangeColorCallback runs immediately.
       ShowColor( 0, 1, Color.white, Color.white, 0, null, needFight);
        // Puts every Gravity piece back at its recorded start position and disables it, undoing a
        // previous PlayDieBreak; indices of Gravitys and GravityInitPoss must match.
        for (int i = 0; i < this.Gravitys.Count; ++i)
        {
            this.Gravitys[i].transform.localPosition = this.GravityInitPoss[i];
            this.Gravitys[i].enabled = false;
        }
        this._needFight = needFight;
    }

    private void InitOnlyOnce()
    {
        if (_initOnlyOnce)
        {
            return;
        }
        this._animator = GetComponent<Animator>();
        // Passing true includes inactive children, so sprites hidden now are still tinted later.
        this._allSprites = GetComponentsInChildren<SpriteRenderer>(true);

        if (null != this._allSprites)
        {
            for (int i = 0; i < this._allSprites.Length; ++i)
            {
                // _colorRate is taken from the red channel of the first active sprite; a red of
                // 0.8 makes later white targets (0.8, 0.8, 0.8, 1). If no sprite is active it
                // stays 1.
                if (this._allSprites[i].gameObject.activeSelf)
                {
                    this._colorRate = this._allSprites[i].color.r;
                    break;
                }
            }
        }
        _initOnlyOnce = true;
    }

    /// <summary>
    /// 角色第一帧为空，为了保证变身在外显示，将出现以后再打开animator方法特此处理
    /// update中都加一个判断，对每个角色在主界面中的第一帧进行播放Animatior，以免出现动画不播放的bug
    /// </summary>
    public void OnAppear()
    {
        // Update enables the Animator on the next frame and clears the flag, so each OnAppear
        // enables it once.
        _enableAnimatorOnUpdate = true;
    }

    private void Update()
    {
        if (_enableAnimatorOnUpdate)
        {
            _animator.enabled = true;
            _enableAnimatorOnUpdate = false;
        }
    }

    /// <summary>
    /// Tints all sprites toward endColor with RGB scaled by _colorRate and alpha unscaled. With
    /// interval 0 the color is set at once and ChangeColorCallback runs before returning. Otherwise
    /// each sprite starts at scaled startColor and tweens to the target over interval after delay,
    /// with times Yoyo loops; times 2 goes to the target and back to startColor.
    /// </summary>
    public void ShowColor(float interval, int times, Color startColor, Color endColor, float delay = 0, TweenCallback showColorCallback = null , bool force = false)
    {
        _targetColor = new Color(endColor.r * _colorRate, endColor.g * _colorRate, endColor.b * _colorRate, endColor.a);

        // Skipped when the target equals the color recorded by the last completed change and at
        // least one completion has happened, unless force is set.
        if (this._lastShownColor == _targetColor && _onceCallback && force == false)
        {
            return;
        }

        this._tempColor = _targetColor;
        // A null callback keeps the one stored by an earlier call, so that earlier callback runs
        // again when this change completes.
        if (null != showColorCallback)
        {
            this._showColorCallback = showColorCallback;
        }
        // _index counts non-null sprites so only the first of them gets OnComplete;
        // ChangeColorCallback therefore fires once per change, not once per sprite.
        _index = -1;
        for (int i = 0; i < _allSprites.Length; ++i)
        {
            if (this._allSprites[i] == null)
            {
                continue;
            }
            
            // Killing without completing stops a running tween on this sprite so it cannot
            // overwrite the new color or fire an old completion.
            this._allSprites[i].DOKill(false);
            _index++;
            if (interval == 0)
            {
                this._allSprites[i].color = this._tempColor;
            }
            else
            {
                this._allSprites[i].color = new Color(startColor.r * _colorRate ,startColor.g * _colorRate ,startColor.b * _colorRate ,startColor.a);;
                if(_index == 0)
                {
                this._allSprites[i].DOColor(this._tempColor,interval)      // 变成原色
                    .SetDelay(delay)
                    .SetLoops(times, LoopType.Yoyo)
                    .OnComplete(ChangeColorCallback);

                }else
                {
                    this._allSprites[i].DOColor(this._tempColor, interval)      // 变成原色
                        .SetDelay(delay)
                        .SetLoops(times, LoopType.Yoyo);
                }

            }
        }
        if (interval == 0)
        {
           ChangeColorCallback();
        }
    }
  

    /// <summary>
    /// Runs the stored callback, then records _tempColor as the shown color and sets _onceCallback;
    /// together these let ShowColor and ResetSpriteColor skip repeated same-color requests. The
    /// callback stays stored after it runs.
    /// </summary>
    public void ChangeColorCallback()
    {
        if (null != _showColorCallback)
        {
            _showColorCallback();
        }
        this._lastShownColor = this._tempColor;
        _onceCallback = true;
    }

    /// <summary>
    /// Returns sprites to scaled white, either instantly (duration 0, completion called
    /// synchronously) or by a tween from their current colors. It shares the same-color guard and
    /// the stored callback with ShowColor, so the last ShowColor callback also fires when this
    /// completes.
    /// </summary>
    public void ResetSpriteColor(float duration = 0.2f ,bool force = false)
    {
        _targetColor = new Color(1 * _colorRate, 1 * _colorRate, 1 * _colorRate, 1);
        if (this._lastShownColor == _targetColor&& _onceCallback && force == false)
        {
            return;
        }


        this._tempColor = _targetColor;
        _index = -1;
        for (int i = 0; i < _allSprites.Length; ++i)
        {
            if (this._allSprites[i] == null)
            {
                continue;
            }
            this._allSprites[i].DOKill(false);
            _index++;
            if (duration == 0)
            {
                this._allSprites[i].color = this._tempColor;
            }
            else
            {
                if (_index == 0)
                {
                    this._allSprites[i].DOColor(this._tempColor, duration).OnComplete(ChangeColorCallback);
                }else
                {
                    this._allSprites[i].DOColor(this._tempColor, duration);
                }
            }
        }
        if (duration == 0)
        {
            ChangeColorCallback();
        }
    }

    /// <summary>
    /// Damage the specified interval and changeMat.
    /// </summary>
    /// <param name="interval">Interval.</param>
    /// <param name="changeMat">If set to <c>true</c> change mat.</param>
    public void Damage(float interval = 0.5f, bool changeMat = false)
    {
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }

        if (!changeMat)
        {
            if (_character.CharacterData.IsObstacle)
            {
                this._tempColor = new Color(2.35294117647059f * _colorRate, 2.35294117647059f * _colorRate, 2.35294117647059f * _colorRate, 1);
            }
            else
            {
                // If the first sprite already shows _tempColor, the call returns without killing
                // tweens, leaving the pending restore from an earlier flash in place. _tempColor
                // is whatever the last ShowColor, ResetSpriteColor or obstacle hit left in it.
                if (null != _allSprites && _allSprites.Length > 0 && null != _allSprites[0] && _allSprites[0].color == _tempColor)
                {
                    return;
                }

                for (int i = 0; i < this._allSprites.Length; ++i)
                {
                    if (this._allSprites[i] == null)
                    {
                        continue;
                    }
                    this._allSprites[i].DOKill(false);
                    this._allSprites[i].color = this._tempColor;
                    // A zero-length tween with a delay acts as a timed snap back to scaled white;
                    // with the default interval of 0.5 the flash lasts half a second.
                    this._allSprites[i].DOColor(new Color(1 * _colorRate, 1 * _colorRate, 1 * _colorRate, 1), 0).SetDelay(interval);
                }
            }
        }
        else
        {
            // Both materials are loaded on first use and cached for later hits.
            if (null == m_LightningMat)
            {
                m_LightningMat = Resources.Load<Material>("Materials/Fight/GanDianMat");
            }
            if (null == m_DefaultMat)
            {
                m_DefaultMat = Resources.Load<Material>("Materials/Fight/CharacterDefault");
            }
            // If any sprite already carries the lightning material, an earlier swap is still
            // active and the call returns, so no second restore timer is started.
            for (int i = 0, imax = _allSprites.Length; i < imax; ++i)
            {
                if (_allSprites[i].sharedMaterial == m_LightningMat)
                {
                    return;
                }
            }
            Color tempWhiteColor = new Color(1 * _colorRate, 1 * _colorRate, 1 * _colorRate, 1);
            for (int i = 0; i < this._allSprites.Length; ++i)
            {
                if (this._allSprites[i] == null)
                {
                    continue;
                }
                this._allSprites[i].DOKill(false);
                this._allSprites[i].color = tempWhiteColor;
                // Reading and assigning sharedMaterial avoids the per-renderer copy that
                // Renderer.material creates, which would be a different object and make the
                // equality checks against m_LightningMat fail.
                string _spriteName = this._allSprites[i].sharedMaterial.name;
                // Only sprites on one of the two default materials whose GameObject name is not in
                // m_NotChangeMatSpriteNameArr are swapped.
                if (_spriteName == "Sprites-Default" || _spriteName == "CharacterDefault")
                {
                    if (!KGFUtility.ContainsItem<string>(m_NotChangeMatSpriteNameArr, _allSprites[i].name))
                    {
                        this._allSprites[i].sharedMaterial = m_LightningMat; //这里必须是 sharedMaterial
                    }                    
                }
            }
            // After interval every sprite still on the lightning material gets m_DefaultMat, which
            // is CharacterDefault even if the sprite started on Sprites-Default.
            GameRunningData.Instance.Timer(interval, () => {
                for (int i = 0; i < this._allSprites.Length; ++i)
                {
                    if (this._allSprites[i] == null)
                    {
                        continue;
                    }
                    if (this._allSprites[i].sharedMaterial == m_LightningMat)
                    {
                        this._allSprites[i].sharedMaterial = m_DefaultMat; //这里必须是 sharedMaterial
                    }
                }
                return;
            });
        }
    }

    /// <summary>
    /// GameObject names of sprites that keep their material during the lightning hit effect.
    /// </summary>
    private string[] m_NotChangeMatSpriteNameArr = new string[] {"Shadow", "Zhuan", "Bottom", "AttackRange", "Early warning_01", "DuQi" };

    /// <summary>
    /// Plaies the skill anim.
    /// </summary>
    /// <param name="skillIndex">Skill index.</param>
    /// <param name="transitionDuration">Transition duration transition时 判断走路的最后一帧是够能加入跳出逻辑.</param>
    /// <param name="nomalizedTime">Nomalized time.</param>
    public void PlaySkillAnim(int skillIndex, float transitionDuration = 0, float nomalizedTime = 0)
    {
        // Plays state "Skill_" plus the index on layer 1; index 3 gives "Skill_3". Nothing plays
        // without a character or data, when the data has no animation, or while Dying.
        if (null == this._character)
        {
            return;
        }
        if (this._character.CharacterData == null)
        {
            return;
        }
        if (!this._character.CharacterData.HaveAnimation)
        {
            return;
        }
        if (this._character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        _animator.speed = 1.0f;
        _animator.StopPlayback();
        // Zero transition jumps straight to nomalizedTime; otherwise CrossFade blends over
        // transitionDuration into that normalized time.
        if (transitionDuration == 0)
        {
            _animator.Play("Skill_" + skillIndex, 1, nomalizedTime);
        }
        else
        {
            _animator.CrossFade("Skill_" + skillIndex , transitionDuration, 1, nomalizedTime);
        }
    }

    /// <summary>
    /// Plaies the die anim.
    /// </summary>
    public void PlayDieAnim()
    {
        // Speed is reset before the active check, so it applies even when nothing plays.
        _animator.speed = 1.0f;
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        _animator.Play("Die", 1);
        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip);
        }
    }


    /// <summary>
    /// 播放指定名字动画
    /// </summary>
    /// <param name="anim"></param>
    public void PlayAnim(string anim)
    {
        _animator.speed = 1.0f;
        // With no character the animation still plays; only an inactive character blocks it.
        if (_character != null && !_character.gameObject.activeSelf)
        {
            return;
        }
        _animator.Play(anim);
    }

    /// <summary>
    /// Plaies the be attack anim.
    /// </summary>
    public void PlayBeAttackAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }

        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        _animator.speed = 1.0f;
        // Flipping before Play alternates BeAttack_1 and BeAttack_2 on consecutive hits.
        _beAttackSwap = !_beAttackSwap; 
        _animator.Play("BeAttack_" + (_beAttackSwap ? 1 : 2));

        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip);
        }
    }

    /// <summary>
    /// Plaies the moving anim.
    /// </summary>
    public void PlayMovingAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }

        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        _animator.speed = 1.0f;

        // The state is started only when layer 1 is not already in it, so repeated calls don't
        // restart the walk cycle; the speed is then set to the move controller's default on every
        // call.
        string animName = GetMovingAnimName();
        if (!IsPlayingName(1, animName))
        {
            _animator.Play(animName, 1);
            _character.CurActionType = ActionType.Move;
        }
        _animator.speed = this.Character.MoveCtrl.DefaultMoveAnimSpeed;
    }

    /// <summary>
    /// 通知动画速度发生变化
    /// </summary>
    public void NotifyChangeAnimaSpeed(bool changeFlag = false)
    {
        if (changeFlag)
        {
            _animator.speed = this.Character.MoveCtrl.DefaultMoveAnimSpeed;
        }
    }

    /// <summary>
    /// Plaies the stand anim.
    /// </summary>
    public void PlayStandAnim(float transitionDuration = 0)
    {
        if (null == _character)
        {
            return;
        }
        // While a skill is in use and free movement during skills is allowed, the stand animation
        // is not forced.
        if (_character.UsingSkill() && _character.MoveCtrl.CanFreeMoveWhenSkill)
        {
            return;
        }
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        if (!_character.gameObject.activeSelf)
        {
            return;
        }
        // For the GameObject named YangGuo, leaving the moving state goes through MovingToStand,
        // and the move controller's MoveToStand runs unless a scale effect is playing or the
        // character is catching.
        if ( this.gameObject.name == "YangGuo")
        {

            if (IsPlayingName(1, GetMovingAnimName()))
            {

                _animator.Play("MovingToStand", 1);
                _animator.speed = 1.0f;
                if (!WuGongPlayEffectManager.Instance.IsPlayingWuGongScaleEffect && _character.CatchingState == CatchingType.None)
                {
                    _character.MoveCtrl.MoveToStand();
                }
            }
            else
            {
                _animator.Play(GetStandAnimName(), 1);
                _animator.speed = 1.0f;

            }
        }
        else
        {
            _animator.Play(GetStandAnimName(), 1);
            _animator.speed = 1.0f;
        }
        // Idle is recorded on every path that reaches here, including the MovingToStand case.
        _character.CurActionType = ActionType.Idle;
    }

    public bool IsPlayingName(int layer, string name)
    {
        // Layers beyond the Animator's layer count return false instead of querying
        // GetCurrentAnimatorStateInfo.
        if (layer >= _animator.layerCount)
        {
            return false;
        }
        if (_animator.GetCurrentAnimatorStateInfo(layer).IsName(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plaies the flying anim.
    /// </summary>
    public void PlayFlyingAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1.0f;
        // Flying always restarts from normalized time 0.
        _animator.Play("Flying", 1, 0);
    }

    /// <summary>
    /// Plaies the stand to fly anim.
    /// </summary>
    public void PlayStandToFlyAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1.0f;
        _animator.Play("StandToFly", 1, 0);
    }

    /// <summary>
    /// Plaies the lay anim.
    /// </summary>
    public void PlayLayAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1.0f;
        _animator.Play("Lay", 1);
    }

    /// <summary>
    /// Plaies the get up anim.
    /// </summary>
    public void PlayGetUpAnim()
    {
        if (!_character.CharacterData.HaveAnimation)
        {
            return;
        }
        _animator.speed = 1.0f;
        _animator.Play(GetGetUpAnimName(), 1);
    }

    /// <summary>
    /// Sets the default material.
    /// </summary>
    /// <param name="materialName">Material name.</param>
    public void SetDefaultMaterial(string materialName)
    {
        if (this._allSprites == null)
        {
            return;
        }
        // One material instance, copied from the loaded TransparentColored material, is created
        // once and shared by every replaced sprite.
        if (null == this._tmpMaterial)
        {
            this._tmpMaterial =
                new Material(
                    GameRunningData.Instance.Load(ResourceType.Materials + "/" + "TransparentColored", CacheResType.None)
                        as Material);
        }
        for (int i = 0; i < this._allSprites.Length; ++i)
        {
            // In the Level scene a null entry triggers a re-fetch of the renderers and a recursive
            // pass over the new array, after which this loop stops; elsewhere null entries are
            // skipped.
            if (this._allSprites[i] == null)
            {
                if (Application.loadedLevelName == SceneName.Level.ToString())
                {
                    this._allSprites = GetComponentsInChildren<SpriteRenderer>(true);
                    SetDefaultMaterial(string.Empty);
                    break;
                }
                continue;
            }
            // Only sprites without a material or still on Sprites-Default get the shared material.
            if (this._allSprites[i].sharedMaterial == null || this._allSprites[i].sharedMaterial.name == "Sprites-Default")
            {
                this._allSprites[i].sharedMaterial = this._tmpMaterial; //这里必须是 sharedMaterial
            }
        }
    }


    /// <summary>
    /// Plaies the die anim.
    /// </summary>
    /// <param name="dir">Gravity force direction.</param>
    /// <param name="flipped">If set to <c>true</c> flipped.</param>
    public void PlayDieBreak(Gravity.GravityForceDirection dir, bool flipped, Gravity.GravityCallBack callback = null, float breakRate = 1.0f)
    {
        // Each Gravity piece is enabled and launched from the character's plane height, or 0
        // without a character; the Animator is then stopped and disabled.
        float planePosY = 0;
        if (this._character != null)
        {
            planePosY = this._character.PlanePosY;
        }
        else
        {
            planePosY = 0;
        }
        foreach ( var v in this.Gravitys)
        {
            v.enabled = true;
            v.PlayRandom(planePosY,dir, null, null, flipped, breakRate);
        }

        if (this._character != null)
        {
            _animator.StopRecording();
            _animator.StopPlayback();
            this._animator.enabled = false;
            // Fade chain: 0.5 s from white to black at 0.8 alpha, then BreakCallback1 fades to
            // transparent over 0.25 s after a 1 s delay, then DieBreakCallback runs the callback.
            // Force bypasses the same-color guard.
            this._character.AnimaCtrl.ShowColor(0.5f, 1, new Color(1,1,1,1), new Color(0, 0, 0, 0.8f), 0, BreakCallback1, true);
        }
        AudioManager.PlaySound(AudioManager.DeadBreakPath, 0.1f);
        // The break effect is borrowed from the pool once and reused on later deaths, placed at
        // the character's x and z on the plane height and restarted at normalized time 0.
        if (this._breakFx == null)
        {
            this._breakFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/$MonsterDie/MonsterDie").GetComponent<FxBase>();
        }

        if (this._breakFx != null)
        {
            this._breakFx.gameObject.SetActive(true);
            this._breakFx.Init(ResourceType.Fx + "/$MonsterDie/MonsterDie");
            this._breakFx.transform.localEulerAngles = Vector3.zero;
            this._breakFx.transform.position = new Vector3(this._character.transform.position.x,planePosY, this._character.transform.position.z);
            this._breakFx.transform.localScale = new Vector3(1, 1, 1);
            
            var _animaComponet = this._breakFx.gameObject.GetComponentInChildren<Animator>();
            
            if (_animaComponet != null)
            {
                _animaComponet.Play("MonsterDie", 0, 0.0f);
            }
        }

        // Storing the callback after starting the fade works because both fades are tweens that
        // complete on later frames.
        this._callback = callback;
    }

    private void BreakCallback1()
    {
        _character.AnimaCtrl.ShowColor(0.25f, 1, new Color(0, 0, 0, 0.8f), new Color(0, 0, 0, 0), 1f, DieBreakCallback , true); 
       
    }


    /// <summary>
    /// Runs the stored callback once and clears it, so a repeated completion does not call it
    /// twice.
    /// </summary>
    public void DieBreakCallback()
    {
        if (null != this._callback)
        {
            this._callback();
            this._callback = null;
        }
    }

    /// <param name="weaponId"></param>
    public void OnEquipWeapon(int weaponId)
    {
        // Re-fetches the renderers so tints and material swaps include those present after
        // equipping.
        _allSprites = GetComponentsInChildren<SpriteRenderer>(true);
        ChangeEffColor(weaponId);
    }

    public void ChangeEffColor(int weaponId)
    {
        // Runs once per controller: after a successful change, later weapons do not change effect
        // materials.
        if (_hasChange)
        {
            return;
        }
        if (EffRenders1 == null || EffRenders1.Length == 0)
        {
            return;
        }
        WeaponData data = DataManager.WeaponData.GetObject(weaponId);
        if (data == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(data.EffectMat))
        {
            return;
        }
        // EffectMat is split on '|': "A|B" loads WeaponMat/A under the materials folder for
        // EffRenders1 and WeaponMat/B for EffRenders2.
        string[] strs = Util.GetStringArrayFromString(data.EffectMat, '|');
        if (strs != null && strs.Length >= 1)
        {
            _effMat1 = strs[0];
        }
        if (strs != null && strs.Length >= 2)
        {
            _effMat2 = strs[1];
        }
        _loadPath = ResourceType.Materials + @"/WeaponMat";
        _path = _loadPath + "/" + _effMat1;
        Material mat = GameRunningData.Instance.Load(_path, CacheResType.None) as Material;
        for (int i = 0; i < EffRenders1.Length; ++i)
        {
            if (EffRenders1[i])
            {
                EffRenders1[i].sharedMaterial = mat;
            }
        }
        _path = _loadPath + "/" + _effMat2;
        mat = GameRunningData.Instance.Load(_path, CacheResType.None) as Material;
        for (int i = 0; i < EffRenders2.Length; ++i)
        {
            if (EffRenders2[i])
            {
                EffRenders2[i].sharedMaterial = mat;
            }
        }
        _hasChange = true;
    }

    public string GetStandAnimName()
    {
        // Uses the first SkillDataAnimaInfos entry matching the current normal skill type; with an
        // empty list or no match it falls back to "Stand".
        if (this.SkillDataAnimaInfos.Count == 0)
        {
            return "Stand";
        }
        for (int i = 0; i < this.SkillDataAnimaInfos.Count; ++i)
        {
            if (this.SkillDataAnimaInfos[i].SkillDataType == this._character.SkillCtrl.CurNormalSkillDataType)
            {
                return this.SkillDataAnimaInfos[i].StandAnimName;
            }
        }
        return  "Stand";
    }
    /// <summary>
    /// Same lookup as GetStandAnimName; isInvert appends "Invert", so an entry named "Run" gives
    /// "RunInvert".
    /// </summary>
    public string GetMovingAnimName(bool isInvert = false)
    {
        if (this.SkillDataAnimaInfos.Count == 0)
        {
            if (isInvert)
            {
                return "MovingInvert";
            }
            return "Moving";
        }
        
        for (int i = 0; i < this.SkillDataAnimaInfos.Count; ++i)
        {
            if (this.SkillDataAnimaInfos[i].SkillDataType == this._character.SkillCtrl.CurNormalSkillDataType)
            {
                if (isInvert)
                {
                    return this.SkillDataAnimaInfos[i].MovingAnimName + "Invert";
                }
                return this.SkillDataAnimaInfos[i].MovingAnimName;
            }
        }
        if (isInvert)
        {
            return "MovingInvert";
        }
        return "Moving";
    }

    /// <summary>
    /// Returns the first clip currently playing on layer 1 whose name contains clipName as a
    /// substring, or null.
    /// </summary>
    public AnimationClip GetMovingAnimationClip(string clipName)
    {
        var animName = this.GetMovingAnimName();
        var clips = this.Animator.GetCurrentAnimatorClipInfo(1);   
        if (clips == null)
        {
            return null;
        }
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].clip.name.Contains(clipName))
            {
                return clips[i].clip;
            }
            
        }
        return null;
      
    }

    /// <summary>
    /// Same lookup for the get-up state, defaulting to "GetUp".
    /// </summary>
    public string GetGetUpAnimName()
    {
        if (this.SkillDataAnimaInfos.Count == 0)
        {
            return "GetUp";
        }
        for (int i = 0; i < this.SkillDataAnimaInfos.Count; ++i)
        {
            if (this.SkillDataAnimaInfos[i].SkillDataType == this._character.SkillCtrl.CurNormalSkillDataType)
            {
                return this.SkillDataAnimaInfos[i].GetUpAnimName;
            }
        }
        return "GetUp";
    }
    public void OnChangeWponState(SkillDataType preSkillDataType ,SkillDataType curSkillDataType)
    {
    }

    public Transform GetCatchRoot()
    {
        return this.m_CatchRoot;
    }

    public Transform GetCatchOffsetRoot()
    {
        return this.m_CatchOffsetRoot;
    }

    public void PlayBeCaughtAnim(string animName)
    {
        // Plays animName from its start on layer 1 for every character this one has caught,
        // skipping those without animation data; it reaches their Animator fields directly.
        if (this._character.SkillCtrl.FinallyCatchCharList == null)
        {
            return;
        }
        CharacterBase tarChar = null;
        for (int i = 0 , imax = this._character.SkillCtrl.FinallyCatchCharList.Count; i < imax; ++i)
        {
            tarChar = this._character.SkillCtrl.FinallyCatchCharList[i];
            if (!tarChar.CharacterData.HaveAnimation)
            {
                continue;
            }
            if (tarChar.AnimaCtrl._animator != null)
            {
                tarChar.AnimaCtrl._animator.speed = 1.0f;
                tarChar.AnimaCtrl._animator.Play(animName, 1, 0);
            }
        }
    }

    public void ResetCatchingRoot()
    {
        this.m_CatchRoot.localEulerAngles = Vector3.zero;
    }

    public void ResetCatchingOffsetRoot()
    {
        //调用这一行是因为，要有确切位置，否则会影响投抛过程中角色的朝向
        this.m_CatchOffsetRoot.localPosition = Vector3.zero;
        // The negative x scale mirrors the offset root horizontally.
        this.m_CatchOffsetRoot.localScale = new Vector3(-1, 1, 1);
        //调用这一行是因为，要有确切角度，否则会影响投抛过程中角色的朝向
        this.m_CatchOffsetRoot.localRotation = Quaternion.identity;
    }

    //------------------------ Private ------------------------

    /// <summary>
    /// 角色的Animator
    /// </summary>
    private Animator _animator;

    /// <summary>
    /// 当前执行播放动画指向的角色对象
    /// </summary>
    private CharacterBase _character;

    /// <summary>
    /// SpirteRender渲染器
    /// </summary>
    private SpriteRenderer[] _allSprites;

    /// <summary>
    /// 是否需要战斗
    /// </summary>
    private bool _needFight;

    /// <summary>
    /// Set by InitOnlyOnce so the component lookups happen only once.
    /// </summary>
    private bool _initOnlyOnce;

    private CardData _tempData;
    private Material m_DefaultMat;
    private Color _curColor;
    private bool _enableAnimatorOnUpdate;           //角色第一帧为空，为了保证变身在外显示，将出现以后再打开animator方法特此处理
 
    private Color _targetColor;
    /// <summary>
    /// True once any color change has completed; cleared by Init.
    /// </summary>
    private bool _onceCallback;
    private TweenCallback _showColorCallback;

    private Material m_LightningMat;

    /// <summary>
    /// Damage:为了实现“受击时角色抖动”，播放技能时isBeatAttack的index在0，1两个值之间切换
    /// </summary>
    private bool _beAttackSwap;

    /// <summary>
    /// Material for change sprite's material
    /// </summary>
    private Material _tmpMaterial;
    /// <summary>
    /// The gravitys.
    /// </summary>
    public List<Gravity> Gravitys;

    /// <summary>
    /// The callback.
    /// </summary>
    private Gravity.GravityCallBack _callback;



    /// <summary>
    /// The gravity init poss.
    /// </summary>
    public List<Vector3> GravityInitPoss;

    /// <summary>
    /// The _break fx.
    /// </summary>
    private FxBase _breakFx;

    /// <summary>
    /// The eff rend ers1.
    /// </summary>
    public SpriteRenderer[] EffRenders1;
    /// <summary>
    /// The eff rend ers2.
    /// </summary>
    public SpriteRenderer[] EffRenders2;
    private string _effMat1;
    private string _effMat2;
    /// <summary>
    /// Set after a weapon's effect materials are applied; blocks further changes.
    /// </summary>
    private bool _hasChange;
    private string _loadPath;
    private string _path;
    /// <summary>
    /// Per-skill-type state names; the first entry whose type matches the current normal skill type
    /// wins.
    /// </summary>
    public List<SkillDataAnimaInfo>  SkillDataAnimaInfos; 

	/// <summary>
	/// 是否能播放动画帧时间，作用是屏蔽其他挂靠到自身对象上animator动画
	/// </summary>
	private bool m_CanExecuteAnimEvent = true;

    /// <summary>
    /// Red channel of the first active sprite at first Init; multiplies the RGB of every target
    /// color.
    /// </summary>
    private float _colorRate = 1f;
    /// <summary>
    /// Target of the current color change, also used as the flash color by Damage.
    /// </summary>
    private Color _tempColor = Color.white;
    /// <summary>
    /// Color recorded when the last change completed, used by the same-color skip.
    /// </summary>
    private Color _lastShownColor = Color.white;
    /// <summary>
    /// Number of non-null sprites seen so far minus one during a color pass; 0 marks the sprite
    /// that carries OnComplete.
    /// </summary>
    private int _index = -1;
}


[System.Serializable]
/// <summary>
/// Skill data anima info.
/// </summary>
public class SkillDataAnimaInfo
{
    /// <summary>
    /// Key compared with the character's current normal skill type.
    /// </summary>
    public SkillDataType SkillDataType;
    public string StandAnimName;
    public string MovingAnimName;
    public string GetUpAnimName;
}
