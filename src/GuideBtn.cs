/*
 * Marks a UI control as one step of a guide and drives its on-screen prompt. Start hooks a click
 * delegate onto the first trigger component it finds and registers with GuideManager, which gets
 * the component again on every enable and loses it on disable and destroy. TriggerGuide parks the
 * shared finger on the control, lifts the control above its parent panel and shows a dim mask. A
 * click after DelayTime, or a left mouse-down when ClickAnyWhere is set, hides the masks. If this
 * is GuideManager's current GuideBtn, the click is also reported and the fight is set running.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class GuideBtn : MonoBehaviour
{
    /// <summary>
    /// Button的类型：点击,按压
    /// </summary>
    public enum GuideBtnTouchType
    {
        Click,
        Press
    }

    /// <summary>
    /// Button对应的引导，对应表格：Table_Help里的ID字段
    /// </summary>
    public int GuideBtnId;

    /// <summary>
    /// 按钮的类型：点击，按压
    /// </summary>
    public GuideBtnTouchType TouchType = GuideBtnTouchType.Click;
    
    /// <summary>
    /// GuideBtn的3种不同类型的触发机关，每个Button应该挂载其中的一个.
    /// </summary>
    public UIButton _button;
    public UIEventTrigger _uiEventTrigger;
    public UIPlayAnimation _uiPlayAnimation;

    /// <summary>
    /// 手指滑动引导开启：FingerMove
    /// 手指滑动起始点位置：StartFingerPos = new Vector2();
    /// 手指滑动终点位置：EndFingerPos = new Vector2();
    /// </summary>
    public bool FingerMove;
    public Vector2 StartFingerPos;
    public Vector2 EndFingerPos;

    /// <summary>
    /// 手指单击事件引导：ClickAnyWhere
    /// </summary>
    public bool ClickAnyWhere = false;

    /// <summary>
    /// 延时时间设定：DelayTime
    /// </summary>
    public float DelayTime;

    public bool m_FakeGuide = false;
    /// <summary>
    /// 点击事件创建
    /// </summary>
    private EventDelegate _edClick;

    private UIPanel _uiPanel;

    /// <summary>
    /// 遮罩，从ResourceType.Hud + "/$Other/Mask"加载
    /// </summary>
    private GameObject _mask;

    public GameObject m_Mask2;

    /// <summary>
    /// Seconds since the last enable or disable, counted up in Update and compared with DelayTime
    /// by ClickBool and Update.
    /// </summary>
    private float _timing = 0;

    public bool NeedMask = true;

    /// <summary>
    /// Runs once on the next click through OnClickGuideBtn and is then cleared.
    /// </summary>
    public Callback ExtanceClickCallback;

    /// <summary>
    /// Added to the parent panel's sortingOrder to place this control's panel above it; the finger
    /// goes one higher still.
    /// </summary>
    public int DefineAddDepth = 4;

    #region MonoBehaviour

    void Start()
    {
        if (_edClick == null)
        {
            _edClick = new EventDelegate(Click);
        }

        // Search order is UIButton, then UIEventTrigger, then UIPlayAnimation, each found through
        // GetComponentInChildren; the else-if chain below hooks only the first of these that is
        // set.
        if (_button == null)
        {
            _button = GetComponentInChildren<UIButton>();
        }
        if (_button == null)
        {
            _uiEventTrigger = GetComponentInChildren<UIEventTrigger>();
        }
        if (_uiEventTrigger == null)
        {
            _uiPlayAnimation = GetComponentInChildren<UIPlayAnimation>();
        }

        if (_button != null)
        {
            if (TouchType == GuideBtnTouchType.Click)
            {
                // Inserting at index 0 puts the guide handler ahead of handlers already on the
                // list.
                _button.onClick.Insert(0, _edClick);
            }
            else
            {
                _button.onClick.Insert(0, _edClick);
            }
        }
        else if (_uiEventTrigger != null)
        {
            if (TouchType == GuideBtnTouchType.Click)
            {
                _uiEventTrigger.onClick.Insert(0, _edClick);
            }
            else
            {
                _uiEventTrigger.onPress.Insert(0, _edClick);
            }
        }
        else if (_uiPlayAnimation != null)
        {
            if (TouchType == GuideBtnTouchType.Click)
            {
                _uiPlayAnimation.onFinished.Insert(0, _edClick);
            }
            else
            {
                _uiPlayAnimation.onFinished.Insert(0, _edClick);
            }
        }

        GuideManager.Instance.AddGuide(this);
    }

    void OnEnable()
    {
        // Resetting on enable restarts the DelayTime wait; TriggerGuide relies on this by toggling
        // the object off and on.
        _timing = 0;
        GuideManager.Instance.AddGuide(this);
    }

    void OnDisable()
    {
        _timing = 0;
        GuideManager.Instance.RemoveGuide(this);
    }

    void OnDestroy()
    {
        // Removal is tried on every component that was set, since Start can fill more than one of
        // these fields.
        if (_button != null)
        {
            _button.onClick.Remove(_edClick);
        }

        if (_uiEventTrigger != null)
        {
            if (TouchType == GuideBtnTouchType.Click)
            {
                _uiEventTrigger.onClick.Remove(_edClick);
            }
            else
            {
                _uiEventTrigger.onPress.Remove(_edClick);
            }
        }

        if (_uiPlayAnimation != null)
        {
            if (TouchType == GuideBtnTouchType.Click)
            {
                _uiPlayAnimation.onFinished.Remove(_edClick);
            }
            else
            {
                _uiPlayAnimation.onFinished.Remove(_edClick);
            }
        }

        GuideManager.Instance.RemoveGuide(this);
    }

    /// <summary>
    /// Returns false until DelayTime has passed. After that it hides both masks and destroys
    /// _uiPanel in every case, but only GuideManager's current GuideBtn goes on to report the click
    /// and set the fight mode to Running, returning true.
    /// </summary>
    bool ClickBool()
    {
        if (_timing < DelayTime)
        {
            return false;
        }

        if (_mask != null)
        {
            _mask.SetActive(false);
        }
       
        if (m_Mask2 != null)
        {
            m_Mask2.SetActive(false);
        }

        if (_uiPanel != null)
        {
            Destroy(_uiPanel);
        }

        if (GuideManager.Instance.GuideBtn != this)
        {
            return false;
        }
        GuideManager.Instance.OnClickGuideBtn(this);

        if (FightManager.Instance.CurFightMode != null)
        {
           FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running);
        }
        return true;
    }

    void Click()
    {
        OnClickGuideBtn();
    }

    /// <summary>
    /// The result of ClickBool is not used. With DelayTime 1 and a click at 0.5 s, nothing is
    /// hidden or reported, yet the callback still runs and ON_CLICK_GUIDE_BTN_NORMAL is still
    /// broadcast with GuideBtnId.
    /// </summary>
    public void OnClickGuideBtn()
    {
        ClickBool();
        if (ExtanceClickCallback != null)
        {
            ExtanceClickCallback();
            ExtanceClickCallback = null;
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_CLICK_GUIDE_BTN_NORMAL.ToString(), GuideBtnId);
    }

    /// <summary>
    /// 触发引导
    /// </summary>
    public void TriggerGuide()
    {
        // The single finger object from GuideManager is reparented here, so showing it on this
        // control takes it off whichever control had it before.
        GuideManager.Instance.FingerObj.transform.parent = gameObject.transform;
        GuideManager.Instance.FingerObj.transform.localPosition = Vector3.zero;
        GuideManager.Instance.FingerObj.transform.localScale = Vector3.one;
        GuideManager.Instance.FingerObj.gameObject.SetActive(true);

        GuideFinger fingerUIPanelChangeScript = GuideManager.Instance.FingerObj.GetComponent<GuideFinger>();
        _uiPanel = gameObject.GetComponent<UIPanel>();
        // A control with no panel of its own gets one only when NeedMask is set; without a panel
        // the depth steps below are skipped.
        if (_uiPanel == null && NeedMask)
        {
            _uiPanel = gameObject.AddComponent<UIPanel>();
        }
        if (_uiPanel != null)
        {
            _uiPanel.depth = 9;
            _uiPanel.sortingLayerName = "UI";
            _uiPanel.sortingOrder = 9;
        }

        //**注意：引导手指的层级和透明图片上面的UIPanel的顺序同步修改，否则会导致被透明图片遮挡
        UIPanel tempPanel = GetParentUIPanel(transform.parent);
        // With a parent panel at sortingOrder 10 and DefineAddDepth 4, this control's panel gets
        // depth and sortingOrder 14 and the finger gets 15, so the finger draws over the control.
        // With no parent panel, the control keeps 9 and the finger's depth is left unchanged.
        if (tempPanel != null && _uiPanel != null)
        {
            _uiPanel.depth = tempPanel.sortingOrder + DefineAddDepth;
            _uiPanel.sortingOrder = tempPanel.sortingOrder + DefineAddDepth;
        }

        if (tempPanel != null)
        {
            fingerUIPanelChangeScript.SetDepth(tempPanel.sortingOrder + DefineAddDepth + 1);
        }
        if (FingerMove)
        {
            fingerUIPanelChangeScript.Move(StartFingerPos, EndFingerPos, 1f);
        }

        TransformExtension.ChangeLayer(fingerUIPanelChangeScript.transform, LayerMask.NameToLayer("UI"), true);
        // The mask prefab is loaded and instantiated only once per control and is reused by later
        // triggers.
        if (_mask == null && NeedMask)
        {
            GameObject go = GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Mask") as GameObject;
            GameObject newGo = GameObject.Instantiate(go);
            newGo.transform.parent = transform;
            newGo.transform.localScale = Vector3.one;
            newGo.transform.localPosition = Vector3.zero;
            _mask = newGo;
        }

        //Mask颜色更改

        if (_mask != null)
        {
            UIMask um = _mask.GetComponent<UIMask>();
            um.Sprite2d.color = new Color(1, 1, 1, 0.35f);

            _mask.gameObject.SetActive(true);
            // Under a panel that has a UIScrollView, the mask is moved out to that panel's parent.
            if (tempPanel != null && tempPanel.transform.GetComponent<UIScrollView>())
            {
                _mask.transform.parent = tempPanel.transform.parent;
            }
        }

        if (m_Mask2 != null)
        {
            m_Mask2.SetActive(true);
        }

        // Turning the object off and on runs OnDisable and OnEnable, which zero _timing and
        // re-register with GuideManager, so DelayTime counts from this trigger.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Walks up from the given transform and returns the nearest UIPanel, or null at the root.
    /// TriggerGuide starts from the parent, so the control's own panel is not returned.
    /// </summary>
    private UIPanel GetParentUIPanel(Transform trans)
    {
        if (trans == null)
        {
            return null;
        }

        UIPanel tempPanel = trans.GetComponent<UIPanel>();
        if (tempPanel == null)
        {
            if (trans.parent == null)
                return null;
            return GetParentUIPanel(trans.parent);
        }
        else
        {
            return tempPanel;
        }
    }
    void Update()
    {
        _timing += Time.deltaTime;
        if (_timing < DelayTime)
        {
            return;
        }

        // A click anywhere goes straight to ClickBool, not through OnClickGuideBtn, so
        // ExtanceClickCallback and the ON_CLICK_GUIDE_BTN_NORMAL broadcast do not fire for it.
        // Once ClickBool accepts one, _hasClickAnyWhere stays true, and nothing in this class
        // clears it, so later mouse-downs are ignored.
        if (ClickAnyWhere)
        {
            if (!_hasClickAnyWhere)
            {
                if (Input.GetMouseButtonDown(0) && ClickBool())
                {
                    _hasClickAnyWhere = true;
                }
            }
        }
    }
    private bool _hasClickAnyWhere = false;

    #endregion

    /// <summary>
    /// Returns the trigger control in the same priority as the hookup in Start, or null when none
    /// was found.
    /// </summary>
    public GameObject GetTriggerObj()
    {
        if (_button != null)
        {
            return _button.gameObject;
        }
        if (_uiEventTrigger != null)
        {
            return _uiEventTrigger.gameObject;
        }
        if (_uiPlayAnimation != null)
        {
            return _uiPlayAnimation.gameObject;
        }
        return null;
    }
}
