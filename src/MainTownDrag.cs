/*
 * Lets the player drag the town background horizontally with a touch and glide briefly after
 * release. Update reacts only while HudMain's NoNestCommonPanel sits at local zero. A touch
 * starting begins a drag, and a touch ending starts a fading replay of the last drag offset over
 * maxTweenTime. setPosition moves Target from _lastTargetPos and clamps it between rightLimit and
 * leftLimit, which _initRange derives from screen width and UI scale. Init runs before updates
 * begin, because Update reads _manager.
 */
using UnityEngine;

public class MainTownDrag : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of the glide after a touch ends.
    /// </summary>
    [SerializeField]
    protected float maxTweenTime = 0.5f;
    protected float dragOffset = 0;
    protected bool isDragging = false;
    protected bool isTweening = false;
    protected float tweenTime = 0f;

    // Town背景拖动，Target显示在可见区域的宽度
    public Transform Target;
    public Transform RightLimitObj;
    public Transform LeftLimitObj;

    private float _totalOffset;
    private Vector3 _screenRightWorldPos;
    private Vector3 _screenleftWorldPos;
    private float _halfScreenDis;
    private float _lastTouchPosX;
    private float _lastTargetPos;

    private Camera uiCamera;

    private HudMain _manager;

    private float leftLimit;
    private float rightLimit;

    private bool _isInitRange;
    
    public void Init(HudMain manager)
    {
        _manager = manager;

        if (uiCamera == null)
        {
            // The camera lookup falls back from the NGUI camera for this layer, to
            // UICamera.currentCamera, to any Camera in the scene.
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (uiCamera == null)
        {
            uiCamera = UICamera.currentCamera;
        }
        if(uiCamera == null)
        {
            uiCamera = FindObjectOfType<Camera>();
        }

        _screenRightWorldPos = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        _screenleftWorldPos = uiCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
        _halfScreenDis = Mathf.Abs(uiCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)).x - _screenleftWorldPos.x);
        // Span between the limit objects minus one screen width. For example, limit objects 20
        // units apart with a half screen of 4 give 12.
        _totalOffset = RightLimitObj.position.x - LeftLimitObj.position.x - 2 * _halfScreenDis;

        _initRange();
    }

    private void _initRange()
    {
        if (UIRoot.list.Count!=0)
        {
            // Visible width in UIRoot units. For example, orthographicSize 1 at 1920x1080 with a
            // scale of 1/540 gives 2*1920/1080*540 = 1920.
            var _screenWidth = UICamera.mainCamera.orthographicSize * 2 * Screen.width / Screen.height / UIRoot.list[0].transform.localScale.x;
            var _posX = this.transform.parent.localPosition.x;
            // The parent's x is subtracted so the limits are in Target's local space. leftLimit is
            // the upper bound and rightLimit the lower one, as setPosition uses them.
            leftLimit = 490 - _posX - _screenWidth / 2;
            rightLimit = _screenWidth / 2 - (957 + _posX);
        }
        else
        {
            // Fixed range used when no UIRoot exists.
            leftLimit = 60;
            rightLimit = -440;
        }
        _isInitRange = true;
    }

    private void Update()
    {
        // Input is ignored while NoNestCommonPanel is moved away from local zero.
        if (_manager.NoNestCommonPanel.transform.localPosition != Vector3.zero)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            // Only the first touch is read.
            Touch _touch = Input.touches[0];
            if (_touch.phase == TouchPhase.Began)
            {
                isDragging = true;
                isTweening = false;
                _lastTouchPosX = _touch.position.x;
                // Records the baselines that the drag offset is measured from.
                _lastTargetPos = Target.localPosition.x;
            }
            else if (_touch.phase == TouchPhase.Ended)
            {
                isDragging = false;
                isTweening = true;
                tweenTime = 0f;
            }
        }

        if (isDragging)
        {
            // Offset since the last recorded pointer x. After a successful move, both the pointer
            // and target baselines advance, so each frame applies only its own movement.
            dragOffset = Input.mousePosition.x - _lastTouchPosX;
            if (setPosition(dragOffset))
            {
                _lastTouchPosX = Input.mousePosition.x;
                return;
            }
        }
        else if (isTweening)
        {
            tweenTime += Time.deltaTime;
            if (tweenTime > maxTweenTime)
            {
                isTweening = false;
                return;
            }
            else
            {
                // The last drag offset fades linearly. With maxTweenTime 0.5 and tweenTime 0.25,
                // half of dragOffset is applied that frame.
                float _tweenOffset = dragOffset * (1 - tweenTime / maxTweenTime);
                setPosition(_tweenOffset);
            }
        }
        else
        {
            return;
        }
    }
    protected bool setPosition(float _dragOffset)
    {
        // Moves only when Target already lies within [rightLimit, leftLimit]. Otherwise it returns
        // false and the caller does not advance the pointer baseline.
        if (Target.localPosition.x >= rightLimit && Target.localPosition.x <= leftLimit)
        {
            Target.localPosition = new Vector3(_lastTargetPos +  _dragOffset, Target.localPosition.y, Target.localPosition.z);
            if (Target.localPosition.x < rightLimit)
            {
                Target.localPosition = new Vector3(rightLimit, Target.localPosition.y, Target.localPosition.z);
            }

            if (Target.localPosition.x > leftLimit)
            {
                Target.localPosition = new Vector3(leftLimit, Target.localPosition.y, Target.localPosition.z);
            }

            // Stores the clamped x so the next offset builds on where Target actually ended.
            _lastTargetPos = Target.localPosition.x;
            return true;
        }
        return false;
    }

    public void SetPosition(float percentage)
    {
        // The range is built on first use if SetPosition runs before Init.
        if (!_isInitRange)
        {
            _initRange();
        }
        // Starts at leftLimit and moves toward rightLimit by the given fraction of the range. For
        // example, leftLimit 60, rightLimit -440 and percentage 0.2 give 60 - 100 = -40.
        Target.localPosition = new Vector3(leftLimit, Target.localPosition.y, Target.localPosition.z);
        var _v = new Vector3(Target.localPosition.x - percentage * (leftLimit - rightLimit), Target.localPosition.y, Target.localPosition.z);

        Target.localPosition = _v;
    }
}
