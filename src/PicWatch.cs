/*
 * Drives an NGUI UITexture picture viewer through an FSStateMachine of PicWatch states, and holds
 * the tuning values and shared flags those states use. Init sets the texture two pixels wider than
 * UIAdjustResolution.s_width, centres it, starts the machine in Pic_Normal and clears any pending
 * animation. Update then forwards each frame to the machine, as do the enable, disable and destroy
 * events, once Init has created it. To animate, a caller first records start and target values
 * with CaculatePosAndSize. It then calls Execute each frame, which interpolates position and width
 * and returns the machine to Pic_Normal when enough animations have finished.
 */
using UnityEngine;
using DG.Tweening;
using System;

#region 图片查看 功能， 状态下 人物 状态

/// <summary>
/// 图片观察 管理 保存 3d物体
/// </summary>
public class PicWatch : MonoBehaviour
{
    public UITexture m_sprite;                          //大图UI
    [System.NonSerialized]
    public UnityEngine.Vector3 deltaPosition;       //两帧 内 图片移动的距离
    [System.NonSerialized]
    public UnityEngine.Vector3 rotation;
    [System.NonSerialized]
    public bool newPivot;

    #region 公用变量
    //公用变量
    //一些操作 辅助变量 判断
    [System.NonSerialized]
    public int m_minwidth = 400;                        //最小的宽度 （缩小缩放比率底）
    [System.NonSerialized]
    public int m_maxwidth = 1000;                       //放大操作的 最大缩放比率 上限

    [System.NonSerialized]
    public bool m_recaulate;                            //是否重新计算最大尺寸
    [System.NonSerialized]
    public bool m_startadjustPos;                       //开始调整位置
    [System.NonSerialized]
    public bool m_startjustScale;                       //开始调整尺寸

    [System.NonSerialized]
    public int m_fullscreenwidth = 1746;                //全屏的大小

    [System.NonSerialized]
    public UnityEngine.Vector3 m_frompos = UnityEngine.Vector3.zero;         //调整缩放 和 位置 的起始 信息
    [System.NonSerialized]
    public float m_fromsize = 1746;                     //用作滑出拉伸 起始宽度

    [System.NonSerialized]
    public UnityEngine.Vector3 m_targetpos = UnityEngine.Vector3.zero;       //调整缩放 和 位置 的终止 信息

    [System.NonSerialized]
    public float m_targetsize = 1746;

    [System.NonSerialized]
    public Bounds m_bounds;                             //边界信息

    [System.NonSerialized]
    public float m_sizeX;                               //图片尺寸
    [System.NonSerialized]
    public float m_SizeY;

    [System.NonSerialized]
    public Vector3 min;
    [System.NonSerialized]
    public Vector3 max;

    [System.NonSerialized]
    public float m_currentpostime;
    [System.NonSerialized]
    public float m_currentscaletime;

    [System.NonSerialized]
    public float m_maxsizeX;
    [System.NonSerialized]
    public float m_maxsizeY;

    [System.NonSerialized]
    public Vector2 m_dragStartpos = Vector2.zero;       //拖拽起始点

    [System.NonSerialized]
    public int m_pichwidth = 1746;                      //尺寸对比
    [System.NonSerialized]
    public Vector3 m_pichpos = Vector3.zero;            //位置标示



    [Range(1.0f, 3.0f)]
    [Tooltip("最大尺寸比例")]
    public float m_maxsizeratio = 1.5f;                 //最大尺寸比例

    [Range(0.5f, 1.0f)]
    [Tooltip("最小尺寸比例")]
    public float m_minsizeratio = 1.0f;                 //最小尺寸比例

    [Range(0.1f, 5.0f)]
    [Tooltip("位置回弹时间")]
    public float m_springpostime = 0.2f;                  //位置回弹时间
    [Range(0.1f, 5.0f)]
    [Tooltip("缩放回弹时间")]
    public float m_springscaletime = 0.2f;                  //缩放回弹时间

    [Range(0.0f, 1.0f)]
    [Tooltip("可滑动离边界的距离")]
    public float m_distboundratio = 0.33f;                  //可以 滑出内边界 的距离

    [Range(0.0f, 1.0f)]
    [Tooltip("总的滑动距离比例调节")]
    public float m_allspringratio = 0.5f;                   //总的滑动比例

    [Range(25, 500)]
    [Tooltip("手指捏合放大倍数")]
    public int m_pitchratio = 300;                          //计算捏合差值因素

    //double tap 检测
    [System.NonSerialized]
    public Vector3 m_doubleclickpos;
    [System.NonSerialized]
    public bool m_doubleclick = false;
    #endregion

    //UI容器
    [Tooltip("需要略过的NGUI层")]
    public GameObject[] m_NGUILayer;                    //需要略过的NGUI层
    /// <summary>
    /// Counts the position and scale animations that have reached their end since the last
    /// CaculatePosAndSize or Init.
    /// </summary>
    private int animateindex = 0;

    /// <summary>
    /// Stays null until Init runs, and every lifecycle method checks for that before forwarding to
    /// it.
    /// </summary>
    FSStateMachine<PicWatch> m_statemachine;            //当前的状态

    // Use this for initialization
    void Awake()
    {
        // Init fetches the component again if this field is still empty.
        m_sprite = GetComponent<UITexture>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_statemachine != null)
        {
            m_statemachine.SMUpdate();
        }
    }

    // 返回状态器
    public FSStateMachine<PicWatch> PicStateMachine()
    {
        if (m_statemachine != null)
        {
            return m_statemachine;
        }
        return null;
    }

    void OnEnable()
    {
        if (m_statemachine != null)
        {
            m_statemachine.OnEnable();
        }
    }

    void OnDisable()
    {
        if (m_statemachine != null)
        {
            m_statemachine.OnDisable();
        }
    }

    void OnDestroy()
    {
        if (m_statemachine != null)
        {
            m_statemachine.OnDestroy();
        }
    }
    /// <summary>
    /// Replaces only the texture, leaving the current width and position as they are.
    /// </summary>
    public void Change2DSprite(Texture newsprite)
    {
        m_sprite.mainTexture = newsprite;
    }

    #region+图片初始化
    //Init ()
    public void Init()
    {
        PG.PGDebug.Log("开始初始化操作");
        if (!m_sprite)
        {
            m_sprite = GetComponent<UITexture>();
        }
        SetWidthAndPos();
        // The first Init creates the machine, and later calls reuse it, so both paths restart in
        // Pic_Normal.
        if (m_statemachine == null)
        {
            m_statemachine = new FSStateMachine<PicWatch>(this);       //所有状态机
            m_statemachine.SetCurrentState(Pic_Normal.Instance());
            m_statemachine.OnStart();
        }
        else
        {
            m_statemachine.SetCurrentState(Pic_Normal.Instance());
            m_statemachine.OnStart();
        }
        // Clearing these after OnStart means Execute moves nothing until CaculatePosAndSize is
        // called again.
        m_doubleclick = false;
        m_startadjustPos = false;
        m_startjustScale = false;
        animateindex = 0;
        m_currentpostime = 0.0f;
        m_currentscaletime = 0.0f;

    }

    #endregion

    #region+销毁

    //End ()
    public void End()
    {
        // Exits only when the current state is Pic_Normal, so any other state is left running.
        if (m_statemachine != null && m_statemachine.CurrentState() != null && m_statemachine.CurrentState().Equals(Pic_Normal.Instance()))
        {
            m_statemachine.CurrentState().Exit(this);
        }
    }

    #endregion

    #region+设置初始化宽高
    /// <summary>
    /// 设置初始化宽高
    /// (在非全屏状态下）
    /// </summary>
    public void SetWidthAndPos()
    {
        // The texture is set in local space here, but Execute moves it by world position.
        m_sprite.width = UIAdjustResolution.s_width + 2;
        m_sprite.transform.localPosition = Vector3.zero;
    }
    #endregion

    #region+每帧执行操作
    /// <summary>
    /// 执行操作
    /// </summary>
    /// <param name="entityType"></param>
    public void Execute(PicWatch entityType, int index)
    {
        //调整位置
        if (m_startadjustPos)
        {
            // Progress grows by deltaTime divided by the spring time: with 0.2 s at 60 fps each
            // frame adds about 0.083, so it reaches 1 after about 12 frames.
            m_currentpostime += 1.0f / m_springpostime * Time.deltaTime;
            if (m_currentpostime >= 1.0f)
            {
                // Clamping to 1 makes the final lerp land exactly on the target, and clearing the
                // flag counts this animation only once.
                m_currentpostime = 1.0f;
                m_startadjustPos = false;
                animateindex++;
            }
            transform.position = Vector3.Lerp(m_frompos, m_targetpos, m_currentpostime);
        }
        //调整缩放
        if (m_startjustScale)
        {
            m_currentscaletime += 1.0f / m_springscaletime * Time.deltaTime;
            if (m_currentscaletime >= 1.0f)
            {
                m_currentscaletime = 1.0f;
                m_startjustScale = false;
                animateindex++;
            }
            // UITexture width is an integer. For example, a lerp from 1746 to 2619 at t 0.5 gives
            // 2182.5, and Mathf.RoundToInt rounds that to the even 2182.
            m_sprite.width = Mathf.RoundToInt(Mathf.Lerp(m_fromsize, m_targetsize, m_currentscaletime));
        }
        // The index is the number of finished animations the caller waits for: 2 when both
        // position and scale run, 1 for one of them. With 0 the state changes on the first call,
        // and with more than were started it never changes.
        if (animateindex == index)
        {
            animateindex = 0;
            PicStateMachine().ChangeState(Pic_Normal.Instance());
        }
    }

    #endregion


    /// <summary>
    /// 设置位置和尺寸调整的起止信息
    /// </summary>
    #region+计算位置和图片大小
    public void CaculatePosAndSize(Vector3 targetpos, float targetsize, bool pos, bool scale)
    {
        // Resetting here lets a new animation start from the current position and width, even
        // partway through an earlier one.
        animateindex = 0;
        m_currentpostime = 0.0f;
        m_currentscaletime = 0.0f;
        m_frompos = transform.position;
        m_targetpos = targetpos;
        m_fromsize = m_sprite.width;
        m_targetsize = targetsize;


        // Execute reads only these two flags to decide which interpolations run.
        m_startadjustPos = pos;
        m_startjustScale = scale;
    }
    #endregion
}
#endregion
