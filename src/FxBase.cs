/*
 * Runs a pooled visual effect: Init readies it for each use, Update counts its lifetime and, once
 * DestroyTime passes, Return hands the object back to PoolManager under the path Init stored. When
 * ReturnShowObj is set, the main root is hidden and that object is shown for ReturnTime seconds
 * before the pool return. Init also sets the root's Z rotation, swaps the shared material on child
 * sprite renderers only when it changes, restarts tweens and sets animator update modes from
 * m_IgnoreTimeScale. OnEnable resets the lifetime clock, so a reused instance starts from zero.
 */
using UnityEngine;

public class FxBase : FxAnimCacheBase
{
    /// <summary>
    /// A negative value turns off the automatic return in Update, so Return must then be called
    /// from elsewhere.
    /// </summary>
    public float DestroyTime = 1f;
    public bool RandomEulerAngleZ = true; //是否随机Z轴朝向,这会导致受击特效施法方向问题
    public Material m_DefaultMat;       // 默认的材质, 每个效果最好指定一个

    public Material m_CurMat;           // 当前的材质, 这应该是作为缓存记录, 以便下次使用相同材质时，不需要再改变 

    /// <summary>
    /// Filled from child SpriteRenderers the first time _ChangeMat changes the material while this
    /// array is null or empty.
    /// </summary>
    public SpriteRenderer[] m_EffArr;

    private string _path;               // 自己的path
    /// <summary>
    /// Seconds since the last enable, counted with scaled Time.deltaTime.
    /// </summary>
    public float Timing;

    /// <summary>
    /// Init sets this to the first child, or to this transform when there are no children.
    /// </summary>
    public Transform _root;
    public GameObject ReturnShowObj;//特效退场时，显示的对象
    public float ReturnTime = 0.5f;//退场动画时间（时间轴需要继续往下走，子弹飞行或者爆炸特效）
    [Tooltip("控制是否受时间缩放影响, true的话不受影响")]
    public bool m_IgnoreTimeScale = false;
    public UITweener[] m_TweenArr = null;
    public Animator[] m_AnimatorArr = null;
    public ParticleSystem[] m_ParticleArr = null;
    /// <summary>
    /// Stays true from Return until the pool return, so Update doesn't call Return again.
    /// </summary>
    private bool _returning = false;
    private float _returningTiming = 0.0f;

    /// <summary>
    /// Restarts each tween from its start and sets each animator's update mode; particle systems
    /// are handled by _FindComps instead.
    /// </summary>
    void _UpdateCompsTimeScale()
    {
        if (m_TweenArr != null)
        {
            for (int ii = 0, len = m_TweenArr.Length; ii < len; ++ii)
            {
                m_TweenArr[ii].ignoreTimeScale = m_IgnoreTimeScale;
                m_TweenArr[ii].ResetToBeginning();
                m_TweenArr[ii].PlayForward();
            }
        }
        if (m_AnimatorArr != null)
        {
            for (int ii = 0, len = m_AnimatorArr.Length; ii < len; ++ii)
            {
                if (m_IgnoreTimeScale)
                {
                    m_AnimatorArr[ii].updateMode = AnimatorUpdateMode.UnscaledTime;
                }
                else
                {
                    m_AnimatorArr[ii].updateMode = AnimatorUpdateMode.Normal;
                }
            }
        }
    }

    void _ResetTween()
    {
        if (m_TweenArr != null)
        {
            for (int ii = 0, len = m_TweenArr.Length; ii < len; ++ii)
            {
                m_TweenArr[ii].ResetToBeginning();
                m_TweenArr[ii].PlayForward();
            }
        }
    }

    public void Init(string path, int hitEffectZEulerAngle = 0, Material changeMat = null)
    {
        _path = path;

        if (_root == null && transform.childCount > 0)
        {
            _root = transform.GetChild(0);
        }

        if (_root == null)
        {
            _root = transform;
        }

        _root.gameObject.SetActive(true);

        // The value -999 forces a random angle even when RandomEulerAngleZ is false; otherwise a
        // value such as 45 sets Z to 45 and keeps X and Y.
        if (RandomEulerAngleZ || hitEffectZEulerAngle == -999)
        {
            _root.localEulerAngles = new Vector3(_root.localEulerAngles.x, _root.localEulerAngles.y,
                Random.Range(0, 360f));
        }
        else
        {
            _root.localEulerAngles = new Vector3(_root.localEulerAngles.x, _root.localEulerAngles.y,
                hitEffectZEulerAngle);
        }

        if (ReturnShowObj != null)
        {
            ReturnShowObj.SetActive(false);
        }

        _returning = false;
        _returningTiming = 0.0f;
        _ChangeMat(changeMat);

        _UpdateCompsTimeScale();
    }

    void _ChangeMat(Material changeMat)
    {
        Material curUseMat = changeMat;
        if (curUseMat == null)
        {
            curUseMat = m_DefaultMat;
        }

        // The same material as last time, for example null twice with the same default, leaves the
        // renderers untouched.
        if (curUseMat == m_CurMat)
        {
            return;
        }

        m_CurMat = curUseMat;

        if(m_EffArr==null||m_EffArr.Length==0)  m_EffArr = this.GetComponentsInChildren<SpriteRenderer>();

        for (int ii = 0, length = m_EffArr.Length; ii < length; ++ii)
        {
            // Skips destroyed or unassigned entries.
            if (m_EffArr[ii])
            {
                m_EffArr[ii].sharedMaterial = m_CurMat;
            }
        }
    }

    void OnEnable()
    {
        Timing = 0.0f;
    }

    void OnDisable()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        Timing += Time.deltaTime;

        // Example: DestroyTime 1 and ReturnTime 0.5 with ReturnShowObj set hides the root near 1s
        // and returns to the pool near 1.5s; without ReturnShowObj the return comes near 1s.
        if (Timing >= DestroyTime && DestroyTime >= 0 && !_returning)
        {
            // Return runs once after the lifetime passes; the exit timer then runs on.
            Return();
        }

        if (_returning)
        {
            _returningTiming += Time.deltaTime;
            if (_returningTiming >= ReturnTime)
            {
                _reallyReturn();
            }
        }
    }

    public void Return()
    {
        if (ReturnShowObj != null)
        {
            _returning = true;
            _returningTiming = 0.0f;
            if (_root != null)
            {
                _root.gameObject.SetActive(false);
            }
            ReturnShowObj.SetActive(true);
        }
        else
        {
            _reallyReturn();
        }
    }

    void _reallyReturn()
    {
        // Uses the path stored by Init, so Init must have run first.
        Singleton<PoolManager>.Instance.ReturnResource(_path, this.gameObject, true);
    }

    // 找到所有组件，便于设置不受时间缩放影响
    [ContextMenu("设置不受时间缩放影响的组件")]
    void _FindComps()
    {
        m_TweenArr = GetComponentsInChildren<UITweener>();
        m_AnimatorArr = GetComponentsInChildren<Animator>();
        m_ParticleArr = GetComponentsInChildren<ParticleSystem>();

        _UpdateCompsTimeScale();

        // Adds ParticleSystem_UnscaledTime only where it is absent, so repeated runs don't stack
        // it, and removes it when time scale should apply.
        if (m_ParticleArr != null)
        {
            if (m_IgnoreTimeScale)
            {
                for (int ii = 0, len = m_ParticleArr.Length; ii < len; ++ii)
                {
                    if (m_ParticleArr[ii].GetComponent<ParticleSystem_UnscaledTime>() == null)
                    {
                        m_ParticleArr[ii].gameObject.AddComponent<ParticleSystem_UnscaledTime>();
                    }
                }
            }
            else
            {
                for (int ii = 0, len = m_ParticleArr.Length; ii < len; ++ii)
                {
                    ParticleSystem_UnscaledTime tcomp = m_ParticleArr[ii].GetComponent<ParticleSystem_UnscaledTime>();
                    if (tcomp != null)
                    {
                        Destroy(tcomp);
                    }
                }
            }
        }
    }
}
