/*
 * Stages a close-up for a skill. PlayWuGongScaleEffect stops the camera from following, centres
 * m_AnimRoot on the camera follower and slides the black bars in. It also reparents each character
 * flagged IsShowInWuGong under that root, moves the street off-screen and tweens the root to
 * m_TargetScale. EndWuGongScaleEffect tweens the bars and the scale back, and only when the scale
 * tween completes does it restore the background, the street, the parenting and camera following.
 * Other code reaches the manager through Instance, which Awake assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class WuGongPlayEffectManager : MonoBehaviour
{
    public static WuGongPlayEffectManager Instance = null;

    private Vector3 m_CenterWorldPoint;

    /// <summary>
    /// 黑背景
    /// </summary>
    public SpriteRenderer m_BG = null;

    /// <summary>
    /// 进行武功特效表演的根结点
    /// </summary>
    public Transform m_AnimRoot = null;

    /// <summary>
    /// 顶部的黑条带
    /// </summary>
    public Transform m_TopBlackLine;

    /// <summary>
    /// 底部的黑条带
    /// </summary>
    public Transform m_BottomBlackLine = null;

    /// <summary>
    /// 缓存的Transform
    /// </summary>
    protected Transform m_CachedTransform = null;

    /// <summary>
    /// 缓存的Camera
    /// </summary>
    protected Camera m_CachedMainCamera = null;

    private Vector3 m_CenterViewportPoint = new Vector3(0.5f, 0.5f, 0f);

    /// <summary>
    /// 放大后的目标比例
    /// </summary>
    public Vector3 m_TargetScale = new Vector3(0.8f, 0.8f, 0.8f);

    /// <summary>
    /// 缩放插值时间（恢复和放大均使用）
    /// </summary>
    public float m_ScaleDuration = 0.1f;

    /// <summary>
    /// 黑边移动的时间
    /// </summary>
    public float m_BlackLineMoveDuration = 0.1f;

    /// <summary>
    /// 黑边原始的Y坐标
    /// </summary>
    private float m_BlackLineOriPosY = 0.3f;

    /// <summary>
    /// 被挂载到AnimRoot下的节点列表
    /// </summary>
    private List<Transform> m_ChildList = new List<Transform>();
    
    /// <summary>
    /// 动画插值曲线
    /// </summary>
    public Ease m_EaseType = Ease.OutSine;
    public Transform CachedTransform
    {
        get
        {
            return m_CachedTransform ?? (m_CachedTransform = this.transform);
        }
    }

    public Camera CachedMainCamera
    {
        get
        {
            return m_CachedMainCamera ?? (m_CachedMainCamera = Camera.main);
        }
    }

    public Transform StreetRoot
    {
        get;
        set;
    }

    public bool IsPlayingWuGongScaleEffect
    {
        get;
        set;
    }


    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 获得屏幕中心的世界坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 GetScreenCenterWorldPos()
    {
        // Z is set to 0; only the follower's x and y are kept.
        Vector3 world_pos = CameraManager.Instance.CameraFollower.transform.position;
        return new Vector3(world_pos.x, world_pos.y, 0);
    }

    /// <summary>
    /// 播放武功放大特效
    /// </summary>
    public void PlayWuGongScaleEffect()
    {
        // Running tweens are killed first so the new ones start from the current values; DOKill
        // does not complete them by default, so any end callback still waiting on m_AnimRoot is
        // dropped as well.
        m_ChildList.Clear();
        m_TopBlackLine.DOKill();
        m_BottomBlackLine.DOKill();
        m_AnimRoot.DOKill();
        if (CharacterManager.Instance.Role != null)
        {
            CharacterManager.Instance.Role.transform.DOKill();
        }

        //停止相机跟随
        CameraManager.Instance.CameraFollower.CanLateUpdate = false;

        Vector3 center_pos = GetScreenCenterWorldPos();
        // The root sits at the view centre, so scaling it about its origin moves its children
        // toward the middle of the screen.
        m_AnimRoot.position = center_pos;
        m_BG.transform.localPosition = Vector3.zero;
        m_TopBlackLine.DOLocalMoveY(0, m_BlackLineMoveDuration).SetEase(m_EaseType);
        m_BottomBlackLine.DOLocalMoveY(0, m_BlackLineMoveDuration).SetEase(m_EaseType);

        //把CharacterManager.Instance.AllCharacters中需要在武功中显示的角色挂到m_AnimRoot下
        foreach (KeyValuePair<int, List<CharacterBase>> pair in CharacterManager.Instance.AllCharacters)
        {
            List<CharacterBase> list = pair.Value;
            int list_count = list.Count;
            for (int i = 0; i < list_count; ++i)
            {
                CharacterBase tmp = list[i];
                if (tmp != null && tmp.CharacterData.IsShowInWuGong)
                {
                    // worldPositionStays true keeps each character where it stands as it joins the
                    // root; each one is recorded so the end step can detach it.
                    tmp.transform.SetParent(m_AnimRoot, true);
                    m_ChildList.Add(tmp.transform);
                }
            }
        }
        
        if (StreetRoot != null)
        {
            StreetRoot.localPosition = Common.OUT_OF_SCREEN_POS;
        }
            
        m_AnimRoot.DOScale(m_TargetScale, m_ScaleDuration).SetEase(m_EaseType);
    }

    /// <summary>
    /// 等待若干帧后执行委托
    /// </summary>
    /// <param name="waitFrame"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator WaitFrame_Do(int waitFrame, System.Action callback)
    {
        int index = 0;
        // The post-increment yields exactly waitFrame times: with waitFrame 2 it yields twice and
        // runs the callback on the third step, while 0 or less runs the callback on the first
        // step.
        while (index++ < waitFrame)
        {
            yield return 0;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 终止武功放大特效，恢复原状
    /// </summary>
    public void EndWuGongScaleEffect()
    {
        if (CharacterManager.Instance.Role != null)
        {
            CharacterManager.Instance.Role.transform.DOKill();
        }
        // The bars go back to plus and minus m_BlackLineOriPosY, which with the default is +0.3
        // for the top bar and -0.3 for the bottom one.
        m_TopBlackLine.DOLocalMoveY(m_BlackLineOriPosY, m_BlackLineMoveDuration).SetEase(m_EaseType);
        m_BottomBlackLine.DOLocalMoveY(-m_BlackLineOriPosY, m_BlackLineMoveDuration).SetEase(m_EaseType);
        // Everything else waits for this tween to finish, so the return to scale one plays out
        // before the characters leave the root.
        m_AnimRoot.DOScale(Vector3.one, m_ScaleDuration).SetEase(m_EaseType).OnComplete(() =>
        {
            m_BG.transform.localPosition = Common.OUT_OF_SCREEN_POS;
            if (StreetRoot != null)
            {
                StreetRoot.localPosition = Vector3.zero;
            }
            // The scale is set to exactly one before detaching, so the characters return to the
            // scene root at full size.
            m_AnimRoot.localScale = Vector3.one;
            for (int i = 0, count = m_ChildList.Count; i < count; ++i)
            {
                if (m_ChildList[i] != null)
                {
                    m_ChildList[i].SetParent(null);
                }
            }
            m_ChildList.Clear();

            //恢复跟拍逻辑
            CameraManager.Instance.CameraFollower.CanLateUpdate = true;
            //武功放大特效结束的时候，如果角色没有进行动画播放，就播放Stand动画
            if (CharacterManager.Instance.Role != null && CharacterManager.Instance.Role.SkillCtrl != null && CharacterManager.Instance.Role.SkillCtrl.CurSkillData == null)
            {
                CharacterManager.Instance.Role.PlayStandAnim();
            }

            // The flag is cleared only here, after all the restoring has run.
            IsPlayingWuGongScaleEffect = false;
        });
    }
}
