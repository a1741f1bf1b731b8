/*
 * Drives one character's movement. Init binds the character, fetches the scene's move range,
 * builds the three move states and the line that maps y to scale. Each frame, Update forwards to
 * the current state (MovingState calls back into Moving), MustUpdate rewrites z from plane y, and
 * LateUpdate clamps position to edges and air walls and rescales by y. Free movement comes from
 * TriggerMoving setting a direction; point-to-point movement comes from MovingTo, which runs two
 * DOTween tweens and fires a stored callback through MovingCallback. States switch only through
 * ChangeMoveState.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MoveBehaviorBase
{
    #region 成员引用

    /// <summary>
    /// 主人
    /// </summary>
    protected CharacterBase _character;
    /// <summary>
    /// 当前移动状态
    /// </summary>
    protected MoveStateBase _currMoveState;
    /// <summary>
    /// 可以自由移动，如果在技能过程中
    /// </summary>
    protected bool _canFreeMoveWhenSkill = false;

    public CharacterBase Character { get { return _character; } }
    public MoveStateBase CurrMoveState { get { return _currMoveState; } set { _currMoveState = value; } }

    public bool CanFreeMoveWhenSkill { get { return _canFreeMoveWhenSkill; } set { _canFreeMoveWhenSkill = value; } }
    #endregion

    #region 运动状态相关

    /// <summary>
    /// 移动字典
    /// </summary>
    protected Dictionary<MoveState, MoveStateBase> _moveStates;

    #endregion

    #region 移动速度

    protected float _defaultMoveSpeed = 4f;
    protected float _defaultMoveAnimSpeed = 4f;

    public float DefaultMoveSpeed { get { return _defaultMoveSpeed; } set { _defaultMoveSpeed = value; } }
    public float DefaultMoveAnimSpeed { get { return _defaultMoveAnimSpeed; } set { _defaultMoveAnimSpeed = value; } }
    /// <summary>
    /// The getter reads four times _defaultMoveSpeed, but the setter stores the value unscaled.
    /// With the default 4 the getter gives 16, and setting MoveSpeed to 5 makes it read 20.
    /// </summary>
    public float MoveSpeed { get { return _defaultMoveSpeed * 4f; } set { _defaultMoveSpeed = value; } }
    #endregion

    #region 边界限制


    /// <summary>
    /// Unit length, or zero if the input was zero. Moving reuses it every frame, and TriggerMoving
    /// and MovingTo overwrite it.
    /// </summary>
    private Vector3 _moveDir;
    /// <summary>
    /// Edge flags and their Old copies let LimitPosition notify the character only on the frame a
    /// clamp starts, not on every frame it holds.
    /// </summary>
    private bool InEdgeX;
    private bool InEdgeY;
    private bool OldInEdgeX;
    private bool OldInEdgeY;
    private DirectionType EdgeDirectionType;
    /// <summary>
    /// Random insets for the Y bounds, drawn by SetNextRange.
    /// </summary>
    float _limitRandomMinYOffset;
    float _limitRandomMaxYOffset;
    #endregion

    #region MoveTo相关
    Callback<object, object> _moveToCallback;
    object _moveToCallbackParam1;
    object _moveToCallbackParam2;

    /// <summary>
    /// True while a MovingTo target is active; Moving then leaves position to the tweens and only
    /// handles facing and the network call.
    /// </summary>
    bool _moveTo;
    Vector3 _moveToPos;
    bool _stopToEnd;
    Vector2 _syncPos;

    /// <summary>
    /// Only the tweens started by MovingTo are kept here, so PauseMove and StopTweenMove affect
    /// those and no other tween on the transform.
    /// </summary>
    Tweener MoveXTweener;
    Tweener MoveYTweener;

    public Callback<object, object> MoveToCallback { get { return _moveToCallback; } set { _moveToCallback = value; } }
    public object MoveToCallbackParam1 { get { return _moveToCallbackParam1; } }
    public object MoveToCallbackParam2 { get { return _moveToCallbackParam2; } }
    public bool MoveTo { get { return _moveTo; } }
    public Vector3 MoveToPos { get { return _moveToPos; } }
    public bool PlayAnimWhenMove { get { return _playAnimWhenMove; } }
    #endregion

    #region 移动动作列表
    /// <summary>
    /// 播放移动动画
    /// </summary>
    private bool _playAnimWhenMove = true;

    /// <summary>
    /// 移动后终止
    /// </summary>
    public bool StopToEnd { get { return _stopToEnd; } }

    /// <summary>
    /// 移动速度叠加量
    /// </summary>
    private float _moveToVelocityAddition = 1;
    /// <summary>
    /// Scales both axes in Moving and the tween durations in MovingTo; MovingCallback puts it back
    /// to 1.
    /// </summary>
    public float MoveToVelocityAddition { get { return _moveToVelocityAddition; } set { _moveToVelocityAddition = value; } }


    /// <summary>
    /// 渐变方式
    /// </summary>
    private Ease _moveEaseType = Ease.Linear;
    /// <summary>
    /// Scene range with randomly inset Y bounds; LimitPosition reads only its Y bounds.
    /// </summary>
    private Rect _moveRange;

    /// <summary>
    /// When false, LimitPosition skips the X clamp, publishes MAX_RANGE as the X border and stops
    /// updating _lastFramePos.
    /// </summary>
    public bool NeedLimitPositionX = true;
    public bool NeedLimitPositionY = true;
    public Rect MoveRange { get { return _moveRange; } }

    private float _tempAddSpeed;
    private bool _isAddSpeed = false;
    #endregion

    #region scale变化相关
    protected float _scaleParamA;
    protected float _scaleParamB;
    public bool NeedLimitScale = true;
    #endregion

    #region 增加buffer z轴防止点击出现层级错误的情况
    public bool NeedBufferZ { get { return m_NeedBufferZ; } set { m_NeedBufferZ = value; } }
    protected bool m_NeedBufferZ = true; //单机战斗不需要bufferz不然点击主角滑动会有抖动效果
    #endregion

    #region 移动到某点设定返回滑落点记录X坐标，结束时直接拉一下回到身后
    float _tempValue;
    float _moveToStandS;
    #endregion

    #region 边缘碰撞
    /// <summary>
    /// Position accepted by the previous LimitPosition call. The off-screen sentinel makes the air
    /// wall clamp skip until one frame has been recorded.
    /// </summary>
    private Vector2 _lastFramePos = Common.OUT_OF_SCREEN_POS_VEC2;
    private bool _needLimitAirWallPos = true;
    public bool NeedLimitAirWallPos { get { return _needLimitAirWallPos; } set { _needLimitAirWallPos = value; } }
    #endregion
    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="character"></param>
    public virtual void Init(CharacterBase character)
    {
        // The character must be set first, because InitMoveState hands this behavior to each state
        // and InitScaleLimit reads the character's scale factor.
        _character = character;
        _playAnimWhenMove = true;
        // Each Init draws a fresh random Y inset.
        SetNextRange(SceneManager.Instance.MoveRange);

        CanFreeMoveWhenSkill = false;
        InEdgeX = false;
        InEdgeY = false;
        OldInEdgeX = InEdgeX;
        OldInEdgeY = InEdgeY;

        InitMoveState();
        InitScaleLimit();
    }
    #endregion

    #region 运动相关
    /// <summary>
    /// Skipped while FixedBody or Vertigo is set, so z is then left as is.
    /// </summary>
    public virtual void MustUpdate()
    {
        if (_character.FixedBody || _character.Vertigo)
            return;

        BufferZ();
    }
    /// <summary>
    /// The same guard freezes the move state: its timer and the per-frame Moving step stop, though
    /// running tweens keep going.
    /// </summary>
    public virtual void Update()
    {
        if (_character.FixedBody || _character.Vertigo)
            return;

        if (CurrMoveState != null)
        {
            CurrMoveState.Update();
        }

    }
    /// <summary>
    /// No FixedBody or Vertigo guard here, so clamping and scaling run even while movement is
    /// frozen.
    /// </summary>
    public virtual void LateUpdate()
    {
        LimitPosition();
        ScaleLimitLogic();
    }
    /// <summary>
    /// 触发移动
    /// </summary>
    /// <param name="dir"></param>
    public virtual void TriggerMoving(Vector3 dir)
    {
        // Input is ignored while the fight is char-paused or not playing, while the character is
        // dying or initing, and while a hit behavior is active.
        if (FightManager.Instance.CurFightMode != null && (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause || !FightManager.Instance.CurFightMode.IsPlaying))
            return;

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying || _character.OneCharacterData.CharacterState == CharacterState.Initing)
            return;

        if (_character.CurHitBehavior != null)
            return;

        // If ChangeMoveState refuses (a skill is running without free move), the lines below still
        // set the direction and clear any MovingTo target and callback.
        ChangeMoveState(MoveState.Moving);

        _moveTo = false;
        // Normalizing keeps speed independent of input magnitude. A zero input gives a zero
        // vector, so Moving then moves nothing and keeps the facing.
        _moveDir = Vector3.Normalize(dir);
        _moveToCallback = null;
    }
    /// <summary>
    /// 移动
    /// </summary>
    public virtual void Moving()
    {
        // MovingState calls this every frame. Each of these checks only skips this frame's step
        // and leaves the state unchanged.
        if (_character.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill)
            return;

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying || _character.OneCharacterData.CharacterState == CharacterState.Initing)
            return;

        if (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.IsPlaying)
            return;

        if (_moveTo == false)//移动到某点时不键盘驱动
        {
            // Per-frame step: x uses full speed and y is scaled by MoveFactorY. For example,
            // MoveSpeed 16, addition 1, direction (1,0) and deltaTime 0.02 give +0.32 on x.
            _character.transform.position += new Vector3(_moveDir.x * 1 * _moveToVelocityAddition, _moveDir.y * ConfigManager.Instance.MoveFactorY * _moveToVelocityAddition, 0) * MoveSpeed * Time.deltaTime;

        }

        // Facing follows the sign of x; purely vertical movement keeps the current facing.
        if (_moveDir.x > 0)
            _character.SetCharacterFlipped(false);
        else if (_moveDir.x < 0)
            _character.SetCharacterFlipped(true);

        _character.NetWorkCtrl.Moving(false);
    }
    /// <summary>
    /// 移动到某点
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="moveCallback"></param>
    /// <param name="moveCallbackParam1"></param>
    /// <param name="moveCallbackParam2"></param>
    public virtual void MovingTo(Vector3 pos, Callback<object, object> moveCallback, object moveCallbackParam1, object moveCallbackParam2, float velocityAddation = 1, bool stopToEnd = false, bool playMoveAnim = true)
    {

        // Switches to Moving only when not already there, so Enter and its animation are not
        // replayed. A null current state is left as is.
        if (CurrMoveState != null && CurrMoveState.MoveState != MoveState.Moving)
            ChangeMoveState(MoveState.Moving);
        _moveTo = true;
        _stopToEnd = stopToEnd;
        // The target keeps the character's current plane z, so only x and y are tweened.
        pos = new Vector3(pos.x, pos.y, _character.GetPlanePosition().z);

        _moveDir = Vector3.Normalize(pos - _character.transform.position);
        _moveToPos = pos;
        MoveToCallback = moveCallback;
        _moveToCallbackParam1 = moveCallbackParam1;
        _moveToCallbackParam2 = moveCallbackParam2;
        _moveToVelocityAddition = velocityAddation;

        _playAnimWhenMove = playMoveAnim;

        // Each axis gap is clamped (x to ±1, y to ±MoveFactorY) to get that axis's share of speed.
        // An axis's time is then gap / (velocity * MoveSpeed * clamped gap).
        Vector3 xyDir = pos - _character.GetPlanePosition();
        xyDir = new Vector3(Mathf.Clamp(xyDir.x, -1f, 1f), Mathf.Clamp(xyDir.y, -ConfigManager.Instance.MoveFactorY, ConfigManager.Instance.MoveFactorY), xyDir.z);

        // Example: MoveSpeed 16, velocity 1 and x gap 3 clamp to 1, so xTime = 3/16 = 0.1875. Any
        // x gap of at most 1 gives 1/16, since the gap cancels.
        float xTime = 0;
        if (xyDir.x != 0)
            xTime = Mathf.Abs(pos.x - _character.GetPlanePosition2D().x) / (velocityAddation * MoveSpeed * Mathf.Abs(xyDir.x));

        float yTime = 0;
        if (xyDir.y != 0)
            yTime = Mathf.Abs(pos.y - _character.GetPlanePosition2D().y) / (velocityAddation * MoveSpeed * Mathf.Abs(xyDir.y));
        // Both tweens use the longer time and the same ease, so they end together and the path in
        // x and y is straight.
        float useTime = xTime > yTime ? xTime : yTime;

        // Already at the target: the callback runs at once and no tween starts.
        if (_character.GetPosition2D().x == pos.x && _character.GetPosition2D().y == pos.y)
        {
            MovingCallback();
        }
        else
        {
            // Kills every tween on the transform without completing it, including an earlier
            // MovingTo pair or MoveToStand, so their completion callbacks don't fire.
            DOKill();

            // Exactly one tween carries OnComplete: X when it is strictly slower, otherwise Y,
            // which also takes ties. That way MovingCallback runs once per move.
            if (xTime > yTime)//执行X轴移动的节奏更慢
                MoveXTweener = _character.transform.DOMoveX(_moveToPos.x, useTime).SetEase(_moveEaseType).OnComplete(MovingCallback);
            else
                MoveXTweener = _character.transform.DOMoveX(_moveToPos.x, useTime).SetEase(_moveEaseType);

            if (yTime >= xTime)
                MoveYTweener = _character.transform.DOMoveY(_moveToPos.y, useTime).SetEase(_moveEaseType).OnComplete(MovingCallback);
            else
                MoveYTweener = _character.transform.DOMoveY(_moveToPos.y, useTime).SetEase(_moveEaseType);
        }
        _syncPos = pos;

        // Only the character owned by the local user broadcasts the move message, and only in a
        // networked fight.
        if (ProxyUser.Instance.UserId == Character.OneCharacterData.UserId && FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ConnectNetwork)
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROLE_REC_CHAR_MOVE_MSG.ToString());
    }

    /// <summary>
    /// 暂停移动
    /// </summary>
    public void PauseMove(bool pause = true)
    {

        // Each tween is paused only if playing and resumed only if not, so repeated calls with the
        // same flag change nothing.
        if (MoveXTweener != null)
        {
            if (pause)
            {
                if (MoveXTweener.IsPlaying())
                    MoveXTweener.Pause();
            }
            else
            {
                if (!MoveXTweener.IsPlaying())
                    MoveXTweener.Play();
            }
        }
        if (MoveYTweener != null)
        {
            if (pause)
            {
                if (MoveYTweener.IsPlaying())
                    MoveYTweener.Pause();
            }
            else
            {
                if (!MoveYTweener.IsPlaying())
                    MoveYTweener.Play();
            }
        }
    }

    public void StopTweenMove()
    {
        if (MoveXTweener != null)
        {
            // Kill(false) stops a tween without completing it, so MovingCallback does not run and
            // the stored callback stays set.
            MoveXTweener.Kill(false);
        }
        if (MoveYTweener != null)
        {
            MoveYTweener.Kill(false);
        }
    }
    /// <summary>
    /// 移动到某点结束回调
    /// </summary>
    public void MovingCallback()
    {
        if (MoveToCallback != null)
        {
            // The callback is cleared before it is invoked so a callback that starts a new
            // MovingTo keeps its own callback. Its params and velocity are also reset before the
            // call, so those a callback sets are kept.
            Callback<object, object> callBackTemp = MoveToCallback;
            object param1Temp = _moveToCallbackParam1;
            object param2Temp = _moveToCallbackParam2;
            MoveToCallback = null;
            _moveToCallbackParam1 = null;
            _moveToCallbackParam2 = null;
            MoveToVelocityAddition = 1;
            callBackTemp(param1Temp, param2Temp);
        }

        // StopToEnd is read after the callback, so a MovingTo started inside the callback decides
        // whether EndMove follows.
        if (StopToEnd)
            ChangeMoveState(MoveState.EndMove);

        // Re-enables the move animation that MovingTo may have switched off.
        _playAnimWhenMove = true;
    }

    /// <summary>
    /// 设置移动到某点标识位（在移动到某点过程中受击判定用）
    /// </summary>
    public virtual void SetMovingTo()
    {
    }

    /// <summary>
    /// 结束移动
    /// </summary>
    public virtual void EndMove(bool force = false)
    {
        if (_character == null)
            return;

        // force bypasses the dying, initing and not-playing checks; a null character still
        // returns.
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying && !force)
            return;

        if (_character.OneCharacterData.CharacterState == CharacterState.Initing && !force)
            return;

        if (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.IsPlaying && !force)
            return;

        // Stops MovingTo tweens without completing them, so a pending move callback is not called.
        DOKill();

        // The stand animation is skipped while layer 1 plays Appear, so an entry animation is not
        // cut off.
        if (!_character.AnimaCtrl.IsPlayingName(1, "Appear"))
            _character.PlayStandAnim();
    }

    public void DOKill(bool complete = false)
    {
        _character.transform.DOKill(complete);
    }
    #endregion

    #region 运动状态
    /// <summary>
    /// 初始化 状态
    /// </summary>
    public void InitMoveState()
    {
        // Each call builds a new dictionary, with each state created once and bound to this
        // behavior. ChangeMoveState can reach only these three keys; any other MoveState throws
        // KeyNotFoundException.
        _moveStates = new Dictionary<MoveState, MoveStateBase>();

        MoveStateBase movingState = new MovingState();
        movingState.Init(this, MoveState.Moving);
        _moveStates.Add(MoveState.Moving, movingState);

        MoveStateBase endMoveState = new EndMoveState();
        endMoveState.Init(this, MoveState.EndMove);
        _moveStates.Add(MoveState.EndMove, endMoveState);

        MoveStateBase notMoveState = new NotMoveState();
        notMoveState.Init(this, MoveState.NotMove);
        _moveStates.Add(MoveState.NotMove, notMoveState);
    }
    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="moveState"></param>
    public void ChangeMoveState(MoveState moveState, bool force = false)
    {
        // During a skill, changes are refused unless free move is allowed or force is set.
        if (_character.SkillCtrl.UsingSkill() && !_character.MoveCtrl.CanFreeMoveWhenSkill && !force)
            return;

        if (CurrMoveState != null)
        {
            // Requesting the current state does nothing unless forced. Forcing runs End and then
            // Enter on the same object again, which resets its timer.
            if (moveState == CurrMoveState.MoveState && !force)
                return;

            CurrMoveState.End();
        }

        CurrMoveState = _moveStates[moveState];

        CurrMoveState.Enter();
    }
    #endregion



    #region 边界限制
    public void SetNextRange(Rect nextRange, bool force = false)
    {
        Rect tempRange = nextRange;

        // Each bound gets its own draw between -0.1 and 0, so both Y limits shift down by up to
        // 0.1. For example, yMin 1 and yMax 5 become a value between 0.9 and 1 and one between 4.9
        // and 5.
        _limitRandomMinYOffset = UnityEngine.Random.Range(-0.1f, 0.0f);
        _limitRandomMaxYOffset = UnityEngine.Random.Range(-0.1f, 0.0f);

        // X is taken as given (HudBattleTest.ServerSyncMoving clamps moves to it); only Y gets the inset.
        _moveRange.xMin = tempRange.xMin;
        _moveRange.xMax = tempRange.xMax;
        _moveRange.yMin = tempRange.yMin + _limitRandomMinYOffset;
        _moveRange.yMax = tempRange.yMax + _limitRandomMaxYOffset;
    }

    protected virtual void LimitPosition()
    {
        // No clamping outside an active fight that has really started, while dying, during a
        // director plot, while the fight-button pause holds, or when the mode turns limits off.
        if (FightManager.Instance.CurFightMode == null)
            return;

        if (!FightManager.Instance.CurFightMode.IsReallyGameStart)
            return;

        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
            return;

        if (PlotManager.Instance.CurPlotType == PlotType.PlotDirector)
            return;

        if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.FightBtnPause)
            return;


        if (FightManager.Instance.CurFightMode.NoNeedPosAndScaleLimit)
            return;

        Vector3 resultPos = _character.transform.position;
        // Reset on every call so the edge event reports only this frame's side.
        EdgeDirectionType = DirectionType.None;

        // MAX_RANGE is the default X limit. It stays when none of the cases below applies and also
        // marks that no limit was set.
        Vector2 moveRange = CheckController.MAX_RANGE;
        if (NeedLimitPositionX)
        {
            Vector2 playerPosXLimit = moveRange;

            // X is clamped for single-play roles and partners, for every SEND or RECEIVE
            // character, and whenever the mode forces limits or is three-versus-three. Other
            // characters keep MAX_RANGE.
            if ((_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE
                && (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role
                || _character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner))
                || _character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND
                || _character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE
                || FightManager.Instance.CurFightMode.ForceLimitPosition || FightManager.Instance.CurFightMode.FightModeType == FightModeType.ThreeVSThree)
            //在线战斗限制
            {
                if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || FightManager.Instance.CurFightMode.FightModeType == FightModeType.ThreeVSThree)
                {
                    // The camera edges are inset by EdgeMoveOffset and then reordered, so an inset
                    // wider than the view still gives a valid range. For example, edges (-1,1)
                    // with offset 2 give (1,-1), which is clamped as [-1,1].
                    playerPosXLimit = new Vector2((CameraManager.Instance.CameraFollower._edgeX).x + FightManager.Instance.CurFightMode.EdgeMoveOffset, (CameraManager.Instance.CameraFollower._edgeX).y - FightManager.Instance.CurFightMode.EdgeMoveOffset);
                    float xMin = Mathf.Min(playerPosXLimit.x, playerPosXLimit.y);
                    float xMax = Mathf.Max(playerPosXLimit.x, playerPosXLimit.y);
                    resultPos.x = Mathf.Clamp(resultPos.x, xMin, xMax);
                }
                else if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner
                    && _character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
                {
                    // Single-play partners may go far left, to -100, but not past the scene's
                    // right edge.
                    playerPosXLimit = new Vector2(-100, SceneManager.Instance.MoveRange.xMax);
                    resultPos.x = Mathf.Clamp(resultPos.x, playerPosXLimit.x, playerPosXLimit.y);
                }
                else if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
                {
                    // KOF uses the scene range inset on both sides by EdgeMoveOffset.
                    playerPosXLimit = new Vector2(SceneManager.Instance.MoveRange.xMin + FightManager.Instance.CurFightMode.EdgeMoveOffset, SceneManager.Instance.MoveRange.xMax - FightManager.Instance.CurFightMode.EdgeMoveOffset);
                    resultPos.x = Mathf.Clamp(resultPos.x, playerPosXLimit.x, playerPosXLimit.y);
                }
                else
                {
                    playerPosXLimit = new Vector2(SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.xMax);
                    resultPos.x = Mathf.Clamp(resultPos.x, playerPosXLimit.x, playerPosXLimit.y);
                }
            }
            else
            {
                //由主角控制画面能走到的最远的距离
            }

            // The air wall check uses last frame's accepted position, not the current one.
            bool isInAirWallRange = AirWallController.Instance.IsInRange(_lastFramePos);//之前移动限制范围。
            if (NeedLimitAirWallPos && FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest
                && _lastFramePos != Common.OUT_OF_SCREEN_POS_VEC2 //上一帧确定没有过边界，且当前帧超过需要修正。
                && isInAirWallRange)
            {
                // When no earlier case set a limit, the scene range becomes the start, so the air
                // walls adjust a finite range.
                if (playerPosXLimit == moveRange)
                {
                    playerPosXLimit = new Vector2(SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.xMax);
                }
                // Both ends are adjusted against the air walls at the current y, and then x is
                // clamped again.
                playerPosXLimit.x = AirWallController.Instance.ClampToAirWallPosX(playerPosXLimit.x, resultPos.y);

                playerPosXLimit.y = AirWallController.Instance.ClampToAirWallPosX(playerPosXLimit.y, resultPos.y);

                resultPos.x = Mathf.Clamp(resultPos.x, playerPosXLimit.x, playerPosXLimit.y);
            }

            // Obstacles keep whatever X border CheckCtrl already had.
            if (!_character.CharacterData.IsObstacle)
                _character.CheckCtrl.BorderRangeX = playerPosXLimit;
            // Recorded even when no clamp applied, so the next frame's air wall check has a
            // position.
            _lastFramePos = resultPos;
        }
        else
        {
            _character.CheckCtrl.BorderRangeX = moveRange;
        }

        if (NeedLimitPositionY && !_character.CharacterData.IsObstacle)
        {
            // A position resting exactly on a Y bound also counts as at the edge, because the
            // checks use <= and >=.
            if (resultPos.y <= _moveRange.yMin)
            {
                resultPos.y = _moveRange.yMin;
                InEdgeY = true;
                EdgeDirectionType = DirectionType.Down;
            }
            else if (resultPos.y >= _moveRange.yMax)
            {
                InEdgeY = true;
                resultPos.y = _moveRange.yMax;
                EdgeDirectionType = DirectionType.Up;
            }
            else
                InEdgeY = false;
            _character.CheckCtrl.BorderRangeY = new Vector2(_moveRange.yMin, _moveRange.yMax);
        }
        else
        {
            // Without Y limits, or for obstacles, the Y border is MAX_RANGE and InEdgeY keeps its
            // last value.
            _character.CheckCtrl.BorderRangeY = moveRange;
        }

        // Written on every call that gets past the guards, even when nothing changed.
        _character.transform.position = resultPos;

        if (!OldInEdgeX && InEdgeX)
        {
            _character.OnTriggerEdge(EdgeDirectionType);
        }

        // The event fires only on the frame the character reaches the edge; staying there does not
        // repeat it.
        if (!OldInEdgeY && InEdgeY)
        {
            _character.OnTriggerEdge(EdgeDirectionType);
        }

        OldInEdgeX = InEdgeX;
        OldInEdgeY = InEdgeY;
    }
    #endregion

    #region 优化Z轴抖动的bug（手指移动后有抖动问题）
    public void BufferZ()
    {
        if (!NeedBufferZ)
        {
            return;
        }
        Vector3 tempPos = _character.transform.position;
        // z follows plane y times 100, so depth order tracks vertical position; for example,
        // PlanePosY 2.5 gives z 250.
        tempPos.z = _character.PlanePosY * 100;
        _character.transform.position = tempPos;
    }
    #endregion

    #region 提供给外部控制角色移动速度的接口
    /// <summary>
    /// 调整速度
    /// </summary>
    /// <param name="value"></param>
    public void ChangeMoveSpeed(float value)
    {
        // Multipliers don't stack because an earlier change is undone first. From speed 4,
        // ChangeMoveSpeed(0.5) gives 2, and then ChangeMoveSpeed(0.25) gives 1, not 0.5.
        if (_isAddSpeed)//被猛击时不在再次降速。
        {
            ResetMoveSpeed();
        }

        _tempAddSpeed = _defaultMoveSpeed;
        _defaultMoveSpeed *= value;
        _isAddSpeed = true;
    }

    /// <summary>
    /// 还原速度
    /// </summary>
    public void ResetMoveSpeed()
    {
        // Restores only while a change is active, so calling it twice or without a change leaves
        // speed alone.
        if (_isAddSpeed)
        {
            _isAddSpeed = false;
            _defaultMoveSpeed = _tempAddSpeed;
            _tempAddSpeed = 0;
        }
    }
    #endregion

    #region 根据Scale逻辑

    /// <summary>
    /// 初始化Scale边界
    /// </summary>
    public void InitScaleLimit()
    {
        // A and B define a line through (MoveLimitX1, MoveLimitY1*f) and (MoveLimitX2,
        // MoveLimitY2*f), where f is the ScaleFactor. ScaleLimitLogic evaluates this line at the
        // character's y.
        _scaleParamA = (Common.MoveLimitY2 * _character.OneCharacterData.SceneCharacterData.ScaleFactor - Common.MoveLimitY1 * _character.OneCharacterData.SceneCharacterData.ScaleFactor) / (Common.MoveLimitX2 - Common.MoveLimitX1);
        _scaleParamB = Common.MoveLimitY1 * _character.OneCharacterData.SceneCharacterData.ScaleFactor - _scaleParamA * Common.MoveLimitX1;
    }

    protected void ScaleLimitLogic()
    {
        if (!NeedLimitScale)
        {
            return;
        }
        // Uniform scale is (A*y + B) * InitScale, so at y = MoveLimitX1 it equals MoveLimitY1 *
        // ScaleFactor * InitScale.
        _tempValue = (_scaleParamA * _character.transform.position.y + _scaleParamB) * _character.InitScale;
        _character.transform.localScale = new Vector3(_tempValue, _tempValue, _tempValue);
    }

    #endregion

    #region 游戏结束有移动操作回来

    /// <summary>
    /// 移动到站立位置
    /// </summary>
    public void MoveToStand()
    {
        // Runs only with no fight mode or in SingleTest.
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            return;
        }

        // Slides ahead in the facing direction by MoveSpeed*0.12, scaled by the last input's x.
        // For example, MoveSpeed 16, facing right and |LastDir.x| 1 give +1.92 over 0.2 seconds.
        _moveToStandS = _character.GetPosition2D().x + MoveSpeed * 0.12f * (_character.Flipped ? -1 : 1) * Mathf.Abs(HudBattleTest.LastDir.x);
        // This tween is not stored in MoveXTweener, so PauseMove does not touch it, but DOKill and
        // EndMove do.
        _character.transform.DOLocalMoveX(_moveToStandS, 0.2f).SetEase(Ease.OutCubic);
    }

    #endregion
}
