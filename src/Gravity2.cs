/*
 * A MonoBehaviour host forwards its enable and per-frame update to a swappable GravityMoveBase
 * strategy, which moves the host's transform in an arc that bounces on a plane. Play picks or
 * reuses the strategy by its GravityStrategy value, and Init then sets the speeds, gravity, plane
 * height and callbacks. The strategy raises the first callback on first plane contact. After more
 * than three contacts, once horizontal speed has decayed to zero, it raises the over callback and
 * disables the host. Pause and a start delay both hold movement without resetting it.
 */
using UnityEngine;
using System;

public class Gravity2 : MonoBehaviour
{
    public GravityMoveBase m_GravityMoveStrategy;

    /// <summary>
    /// With no strategy the component reads as paused and setting the flag does nothing.
    /// </summary>
    public bool Pause
    {
        get
        {
            if (m_GravityMoveStrategy == null)
            {
                return true;
            }
            return m_GravityMoveStrategy.m_Pause;
        }
        set
        {
            if (m_GravityMoveStrategy == null)
            {
                return;
            }
            m_GravityMoveStrategy.m_Pause = value;
        }
    }

    private void OnEnable()
    {
        if (m_GravityMoveStrategy != null)
        {
            m_GravityMoveStrategy.OnEnable();
        }
    }

    /// <summary>
    /// DamagePS strategies receive unscaled time and all others scaled time. Inside OnUpdate that
    /// value only advances the start delay; the motion steps read Time.deltaTime directly.
    /// </summary>
    private void Update()
    {
        if (m_GravityMoveStrategy != null)
        {
            if (m_GravityMoveStrategy.GravityStrategy == GravityMoveStrategy.DamagePS)
            {
                m_GravityMoveStrategy.OnUpdate(Time.unscaledDeltaTime);
            }
            else
            {
                m_GravityMoveStrategy.OnUpdate(Time.deltaTime);
            }
        }
    }

    public void Play(GravityMoveStrategy gravityStrategy, float planePos, Vector2 forceVec, float gravity, EventDelegate.Callback firstTouchPlaneCallBack, EventDelegate.Callback overCallback = null, Action<EdgeAttackType, int> touchScreenEdgeCallback = null)
    {
        Pause = false;
        // Enabling happens before the strategy is chosen, so a disabled host resets its current
        // strategy through OnEnable; a newly created strategy starts from its field defaults.
        enabled = true;
        // An existing strategy is kept and re-initialized when its GravityStrategy matches the
        // request.
        if (m_GravityMoveStrategy == null || gravityStrategy != m_GravityMoveStrategy.GravityStrategy)
        {
            m_GravityMoveStrategy = GravityStrategyFactory.Create(gravityStrategy);
            if (m_GravityMoveStrategy == null)
            {
                // If no strategy exists for the requested type, the host stays disabled.
                enabled = false;
                return;
            }
        }
        m_GravityMoveStrategy.Init(this, planePos, forceVec, gravity, firstTouchPlaneCallBack, overCallback, touchScreenEdgeCallback);
    }
}

public class GravityMoveBase
{
    public bool m_Pause;
    protected bool _over;
    /// <summary>
    /// Plane contacts since Init; more than three, with Vh at zero, ends the motion.
    /// </summary>
    protected int _tanCount;
    /// <summary>
    /// Records whether Vh was non-negative at Init, which chooses the direction in which Vh decays
    /// toward zero.
    /// </summary>
    protected bool VhZheng;
    /// <summary>
    /// Vertical speed, positive up, used with a negative _gravity.
    /// </summary>
    protected float v0;
    /// <summary>
    /// True when the last step did not rise. Landing is clamped and counted only then, so an upward
    /// start from the plane is not a bounce.
    /// </summary>
    protected bool _drop;
    protected Vector3 _oldPos;
    protected bool _firstTouchPlane;
    protected EventDelegate.Callback _firstTouchPlaneCallBack;
    protected EventDelegate.Callback _overCallback;
    protected Action<EdgeAttackType, int> _touchEdgeCallback;

    protected Gravity2 _manager;
    protected Transform _gravityTrans;
    protected float _timing;
    protected float _delayTime;

    protected float _gravity = -9.8f;
    protected float _planePosY = -6f;
    /// <summary>
    /// _gravityDrag keeps half of the vertical speed on each bounce, hDrag keeps 0.3 of the
    /// horizontal speed, and VhDel is how much Vh shrinks per second.
    /// </summary>
    protected float _gravityDrag = 0.5f;
    protected float hDrag = 0.3f;
    protected float Vh = 0.5f;
    protected float MaxOffsetX = 10000;
    protected float VhDel = 0.5f;
    public virtual GravityMoveStrategy GravityStrategy
    {
        get { return GravityMoveStrategy.None; }
    }

    public void SetVH(float speedX, float maxOffsetX)
    {
        this.Vh = speedX;
        this.MaxOffsetX = maxOffsetX;
    }
    /// <summary>
    /// Init also zeroes _timing but keeps _delayTime, so a set delay applies again to the next run.
    /// </summary>
    public void SetDelayTime(float delayTime)
    {
        this._timing = 0;
        this._delayTime = delayTime;
    }
    /// <summary>
    /// Cached lazily from the manager, so Init must run before OnUpdate.
    /// </summary>
    protected Transform CachedTransform
    {
        get { return _gravityTrans ?? (_gravityTrans = _manager.transform); }
    }

    public virtual void Init(Gravity2 manager, float planePosY, Vector2 forceVec, float gravity, EventDelegate.Callback firstTouchPlaneCallBack, EventDelegate.Callback overCallback = null, Action<EdgeAttackType, int> touchScreenEdgeCallback = null)
    {
        _manager = manager;
        _gravity = gravity;
        _planePosY = planePosY;
        v0 = forceVec.y;
        Vh = forceVec.x;
        _firstTouchPlaneCallBack = firstTouchPlaneCallBack;
        _overCallback = overCallback;
        _touchEdgeCallback = touchScreenEdgeCallback;
        _over = false;
        _firstTouchPlane = false;
        this.VhZheng = Vh >= 0 ? true : false;
        this._tanCount = 0;
        this._timing = 0;
    }
    public void OnEnable()
    {
        _over = false;
        _drop = false;
        _firstTouchPlane = false;
    }

    /// <summary>
    /// With v0 at -6 after this frame's gravity step, a landing gives v0 of 3 upward and cuts Vh to
    /// 0.3 of itself.
    /// </summary>
    public virtual void OnUpdate(float deltaTime)
    {
        if (_over)
        {
            return;
        }
        if (m_Pause)
        {
            return;
        }
        if (_timing < _delayTime)
        {
            _timing += deltaTime;
            return;
        }

        _oldPos = CachedTransform.position;

        // Vh moves toward zero by VhDel per second and clamps there; starting at 2 with the
        // default 0.5 it takes 4 s without bounces.
        if (VhZheng)
        {
            Vh -= VhDel * Time.deltaTime;
            if (Vh < 0)
            {
                Vh = 0;
            }
        }
        else
        {
            Vh += VhDel * Time.deltaTime;
            if (Vh > 0)
            {
                Vh = 0;
            }
        }

        var deltaPosY = v0 * Time.deltaTime + 0.5f * _gravity * Time.deltaTime * Time.deltaTime;
        if (_drop)
        {
            // Uses _drop from the previous frame, so the first frame after enabling is never
            // clamped.
            if (CachedTransform.position.y + deltaPosY < _planePosY)
            {
                deltaPosY = _planePosY - CachedTransform.position.y;
            }
        }
        CachedTransform.position += new Vector3(Vh * Time.deltaTime, deltaPosY, 0);
        _drop = CachedTransform.position.y <= _oldPos.y;

        v0 = v0 + _gravity * Time.deltaTime;

        // Gravity is added before this test, so the reflected speed includes this frame's gravity.
        if (CachedTransform.position.y <= _planePosY && _drop)
        {
            v0 = -v0 * _gravityDrag;
            Vh = Vh * hDrag;
            _tanCount++;
            if (!_firstTouchPlane)
            {
                if (_firstTouchPlaneCallBack != null)
                {
                    _firstTouchPlaneCallBack();
                }
                _firstTouchPlane = true;
            }
            // Mathf.Abs(Vh) <= 0 holds only when Vh is exactly zero, which the decay clamp
            // produces.
            if (_tanCount > 3 && !_over && Mathf.Abs(Vh) <= 0)
            {
                _over = true;
                if (_overCallback != null)
                {
                    _overCallback();
                }
                _tanCount = 0;
                // Disabling the host stops Update until Play enables it again.
                _manager.enabled = false;
            }
        }
    }
    public void OnExit()
    {

    }
}
