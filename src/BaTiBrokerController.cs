/*
 * Runs a character's super-armor gauge as a state machine that advances once per Update: Create
 * fills the gauge to 30% of max health, adds the BaTi buff and plays the effect; after 1 s the
 * gauge enters Using, where OnDamage changes it; at 0 the character is stunned for 3 s, then the
 * gauge is absent for 10 s before being created again. _timing restarts at most state changes and
 * times each phase. _damageTiming measures time since the last hit and, after 5 s, starts a
 * DOTween recovery back to max. Init must come first, and CreateBaTi starts the cycle.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 霸体血量管理器
/// </summary>
public class BaTiBrokerController
{
    //状态类型
    BaTiBrokerStateType _stateType;
    //当前霸体值
    float _curBaTiBrokerValue;
    //计时器
    float _timing;
    //恢复速度（1s恢复10%霸体值）
    float _recoverSpeed = 0.1f;
    //依附的角色
    CharacterBase _character;
    //最大霸体值
    float _maxBaTiBrokerValue;
    //受伤计时器
    float _damageTiming;
    //是否是玩家的霸体
    public bool BaTiPlayer = false;
    //当前使用的屏幕震荡
    CameraFilterPack_Distortion_ShockWave2 _cameraShockWave;
    //计时器
    int _index;
    //临时坐标
    Vector3 _waveTemp;
    //超时是否可以恢复
    bool _damageLongToRecover = false;
    
    /// <summary>
    /// 霸体恢复动画
    /// </summary>
    private Tweener _recoverTweener;

    /// <summary>
    /// 状态类型
    /// </summary>
    public BaTiBrokerStateType StateType
    {
        get
        {
            return _stateType;
        }
    }

    /// <summary>
    /// 霸体当前值
    /// </summary>
    public float CurBaTiBrokerValue
    {
        get
        {
            return _curBaTiBrokerValue;
        }
    }

    /// <summary>
    /// 霸体最大值
    /// </summary>
    public float MaxBaTiBrokerValue
    {
        get
        {
            return _maxBaTiBrokerValue;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="character"></param>
    public void Init(CharacterBase character)
    {
        // Init must run before Update, OnDamage or OnDie, which all use _character. The state
        // stays None, so nothing happens until CreateBaTi is called. The gauge values are not
        // reset here; the next Create sets them.
        _character = character;
        _stateType = BaTiBrokerStateType.None;
        _timing = 0f;
        _damageTiming = 0f;
        _damageLongToRecover = false;
        BaTiPlayer = false;
    }
    /// <summary>
    /// 创建霸体
    /// </summary>
    public void CreateBaTi()
    {
        // This only flags the Create state; the next Update sets up the gauge, buff, effect and
        // shake. Disappearing calls this again 10 s after the gauge breaks, which restarts the
        // cycle.
        _stateType = BaTiBrokerStateType.Create;
        //显示玩家的霸体霸气盾
        BaTiPlayer = true;
    }
    /// <summary>
    /// 持续执行
    /// </summary>
    public void Update()
    {
        //当前状态为无
        if (_stateType == BaTiBrokerStateType.None)
        {
            return;
        }

        //死亡中取消后续逻辑
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            // While the character is dying, neither timer advances and no state changes, so the
            // machine holds until OnDie sets None.
            return;
        }
        //增加时间
        _timing += Time.deltaTime;
        // The no-damage timer stops while the gauge is gone, so the 5 s recovery check in
        // CommonLogic cannot fire during the disappear phase.
        if (_stateType != BaTiBrokerStateType.StartDisappear && _stateType != BaTiBrokerStateType.Disappearing)
        {
            _damageTiming += Time.deltaTime;
        }

        //创建
        if (_stateType == BaTiBrokerStateType.Create)
        {
            //设置最大霸体值
            _maxBaTiBrokerValue = _character.CharacterUnit.MaxHealth * 0.3f;
            //当前值为最大值
            _curBaTiBrokerValue = _maxBaTiBrokerValue;
            //增加霸体Buff
            BuffBaTiParam buffBaTiParam = new BuffBaTiParam();
            buffBaTiParam.DelayTime = 0f;
            // With a duration this large, the base buff timer never expires in practice; the buff
            // is ended explicitly when the gauge breaks or in OnDie.
            buffBaTiParam.BuffTime = 999999f;
            _character.AddBuff(BuffType.BuffBaTi, buffBaTiParam);
            //播放霸体加入特效
            Common.CreateCharacterFx("$HuiDun/HuiDun", _character, Vector3.zero, Vector3.zero);
            //状态转换
            _stateType = BaTiBrokerStateType.Creating;
            // The timers restart so that Creating measures its 1 s from this frame and the
            // recovery countdown starts fresh.
            _timing = 0f;
            _damageTiming = 0f;
            _damageLongToRecover = false;

            string valuesStr = "-0.05;0.04;0.08;1;True;2";
            CameraShake2Info cameraShake2Info = new CameraShake2Info();
            // CameraShake2Info parses the fixed option string into the arguments passed to
            // ShakeScreen2; the same shake plays again when the gauge breaks.
            cameraShake2Info.Parse(valuesStr);
            CameraManager.Instance.ShakeScreen2(cameraShake2Info.amplitudeX, cameraShake2Info.amplitudeY, cameraShake2Info.duration, cameraShake2Info.times, cameraShake2Info.isFixed, cameraShake2Info.shakeType);
        }
        //创建 逻辑
        else if (_stateType == BaTiBrokerStateType.Creating)
        {
            Creating();
        }
        //开始使用
        else if (_stateType == BaTiBrokerStateType.StartUse)
        {
            //状态转换
            _stateType = BaTiBrokerStateType.Using;
            // Because the damage timer resets here, recovery can first start 5 s after the gauge
            // becomes usable, not 5 s after creation.
            _timing = 0f;
            _damageTiming = 0f;
            _damageLongToRecover = false;
        }
        //不断被攻击 逻辑
        else if (_stateType == BaTiBrokerStateType.Using)
        {
            Using();
        }
        //开始眩晕
        else if (_stateType == BaTiBrokerStateType.StartVertigo)
        {
            //状态转换
            _stateType = BaTiBrokerStateType.Vertigoing;
            
            //时间减速
            GameRunningData.Instance.SetTimeScale(0.4f, 0.1f);
            //播放特效
            Common.CreateCharacterFx("$PoDun/PoDun", _character, Vector3.zero, Vector3.zero);
            //播放音效
            AudioManager.PlaySound("Sounds/Heros/Break");
            //屏幕扰动
            _waveTemp = CameraManager.Instance.Camera.WorldToScreenPoint(_character.transform.position);
            if (_cameraShockWave == null)
            {
                _cameraShockWave = CameraManager.Instance.DistortionShockWave;
            }
            // The wave starts only if the component exists, is not already running and the
            // camera's pre-filter is on. A wave already in progress is left as it is.
            if (_cameraShockWave != null && !_cameraShockWave.enabled && CameraManager.Instance.PreFilters.enabled)
            {
                // The shock-wave centre is given as a fraction of the screen: a character at pixel
                // x 960 on a camera 1920 pixels wide gives PosX 0.5.
                _cameraShockWave.PosX = _waveTemp.x / CameraManager.Instance.Camera.pixelWidth;
                _cameraShockWave.PosY = _waveTemp.y / CameraManager.Instance.Camera.pixelHeight;
                _cameraShockWave.Speed = 0.7f;
                _cameraShockWave.OnValidate();
                _cameraShockWave.enabled = true;
                _cameraShockWave.TimeX = 0f;
                // Any pending earlier timer is cancelled first, so only one 0.7 s callback turns
                // the wave off.
                GameRunningData.Instance.RemoveTimer(_index);
                _index = GameRunningData.Instance.Timer(0.7f, SetCameraFilterCallback, false);
            }
            //关闭霸体buff
            BuffBase buff = _character.GetBuff(BuffType.BuffBaTi);
            if (buff != null)
            {
                // Ending the BaTi buff clears the character's super-armor flag for the stun.
                buff.End();
            }
            string valuesStr = "-0.05;0.04;0.08;1;True;2";
            CameraShake2Info cameraShake2Info = new CameraShake2Info();
            cameraShake2Info.Parse(valuesStr);
            CameraManager.Instance.ShakeScreen2(cameraShake2Info.amplitudeX, cameraShake2Info.amplitudeY, cameraShake2Info.duration, cameraShake2Info.times, cameraShake2Info.isFixed, cameraShake2Info.shakeType);

            //眩晕Buff判定
            BuffVertigoParam buffVertigoParam = new BuffVertigoParam();
            buffVertigoParam.DelayTime = 0;
            // The stun has no timed end of its own; StartDisappear ends it after 3 s of
            // Vertigoing.
            buffVertigoParam.BuffTime = 999999;
            _character.AddBuff(BuffType.BuffVertigo, buffVertigoParam, true, 2, _character);

            _stateType = BaTiBrokerStateType.Vertigoing;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_FIGHT.BATI_VERTIGO.ToString());

            // Only _timing restarts here. _damageTiming keeps counting through the stun, so 5 s
            // without hits can start the recovery tween during it.
            _timing = 0f;
        }
        //眩晕 逻辑
        else if (_stateType == BaTiBrokerStateType.Vertigoing)
        {
            Vertigoing();
        }
        //开始消失
        else if (_stateType == BaTiBrokerStateType.StartDisappear)
        {
            //结束眩晕buff
            BuffBase buff = _character.GetBuff(BuffType.BuffVertigo);
            if (buff != null)
            {
                // The stun buff is removed before the switch, so the character is free to act for
                // the 10 s the gauge is absent.
                buff.End();
            }

            //状态转换
            _stateType = BaTiBrokerStateType.Disappearing;
            _timing = 0f;
        }
        //消失 逻辑
        else if (_stateType == BaTiBrokerStateType.Disappearing)
        {
            Disappearing();
        }

        //一直执行的逻辑
        CommonLogic();
    }

    /// <summary>
    /// Timer callback that turns the shock-wave filter off 0.7 s after it started.
    /// </summary>
    void SetCameraFilterCallback()
    {
        _cameraShockWave.enabled = false;
    }
    /// <summary>
    /// 创建中逻辑
    /// </summary>
    public void Creating()
    {
        //1s后开始使用
        if (_timing >= 1f)
        {
            // The next Update handles StartUse: it resets the timers and enters Using.
            _stateType = BaTiBrokerStateType.StartUse;
        }
    }
    /// <summary>
    /// 使用逻辑
    /// </summary>
    public void Using()
    {
    }
    
    /// <summary>
    /// 消失逻辑
    /// </summary>
    public void Disappearing()
    {
        //10s后再次创建
        if (_timing >= 10f)
        {
            // This restarts the cycle; the next Update runs the Create branch and refills the
            // gauge to 30% of max health.
            CreateBaTi();
        }
    }
    
    /// <summary>
    /// 眩晕逻辑
    /// </summary>
    public void Vertigoing()
    {
        //眩晕3秒
        if (_timing >= 3f)
        {
            _stateType = BaTiBrokerStateType.StartDisappear;
        }
    }
    /// <summary>
    /// 通用逻辑
    /// </summary>
    public void CommonLogic()
    {
        //超过5秒没有被攻击，血条快速恢复
        if (_damageTiming >= 5f && !_damageLongToRecover)
        {
            // _damageLongToRecover stops this from firing every frame once 5 s is reached;
            // OnDamage clears it.
            TriggerRecoverWhenDamageLong();
        }
    }

    /// <summary>
    /// 5秒没被攻击触发恢复
    /// </summary>
    public void TriggerRecoverWhenDamageLong()
    {
        _damageLongToRecover = true;
        _damageTiming = 0;
        // Duration grows with the missing amount, at 10% of max per second. For example, max 300
        // and current 150 gives 150 / 30 = 5 s. An empty gauge takes 10 s and a full one 0 s.
        float time = (_maxBaTiBrokerValue - _curBaTiBrokerValue) / (_maxBaTiBrokerValue * _recoverSpeed);
        // Any running recovery is stopped without completing, so two tweens never write the value
        // at the same time.
        _recoverTweener.Kill(false);
        // The tween moves the value linearly, from the current value to max, through
        // ChangeCurValue.
        _recoverTweener = DOTween.To(ChangeCurValue, _curBaTiBrokerValue, _maxBaTiBrokerValue, time).SetEase(Ease.Linear).OnUpdate(UpdateRecoverDisplay);
    }
    
    /// <summary>
    /// 当前值改变
    /// </summary>
    /// <param name="value"></param>
    public void ChangeCurValue(float value)
    {
        // This is the setter for the recovery tween. While the character is dying, the gauge is
        // forced to 0 whatever value the tween supplies.
        _curBaTiBrokerValue = value;
        //根据当前角色血量做限制
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            _curBaTiBrokerValue = 0f;
        }
    }

    /// <summary>
    /// 血量恢复时的值改变
    /// </summary>
    public void UpdateRecoverDisplay()
    {

    }

    public void UpdateUI()
    {
    }
    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="damageValue"></param>
    public void OnDamage(long damageValue)
    {
        //当前状态为无、创建中、消失中 则不被削霸体
        if (_stateType == BaTiBrokerStateType.None)
        {
            // With no gauge active, damage neither changes it nor resets the recovery timers.
            return;
        }
        //使用中 逻辑
        if (_stateType == BaTiBrokerStateType.Using)
        {
            // damageValue is added, so only a negative value lowers the gauge; the result is then
            // clamped to 0..max.
            _curBaTiBrokerValue += damageValue;
            //上限值和下限值检查
            if (_curBaTiBrokerValue > _maxBaTiBrokerValue)
            {
                _curBaTiBrokerValue = _maxBaTiBrokerValue;
            }
            if (_curBaTiBrokerValue < 0)
            {
                _curBaTiBrokerValue = 0;
            }
            //当前霸体值小于等于0 开始眩晕
            if (_curBaTiBrokerValue <= 0f)
            {
                // When the gauge reaches 0 it breaks; the next Update processes StartVertigo.
                _stateType = BaTiBrokerStateType.StartVertigo;
            }
            // A hit cancels any recovery in progress, and the gauge stays where the hit left it.
            _recoverTweener.Kill(false);
        }
        //更新计时器
        _damageTiming = 0;
        // In every state other than None, a hit restarts the 5 s quiet countdown and allows
        // recovery to start again.
        _damageLongToRecover = false;

        //更新UI
        UpdateUI();
    }
    /// <summary>
    /// 当角色死亡时的逻辑
    /// </summary>
    public void OnDie()
    {
        //结束霸体buff
        BuffBase buff = _character.GetBuff(BuffType.BuffBaTi);
        // OnDie ends the cycle: the buff ends, the state returns to None so Update does nothing,
        // and the global time scale goes back to 1.
        if (buff != null)
        {
            buff.End();
        }
        //状态转换至无
        _stateType = BaTiBrokerStateType.None;
        //恢复速度
        Time.timeScale = 1;
    }
}
