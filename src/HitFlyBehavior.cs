/*
 * Throws a hit character along a gravity arc and carries it through landing, lying and getting up.
 * TriggerAnim converts the current fly type using height, and TriggerFlyType starts the Gravity
 * component with a force and gravity taken from the skill. _TriggerGravity then works out the
 * horizontal speed so the landing x respects the skill's maximum offset. On landing, Gravity calls
 * TouchPlane, which starts a floor attack or lays the character down; Update waits
 * _layOverToGetUpTime before getting up and ends the behaviour once the get-up animation is over.
 * Reset does not clear CurHitFlyType, only End does, so a new hit on an airborne or lying
 * character continues from its current type.
 */
using DG.Tweening;
using UnityEngine;

public class HitFlyBehavior : HitBehaviorBase
{
    /// <summary>
    /// 屏幕边缘判定的偏移
    /// </summary>
    public const float SCREEN_EDGE_TRIGGER_OFFSET_X = 0f;
    /// <summary>
    /// 空气墙触发瞬间的偏移
    /// </summary>
    public const float AIR_WALL_TRIGGER_OFFSET_X = 0f;

    /// <summary>
    /// 起身计时
    /// </summary>
    float _getUpTiming = 0f;
    /// <summary>
    /// 躺下计时
    /// </summary>
    float _layOverTiming = 0f;
    /// <summary>
    /// 躺下到起身的间隔
    /// </summary>
    float _layOverToGetUpTime = 0.7f;
    /// <summary>
    /// 是否结束躺下了，要做起身表演
    /// </summary>
    bool _layOver = false;
    /// <summary>
    /// 击飞类型
    /// </summary>
    HitFlyType _hitFlyType;
    /// <summary>
    /// 碰到屏幕边缘的回调
    /// </summary>
    protected System.Action<EdgeAttackType, int> _finalTouchScreenCallback;
    /// <summary>
    /// 准备起身的回调
    /// </summary>
    public Callback ReadyGetUpCallback;

    /// <summary>
    /// 击飞类型
    /// </summary>
    public HitFlyType CurHitFlyType
    {
        get
        {
            return _hitFlyType;
        }
        set
        {
            _hitFlyType = value;
        }
    }

    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Reset()
    {
        base.Reset();
        _getUpTiming = 0f;
        _layOverTiming = 0f;
        _layOver = false;
        _hitBehaviorType = HitBehaviorType.HitFlyBehavior;
    }

    public override bool CanTrigger(SkillCompController skillCompCtrl)
    {
        // Without skill data the default force is used, so the behaviour can always trigger; with
        // data it needs either a horizontal force or a vertical parameter string.
        if (skillCompCtrl == null ||
            skillCompCtrl.Data == null)
        {
            return true;
        }
        if (skillCompCtrl.Data.HitFlyParamX == 0f &&
            string.IsNullOrEmpty(skillCompCtrl.Data.HitFlyParamY))
        {
            return false;
        }
        return true;
    }

    public override bool Trigger(int attackUserId, int characterId, SkillCompController skillCompCtrl, bool isSrcChar = true)
    {
        // 击中的时候，也可能马上死亡，做一次保护，马上结束这次击飞行为
        if (!base.Trigger(attackUserId, characterId, skillCompCtrl, isSrcChar))
        {
            End(false);
            return false;
        }
        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);
        // Y and scale limits are lifted for the flight and come back at get-up or End; the
        // air-wall limit is lifted only when the skill has a screen-edge skill, and it comes back
        // when the get-up finishes.
        _character.MoveCtrl.NeedLimitPositionY = false;
        _character.MoveCtrl.NeedLimitScale = false;
        if (skillCompCtrl != null &&
            skillCompCtrl.Data.ScreenEdgeSkillID != 0)
        {
            _character.MoveCtrl.NeedLimitAirWallPos = false;
        }
        return true;
    }

    /// <summary>
    /// 根据被攻击的对象距离地面的高度获取飞行类型
    /// </summary>
    /// <returns></returns>
    HitFlyType _GetFlyTypeByHeight(CharacterBase defChar)
    {
        float planePosY = defChar.PlanePosY;
        // A height above the plane below the configured threshold counts as low air; anything
        // else, including exactly the threshold, counts as upper air.
        if (defChar.transform.position.y - planePosY < ConfigManager.Instance.m_TestUpperHeightThreshold)
        {
            return HitFlyType.LowAir;
        }
        return HitFlyType.UpperAir;
    }

    public override void TriggerAnim()
    {
        PG.PGDebug.LogError("老的当前击飞状态类型: " + CurHitFlyType.ToString());
        base.TriggerAnim();
        TriggerFlyType();

        // 播放受击音频
        if (_character.BeAttackClip != null)
        {
            AudioManager.PlaySound(_character.BeAttackClip, 1f);
        }
    }

    /// <summary>
    /// 根据高度更改真实飞行类型
    /// </summary>
    void _UpdateFlyTypeWithHeight()
    {
        // StandToFly and the two air types are re-read from the current height; None, Lay and the
        // get-up types pass through unchanged.
        if (CurHitFlyType == HitFlyType.StandToFly || CurHitFlyType == HitFlyType.LowAir || CurHitFlyType == HitFlyType.UpperAir)
        {
            CurHitFlyType = _GetFlyTypeByHeight(_character);
        }
    }
    /// <summary>
    /// 结束
    /// </summary>
    public override void End(bool autoEnd)
    {
        if (_character.Gravity != null)
        {
            _character.Gravity.enabled = false;
        }
        // Clearing the type means the next hit starts again from None, that is, a launch from
        // standing.
        CurHitFlyType = HitFlyType.None;

        _character.MoveCtrl.NeedLimitPositionY = true;
        _character.MoveCtrl.NeedLimitScale = true;
        base.End(autoEnd);
    }

    /// <summary>
    /// 计算飞行力度
    /// </summary>
    /// <returns></returns>
    Vector2 _CalculateFlyForce(HitFlyType curFlyType, SkillCompController skillCompCtrl)
    {
        // The x force carries the hit direction, and the y force is picked by fly type from
        // HitFlyParamYArr; without a skill, a fixed force of 3 along the hit direction and 2
        // upward is used.
        Vector2 flyForce = Vector2.one;
        if (skillCompCtrl != null)
        {
            float hitFlyParamY = _GetValueByFlyTypeFromArr(curFlyType, skillCompCtrl.Data.HitFlyParamYArr);
            flyForce = new Vector2(skillCompCtrl.Data.HitFlyParamX * _hitDir, hitFlyParamY);
        }
        else
        {
            flyForce = new Vector2(3 * _hitDir, 2);
        }
        return flyForce;
    }

    /// <summary>
    /// 获得初始高度偏移
    /// </summary>
    /// <param name="curFlyType"></param>
    /// <returns></returns>
    float _GetInitHeightOffset(HitFlyType curFlyType, CharacterBase defChar)
    {
        // Returns 0 without a skill or with fewer than four entries; otherwise it returns the
        // entry for the fly type, raised if needed so the start point is not below the plane.
        // Example: at y 1 over a plane at 0, an offset of -3 becomes -1.
        if (_skillCompCtrl == null) return 0f;
        float[] initFlyHeightArr = _skillCompCtrl.Data.HitFlyInitHeightArr;
        if (initFlyHeightArr == null || initFlyHeightArr.Length < 4) return 0f;
        float retValue = _GetValueByFlyTypeFromArr(curFlyType, initFlyHeightArr);
        // 做一次保底，保证角色掉落不会无限向下
        float planePosY = defChar.PlanePosY;
        if (defChar.transform.position.y + retValue < planePosY)
        {
            retValue = planePosY - defChar.transform.position.y;
        }
        return retValue;
    }

    float _GetValueByFlyTypeFromArr(HitFlyType curFlyType, float[] floatArr)
    {
        float retValue = 0f;
        // Entries are ordered StandToFly, Lay, LowAir, UpperAir; any other type uses the first
        // entry, and a null or short array yields 0.
        if (floatArr == null || floatArr.Length < 4) return retValue;
        switch (curFlyType)
        {
            case HitFlyType.StandToFly:
                retValue = floatArr[0];
                break;
            case HitFlyType.Lay:
                retValue = floatArr[1];
                break;
            case HitFlyType.LowAir:
                retValue = floatArr[2];
                break;
            case HitFlyType.UpperAir:
                retValue = floatArr[3];
                break;
            default:
                retValue = floatArr[0];
                break;
        }
        return retValue;
    }

    /// <summary>
    /// 计算当前落地时间
    /// </summary>
    /// <param name="v0y">表示初速度。</param>
    /// <param name="gravity">表示物体所受的重力。</param>
    /// <param name="height">表示物体所在的高度。</param>
    /// <returns>倾斜抛地时间</returns>
    float _CalculateFallToFloorTime(float v0y, float gravity, float height)
    {
        // Solves height + v0y·t + ½·gravity·t² = 0 and returns the larger root, the moment the arc
        // comes back down to the plane. Example: v0y 2, gravity -9.8 and height 0 give roots 0 and
        // about 0.41, so 0.41 is returned.
        float retVal = 0;

        float v0 = v0y;
        float vt = -v0y;
        float a = -gravity;
        float s = -height;

        if (v0y == 0 && gravity == 0)
        {
            Debug.LogError("返回时间为0");
            return 0;
        }

        float A = 0.5f * a;
        float B = vt;
        float C = s;

        float delta = Mathf.Pow(B, 2f) - 4 * A * C;

        // No real root means the arc never reaches the plane, so 0 is logged and returned.
        if (delta < 0)
        {
            Debug.LogError("返回时间为0");
            return 0;
        }

        float time1 = (-B + Mathf.Sqrt(delta)) / (2 * A);
        float time2 = (-B - Mathf.Sqrt(delta)) / (2 * A);

        retVal = Mathf.Max(time1, time2);

        return retVal;
    }

    void _CalculateSpeedX(
        Vector2 flyForce,
        float gravity,
        float height,
        out float speedX,
        out float totalOffsetX)
    {
        // Without a skill, or when the fall time is 0, these defaults stand: no horizontal speed
        // and an offset of 10000.
        speedX = 0f;
        totalOffsetX = 10000;
        if (_skillCompCtrl == null)
        {
            return;
        }
        // 注意：修改为取比较的角色的当前角色位置
        float oldSrcPosX = _isSrcChar ? (_attackCharacter != null ? _attackCharacter.GetPlanePosition2D().x : _character.GetPlanePosition2D().x) : _character.SrcCharAtkPlanePos.x;
        // The cap origin is the attacker's x for the source character, and for others it is the
        // attacker position saved by the source trigger; the fall time comes from the launch
        // force, the gravity and the start height.
        float timeForFloat = _CalculateFallToFloorTime(flyForce.y, gravity, height);

        if (_skillCompCtrl != null && _skillCompCtrl.Data.Id == 153062)
        {
            Debug.Log(string.Format("击飞时间是: {0}，flyForce.y: {1} gravity: {2}  height: {3}", timeForFloat, flyForce.y, gravity, height));
        }

        // futurePosUnclampedOffsetX is where the full flight would land; curPosOffset is the cap,
        // HitFlyMaxOffsetX beyond the cap origin along the hit direction.
        float originOffsetX = flyForce.x * timeForFloat;
        float curPosOffset = oldSrcPosX + _hitDir * _skillCompCtrl.Data.HitFlyMaxOffsetX;
        float futurePosUnclampedOffsetX = this._character.GetPlanePosition2D().x + originOffsetX;
        float oldCharacterPosX = _character.GetPlanePosition2D().x;
        // 最终计算出来的偏移X
        float finalPosX = oldSrcPosX;
        float futurePosOffsetX = oldCharacterPosX;
        // LimitOffset only stops the landing x from passing the cap in the direction of travel,
        // and 99 keeps the full landing x; the remaining branches clamp the cap into the span
        // between the current x and the full landing x, as hit-back does.
        if (_skillCompCtrl.Data.HitFlyMaxOffsetType == FlyMaxOffsetType.LimitOffset)
        {
            futurePosOffsetX = futurePosUnclampedOffsetX;
            if (flyForce.x > 0)
            {
                if (futurePosOffsetX > curPosOffset)
                {
                    futurePosOffsetX = curPosOffset;
                }
            }
            else
            {
                if (futurePosOffsetX < curPosOffset)
                {
                    futurePosOffsetX = curPosOffset;
                }
            }
        }
        // 偏移数据为99，或单纯后退为绝对退后，直接赋值
        else if (Mathf.Abs(_skillCompCtrl.Data.HitFlyMaxOffsetX) == 99f)
        {
            futurePosOffsetX = futurePosUnclampedOffsetX;
        }
        else if (_skillCompCtrl.Data.HitFlyParamX > 0)
        {
            if (_hitDir > 0)
            {
                if (curPosOffset < oldCharacterPosX)
                    futurePosOffsetX = oldCharacterPosX;
                else if (curPosOffset < futurePosUnclampedOffsetX)
                    futurePosOffsetX = curPosOffset;
                else
                    futurePosOffsetX = futurePosUnclampedOffsetX;
            }
            else
            {
                if (curPosOffset < futurePosUnclampedOffsetX)
                    futurePosOffsetX = futurePosUnclampedOffsetX;
                else if (curPosOffset < oldCharacterPosX)
                    futurePosOffsetX = curPosOffset;
                else
                    futurePosOffsetX = oldCharacterPosX;
            }
        }
        else
        {
            if (_hitDir > 0)
            {
                if (curPosOffset < futurePosUnclampedOffsetX)
                    futurePosOffsetX = futurePosUnclampedOffsetX;
                else if (curPosOffset < oldCharacterPosX)
                    futurePosOffsetX = curPosOffset;
                else
                    futurePosOffsetX = oldCharacterPosX;
            }
            else
            {
                if (curPosOffset < oldCharacterPosX)
                    futurePosOffsetX = oldCharacterPosX;
                else if (curPosOffset < futurePosUnclampedOffsetX)
                    futurePosOffsetX = curPosOffset;
                else
                    futurePosOffsetX = futurePosUnclampedOffsetX;
            }
        }

        if (Mathf.Abs(timeForFloat) < float.Epsilon)
        {
            return;
        }

        // 限制偏移类型时，使用默认X轴飞行速度
        totalOffsetX = futurePosOffsetX - oldCharacterPosX;
        // With LimitOffset the horizontal speed stays the skill's own x force and the limit is
        // carried only by totalOffsetX; otherwise the speed covers the offset in exactly the fall
        // time. Example with another offset type: character at 0, attacker at -1 (direction 1),
        // HitFlyParamX 3, fall time 0.5 and max offset 2 give a full landing at 1.5 and a cap at
        // 1, so the offset is 1 and the speed 2.
        if (_skillCompCtrl.Data.HitFlyMaxOffsetType == FlyMaxOffsetType.LimitOffset)
        {
            speedX = _skillCompCtrl.Data.HitFlyParamX * _hitDir;
        }
        else
        {
            speedX = totalOffsetX / timeForFloat;
        }
    }

    /// <summary>
    /// 逻辑
    /// </summary>
    public override void Update()
    {
        // While the body is fixed, gravity is paused and none of the timers below advance; gravity
        // resumes on the first free frame.
        if (_character.FixedBody)
        {
            if (_character.Gravity != null)
            {
                _character.Gravity.Pause = true;
            }
            return;
        }
        if (_character.Gravity != null)
        {
            _character.Gravity.Pause = false;
        }
        base.Update();
        if (CurHitFlyType == HitFlyType.GetUping)
        {
            _getUpTiming += Time.deltaTime;
            // The get-up ends only after at least 0.3 seconds and once layer 1 is no longer
            // playing GetUp; the air-wall limit returns here and the behaviour ends itself.
            if (_getUpTiming >= 0.3f && !_character.AnimaCtrl.IsPlayingName(1, "GetUp"))
            {
                _character.MoveCtrl.NeedLimitAirWallPos = true;
                _character.CurActionType = ActionType.Idle;
                End(true);
            }
        }

        if (_layOver)
        {
            _layOverTiming += Time.deltaTime;
            if (_layOverTiming >= _layOverToGetUpTime)
            {
                // The ready-to-get-up callback fires once and is cleared, even when the character
                // is dying.
                if (ReadyGetUpCallback != null)
                {
                    ReadyGetUpCallback();
                    ReadyGetUpCallback = null;
                }

                // A dying character keeps _layOver set and never gets up here.
                if (_character.OneCharacterData.CharacterState != CharacterState.Dying)
                {
                    _TriggerToNoRealFlyType(HitFlyType.GetUp);

                    _layOver = false;

                    // 解除躺地无敌状态  
                    if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.TouchPlaneToInvincible(_character))
                    {
                        // When the fight mode grants landing invincibility and the floating value
                        // has reached the forced-landing value, a 3.5-second invincibility buff
                        // with no delay is sent as a request in SEND mode or added directly in
                        // SINGLE mode.
                        if (_character.CharacterUnit.FloatingValue >= _character.CharacterUnit.ForceLandingValue)
                        {
                            BuffInvincibleParam buffInvincibleParam = new BuffInvincibleParam();
                            //buff 延迟0秒
                            buffInvincibleParam.DelayTime = 0;
                            //buff 存在3.5s
                            buffInvincibleParam.BuffTime = 3.5f;
                            if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
                            {
                                ReqAddBuff reqAddBuff = new ReqAddBuff();
                                reqAddBuff.UserId = new int[] { _character.OneCharacterData.UserId };
                                reqAddBuff.CharacterId = new int[] { _character.CharacterData.Id };
                                reqAddBuff.BuffType = (int)BuffType.BuffInvincible;
                                reqAddBuff.BuffParam = buffInvincibleParam.ToString();
                                reqAddBuff.SendMessage();
                            }
                            else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
                            {
                                _character.AddBuff(BuffType.BuffInvincible, buffInvincibleParam, _character, 1);
                            }
                        }
                    }
                    // The floating value is reset on every get-up, whether or not the buff was
                    // granted.
                    _character.CharacterUnit.ResetFloatingValue();
                }
            }
        }
    }

    HitFlyType _GetToFlyType(HitFlyType oldFlyType)
    {
        // None launches from standing, airborne and lying types are re-read from height, and the
        // get-up types or any other type count as low air.
        switch (oldFlyType)
        {
            case HitFlyType.None:
                return HitFlyType.StandToFly;
            case HitFlyType.StandToFly:
            case HitFlyType.LowAir:
            case HitFlyType.UpperAir:
            case HitFlyType.Lay:
                return _GetFlyTypeByHeight(_character);
            case HitFlyType.GetUp:
            case HitFlyType.GetUping:
            default:
                return HitFlyType.LowAir;
        }
    }

    void _TriggerToNoRealFlyType(HitFlyType toFlyType)
    {
        CurHitFlyType = toFlyType;
        switch (toFlyType)
        {
            // Lying starts the lay timer that Update uses to trigger the get-up, and turns gravity
            // off so the body stays on the floor.
            case HitFlyType.Lay:
                _character.CurActionType = ActionType.Lay;
                _character.AnimaCtrl.PlayLayAnim();
                _layOverTiming = 0f;
                _layOver = true;

                if (_character != null && _character.Gravity != null)
                {
                    _character.Gravity.enabled = false;
                }
                break;
            case HitFlyType.GetUp:
                _character.CurActionType = ActionType.GetUping;
                // GetUp moves straight on to GetUping, the state whose timer Update watches.
                CurHitFlyType = HitFlyType.GetUping;
                _character.AnimaCtrl.PlayGetUpAnim();
                // 角色生成恢复Y轴强制
                _character.MoveCtrl.NeedLimitPositionY = true;
                _character.MoveCtrl.NeedLimitScale = true;

                if (FightManager.Instance.CurFightMode != null)
                {
                    FightManager.Instance.CurFightMode.OnGetUp(_character);
                }
                _getUpTiming = 0f;
                break;
            case HitFlyType.GetUping:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 触发飞行类型
    /// </summary>
    public void TriggerFlyType()
    {
        // 先根据高度计算真实飞行类型
        _UpdateFlyTypeWithHeight();

        Vector2 flyForce = Vector2.zero;
        float oldPlanePosY = 0f;
        float gravity = -9.8f;
        float initHeightOffset = 0f;
        // Force, plane height, start offset and gravity come from the type before conversion; for
        // the get-up types they keep the defaults set just above.
        if (CurHitFlyType == HitFlyType.None ||
            CurHitFlyType == HitFlyType.StandToFly ||
            CurHitFlyType == HitFlyType.Lay ||
            CurHitFlyType == HitFlyType.LowAir ||
            CurHitFlyType == HitFlyType.UpperAir)
        {
            flyForce = _CalculateFlyForce(CurHitFlyType, _skillCompCtrl);
            oldPlanePosY = _character.PlanePosY;
            initHeightOffset = _GetInitHeightOffset(CurHitFlyType, _character);
            if (_skillCompCtrl != null)
            {
                // The per-character AddFlyGravity is added to the skill's gravity.
                gravity = _skillCompCtrl.Data.HitFlyParamGravity + _character.CharacterUnit.AddFlyGravity;
            }
        }

        HitFlyType curFlyType = CurHitFlyType;
        // 转化飞行类型
        HitFlyType toFlyType = _GetToFlyType(curFlyType);
        CurHitFlyType = toFlyType;
        // The screen-edge callback is handed to Gravity only when the skill names a screen-edge
        // skill.
        if (_skillCompCtrl == null || _skillCompCtrl.Data.ScreenEdgeSkillID == 0)
        {
            _finalTouchScreenCallback = null;
        }
        else
        {
            _finalTouchScreenCallback = _TouchEdge;
        }

        // Only StandToFly and the two air types start a new arc; every other type is handled
        // without gravity.
        switch (toFlyType)
        {
            case HitFlyType.StandToFly:
                if (_character.Gravity != null)
                    _TriggerGravity(oldPlanePosY, initHeightOffset, flyForce, gravity, _finalTouchScreenCallback);
                _character.AnimaCtrl.PlayStandToFlyAnim();
                break;
            case HitFlyType.LowAir:
                _character.CurActionType = ActionType.BeHitFlyLow;

                if (_character.Gravity != null)
                    _TriggerGravity(oldPlanePosY, initHeightOffset, flyForce, gravity, _finalTouchScreenCallback);
                _character.AnimaCtrl.PlayFlyingAnim();
                break;
            case HitFlyType.UpperAir:
                _character.CurActionType = ActionType.BeHitFlyUpper;

                if (_character.Gravity != null)
                    _TriggerGravity(oldPlanePosY, initHeightOffset, flyForce, gravity, _finalTouchScreenCallback);
                _character.AnimaCtrl.PlayFlyingAnim();
                break;
            default:
                _TriggerToNoRealFlyType(toFlyType);
                break;
        }
    }

    private void _TriggerGravity(float oldPlanePosY,
        float initHeightOffset,
        Vector2 flyForce,
        float gravity,
        System.Action<EdgeAttackType, int> finalTouchScreenCallback)
    {
        // TouchPlane is passed as the landing callback, so landing drives the move to Lay.
        _character.Gravity.Play(GravityMoveStrategy.Character, oldPlanePosY, flyForce, gravity, TouchPlane, null, finalTouchScreenCallback);

        // Start offset, horizontal speed and delay are set only when the strategy installed by
        // Play is a GravityMoveCharacter.
        GravityMoveCharacter ggmc = _character.Gravity.m_GravityMoveStrategy as GravityMoveCharacter;
        if (ggmc != null)
        {
            // 设置初始飞行偏移
            ggmc.SetInitFlyOffset(initHeightOffset);

            float speedX = 0f;
            float totalOffsetX = 0f;
            // The height used for the fall time is measured from the plane, includes the start
            // offset, and is never below 0.
            _CalculateSpeedX(
                flyForce,
                gravity,
                Mathf.Max(0f, this._character.transform.position.y - oldPlanePosY + initHeightOffset),
                out speedX,
                out totalOffsetX);
            //speed中包含方向
            ggmc.SetVH(speedX, totalOffsetX);
            float delayTime = 0f;
            // The flight starts after HitFlyDelayTime, but a skill with a hit-stop time instead
            // waits just over one frame.
            if (_skillCompCtrl != null)
            {
                delayTime = _skillCompCtrl.Data.HitFlyDelayTime;
                if (_skillCompCtrl.Data.HitStopTime != 0f)
                {
                    delayTime = Time.deltaTime + 0.02f;
                }
            }
            ggmc.SetDelayTime(delayTime);
        }
    }

    /// <summary>
    /// 碰到地板
    /// </summary>
    public void TouchPlane()
    {
        // The type becomes Lay before any floor attack runs. With an EdgeChar present, the
        // character lies down unless a floor-attack skill is set and EdgeAttack accepts it;
        // without an EdgeChar, only the character's BuffFixedBody buff is ended.
        CurHitFlyType = HitFlyType.Lay;
        if (CharacterManager.Instance.EdgeChar != null)
        {
            int floorAttackSkillId = 0;
            if (_skillCompCtrl != null)
            {
                floorAttackSkillId = _skillCompCtrl.Data.FloorAttackSkillID;
            }
            if (floorAttackSkillId != 0)
            {
                var retValue = CharacterManager.Instance.EdgeChar.EdgeAttack(EdgeAttackType.Floor, _character, _attackCharacter, floorAttackSkillId, _character.transform.position);
                if (retValue == false)
                {
                    LayOver();
                }
            }
            else
            {
                LayOver();
            }
        }
        else
        {
            // 移除固定身体的状态
            if (_character != null)
            {
                var buff = _character.GetBuff(BuffType.BuffFixedBody);
                if (buff != null)
                {
                    buff.End();
                }
            }
        }
    }

    private void _TouchEdge(EdgeAttackType edgeAtkType, int edgeSide)
    {
        // A screen-edge touch is passed to EdgeChar as an edge attack using the skill's
        // screen-edge skill; nothing happens without an EdgeChar or such a skill.
        if (CharacterManager.Instance.EdgeChar != null)
        {
            int edgeSkillId = 0;
            if (_skillCompCtrl != null)
            {
                edgeSkillId = _skillCompCtrl.Data.ScreenEdgeSkillID;
            }
            if (edgeSkillId != 0)
            {
                CharacterManager.Instance.EdgeChar.EdgeAttack(edgeAtkType, _character, _attackCharacter, edgeSkillId, _character.transform.position);
            }
        }
    }

    public void LayOver()
    {
        // Puts the character into Lay, which starts the lay timer that Update counts toward
        // getting up.
        _TriggerToNoRealFlyType(HitFlyType.Lay);
    }
}
