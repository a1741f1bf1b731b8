/*
 * Each LateUpdate, eases the camera toward a target character with SmoothDamp so the target sits
 * at a fixed viewport point, shifted toward the way it faces and clamped to the horizontal and
 * vertical ranges. Init sets the target and can snap the camera at once. SetRange resets the
 * entering state. Until the view's left edge reaches the range's left bound, the camera can only
 * move right.
 */
using UnityEngine;



public class CameraFollower : MonoBehaviour
{

    public float dampTime = 0.35f;
    public Camera Camera;
    public CharacterBase target;

    public Vector2 _rangeX;

    public Vector2 _rangeY;
    private Vector3 _viewportPoint;
    private Vector3 destination;
    private Vector3 _velocity;

    private bool _initOnce = false;
    float _oldDampTime = 0.35f;
    Vector3 _flipVec = Vector3.zero;

    public Vector2 _edgeX;

    public bool IsEntering = false;

    public void Init(CharacterBase _target, bool now = false)
    {

        if (!_initOnce)
        {
            _oldDampTime = dampTime;
            _initOnce = true;
        }

        _viewportPoint = new Vector3(0.5f, 0.3f);
        _rangeY = new Vector2(0, 0.2f);

        target = _target;
        if (now)
        {
            dampTime = 0;

            dampTime = _oldDampTime;

            // Difference between the target and the world point at viewport (0.5, 0.3); adding it
            // moves the camera so the target lands there.
            Vector3 offset = target.GetPlanePosition() - Camera.ViewportToWorldPoint(_viewportPoint);
            var to = transform.position + offset;

            to.x = Mathf.Clamp(to.x, _rangeX.x, _rangeX.y);
            to.y = Mathf.Clamp(to.y, _rangeY.x, _rangeY.y);
            to.z = transform.position.z;
            transform.position = to;

            // Half the visible width of an orthographic view: size times aspect, e.g. 5 ×
            // 1920/1080 ≈ 8.89.
            float xwidth = Camera.orthographicSize * ((float)Screen.width / Screen.height);
            _edgeX = new Vector2(this.transform.position.x - xwidth, this.transform.position.x + xwidth);
        }
        CanLateUpdate = true;
        // In KOF mode the camera is positioned in the same frame rather than waiting for the
        // engine's LateUpdate.
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
        {
            LateUpdate();
        }


    }

    private void Awake()
    {
        _viewportPoint = new Vector3(0.5f, 0.3f);
        _rangeY = new Vector2(0, 0.4f);
    }

    Vector3 GetFacingOffset()
    {
        if (target == null)
        {
            _flipVec = Vector3.zero;
        }
        else
        {
            // X is -1 when the target is flipped and +1 otherwise; y and z stay 0.
            _flipVec.x = target.Flipped ? -1f : 1f;
        }


        return _flipVec;
    }
    bool _lateUpdate = true;
    public bool CanLateUpdate
    {
        get { return _lateUpdate; }
        set { _lateUpdate = value; }
    }


    void LateUpdate()
    {

        if (!CanLateUpdate)
        {
            return;
        }
        LateUpdateLogic();
    }

    void LateUpdateLogic()
    {
        float xwidth = Camera.orthographicSize * ((float)Screen.width / Screen.height);
        _edgeX = new Vector2(this.transform.position.x - xwidth, this.transform.position.x + xwidth);


        if (target == null)
        {
            return;
        }


        // The facing offset is added here and again on the next line, so the camera leads the
        // target by 2 units in x.
        Vector3 offset = target.GetPlanePosition() + GetFacingOffset() - Camera.ViewportToWorldPoint(_viewportPoint);
        destination = transform.position + offset + GetFacingOffset();
        // if not in entering mode, clamp to the left edge to allow entering
        if (!IsEntering)
        {
            if (_edgeX.x < _rangeX.x)
            {
                // The lower bound is the current x, so the camera cannot move left while entering
                // the range.
                destination.x = Mathf.Clamp(destination.x, transform.position.x, _rangeX.y - xwidth);

            }
            else
            {
                IsEntering = true;
            }
        }
        if (IsEntering)
        {
            // Keeps both view edges inside _rangeX, e.g. range (0, 40) with half-width 8.89 limits
            // x to 8.89–31.11.
            destination.x = Mathf.Clamp(destination.x, _rangeX.x + xwidth, _rangeX.y - xwidth);
        }

        destination.y = Mathf.Clamp(destination.y, _rangeY.x, _rangeY.y);
        destination.z = transform.position.z;
        transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, dampTime);
    }

    public void ToTargetPosition()
    {
        // Snaps straight to the target's x and y, with no clamping or smoothing.
        transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
    }

    public void SetRange(Vector2 rangeX)
    {
        _rangeX = rangeX;
        // A new range restarts the right-only entry phase.
        IsEntering = false;
    }


    public void Clear()
    {
        // With no target, LateUpdateLogic only refreshes _edgeX.
        target = null;
    }
}
