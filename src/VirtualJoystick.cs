/*
 * Turns a held touch into an on-screen joystick direction. NGUI's OnPress calls Hold or Release
 * and captures the touch. While pressed, Update reads the touch position and lets FreedomMode or
 * FixedMode place the base on the first frame and compute _dir from the finger's offset. It then
 * applies locks and dead zones, caps the length at 1, classifies the direction into the shared
 * static CurJoystickMoveDir flags, and optionally snaps to 4 or 8 directions. Finally it moves and
 * rotates the knob and writes both axes to SimInput. Release zeroes the direction, flags and axes
 * and resets the base.
 */
using System;
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
    public float knobMoveScale = 1.0f;
    /// <summary>
    /// Half-width in degrees of each direction's sector; because it is above 45, neighbouring
    /// sectors overlap and diagonals report two flags.
    /// </summary>
    private int m_AngleThreshold = 55;
    /// <summary>
    /// Static, so every instance writes the same value; it is updated on each pressed Update and
    /// cleared by Release.
    /// </summary>
    public static JoystickDir CurJoystickMoveDir = JoystickDir.None;
    public Camera cameraObject;
    public GameObject knob;
    public bool alwaysShowKnob;
    public UI2DSprite m_VirtualJoystickSprite;
    public Sprite PressSprite;
    public Sprite ReleaseSprite;
    public Transform LimitTrans;
    public Transform RadiusTrans;

    public bool lockX;
    public bool lockY;
    public float deadX;
    public float deadY;
    public string axisX = "Horizontal";
    public string axisY = "Vertical";
    public bool IsFixedMode;
    public bool Is4DirCtrl = false; 
    public bool Is8DirCtrl = false; 
    public bool ShowTestBtn = false;

	private bool _isPressing;
	/// <summary>
	/// Set by Hold so that the next Update's mode method places the base once; the mode method then
	/// clears it.
	/// </summary>
	private bool _isFirstTouch;
	/// <summary>
	/// True when the base was placed right under the finger; _dir then stays zero until the touch
	/// position first changes.
	/// </summary>
	private bool _needStandWhenStart;
	private bool _stayOldState;
	private Vector3 _oldTouchPos;
    /// <summary>
    /// Screen-space points of LimitTrans and RadiusTrans, captured once in Start; FreedomMode
    /// compares touch pixels against them.
    /// </summary>
    private float _xLimit;
    private float _yLimit;
	private float _radiusX;
    private float _radiusY;
	private Vector3 _holdPosition;
    private Vector3 _dir;
    /// <summary>
    /// The knob's starting z rotation, added to every computed angle for both the direction flags
    /// and the knob rotation.
    /// </summary>
    private float _knobInitAngle = 0;
	private UICamera.MouseOrTouch _touch;

    public Transform FixedPos;
    public UILabel FourDir;
    public UILabel EightDir;
    public UILabel AllDir;
    public UILabel ChangeState;

    public Vector3 Dir
    {
        get { return _dir; }
    }

	// Use this for initialization
	void Start ()
	{
        _isFirstTouch = false;
        _needStandWhenStart = false;
        _stayOldState = false;
        _knobInitAngle = knob.transform.localRotation.eulerAngles.z;

        Release();
		if (cameraObject == null)
        {
            cameraObject = HudRoot.Instance.UICamera;
		}
        Vector3 position = cameraObject.WorldToScreenPoint(RadiusTrans.position);
		_radiusX = position.x;
		_radiusY = position.y;

        Vector3 pos = cameraObject.WorldToScreenPoint(LimitTrans.position);
        _xLimit = pos.x;
        _yLimit = pos.y;

        if (!ShowTestBtn)
        {
            FourDir.gameObject.SetActive(false);
            EightDir.gameObject.SetActive(false);
            AllDir.gameObject.SetActive(false);
            ChangeState.gameObject.SetActive(false);
        }
        else
        {
            FourDir.gameObject.SetActive(true);
            EightDir.gameObject.SetActive(true);
            AllDir.gameObject.SetActive(true);
            ChangeState.gameObject.SetActive(true);
        }
	}

    private JoystickDir GetJoystickDirByAngle(float angle)
    {
        // Negative angles are shifted up by 360, e.g. -30 becomes 330; angles of 0 and above are
        // used as given.
        float angle2 = angle;
        // 转到[0, 360]度范围
        if(angle2 < 0)
            angle2 = 360 - Mathf.Abs(angle2);
        
        // 一个方向上允许m_AngleThreshold度的偏移
        JoystickDir dir = JoystickDir.None;

        // Each test adds a flag when the angle is within the threshold of that axis: 0° gives
        // Right alone, 45° gives Right and Up (45 from each), and 30° gives Right only because it
        // is 60 from Up.
        if(Mathf.Min(angle2, Mathf.Abs(360 - angle2)) <= m_AngleThreshold)
        {
            dir |= JoystickDir.Right;
        }

        if(Mathf.Abs(angle2 - 90) <= m_AngleThreshold)
        {
            dir |= JoystickDir.Up;
        }
        
        if(Mathf.Abs(angle2 - 180) <= m_AngleThreshold)
        {
            dir |= JoystickDir.Left;
        }
        
        if(Mathf.Abs(angle2  - 270) <= m_AngleThreshold)
        {
            dir |= JoystickDir.Down;
        }

        // When a battle test hud is present, Front is added if the stick points the way the
        // character faces (Left when flipped, Right otherwise) and Back in every other case, so
        // pure Up with an unflipped character reports Up and Back.
        if (HudBattleTest.Instance != null)
        {
            CharacterBase character = HudBattleTest.Instance.Character;
            if ((character.Flipped && ((dir & JoystickDir.Left) == JoystickDir.Left))
                || (character.Flipped == false && ((dir & JoystickDir.Right) == JoystickDir.Right)))
            {
                //摇杆方向与角度方向一致
                dir |= JoystickDir.Front;           //当前为前方
            }
            else
            {
                //摇杆方向与角度方向不一致
                dir |= JoystickDir.Back;			//当前为后方
            }
        }

        return dir;
    }
    
    // 判斷方向
    public JoystickDir GetJoystickDirByAngle(Vector2 dir, float deltaAngle)
    {
        // 判斷是不是中央
        if(dir.x == 0 && dir.y == 0)
        {
            return JoystickDir.None;
        }
        
        // Atan2 gives -180 to 180 degrees measured from +x; e.g. (0,1) with deltaAngle 0 gives 90
        // and so Up.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + deltaAngle;
        return GetJoystickDirByAngle(angle);
    }
    
    // Update is called once per frame
	void Update ()
	{
		if (!_isPressing)
			return;

		if (_touch != null)
		{
			_holdPosition = _touch.pos;
		}

	    if (!IsFixedMode)
            FreedomMode();
        else
            FixedMode();

        // Components under their dead zone are zeroed, e.g. a deadX of 0.1 turns an x of 0.05 into
        // 0; lockX always zeroes x.
        if (lockX || Mathf.Abs(_dir.x) < deadX)
            _dir.x = 0;

        if (lockY || Mathf.Abs(_dir.y) < deadY)
            _dir.y = 0;

        // Caps the length at 1 while keeping the direction, e.g. (3,4) becomes (0.6,0.8); shorter
        // vectors keep their length.
        if (_dir.magnitude> 1)
            _dir.Normalize();

        // The angle is computed before any snapping, so CurJoystickMoveDir reflects the raw
        // direction even if the snapping below zeroes _dir.
        float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + _knobInitAngle;
        if(_dir.x == 0 && _dir.y == 0)
        {
            CurJoystickMoveDir = JoystickDir.None;           //当前按钮摇杆为为无方向
        }
        else
        {
            CurJoystickMoveDir = GetJoystickDirByAngle(angle);
        }

        // 4个方向控制
        if (Is4DirCtrl)
        {
            // Below half length the knob hides and the output is zero; above it the angle snaps to
            // the nearest axis, e.g. 60 becomes Up at 90, and exactly -45 falls to Right.
            if (_dir.magnitude > 0.5f)
            {
                knob.SetActive(true);       //显示方向调节按钮
                if (angle >= 45 && angle < 135)
                {
                    _dir = new Vector3(0, 1f, 0);
                    angle = 90;
                }
                if (angle >= -135 && angle < -45)
                {
                    _dir = new Vector3(0, -1f, 0);
                    angle = -90;
                }
                if ((angle >= 135 && angle <= 180) || (angle >= -180 && angle < -135))
                {
                    _dir = new Vector3(-1f, 0, 0);
                    angle = 180;
                }
                if (angle >= -45 && angle < 45)
                {
                    _dir = new Vector3(1f, 0, 0);
                    angle = 0;
                }
            }
            else
            {
                knob.SetActive(false);
                _dir = Vector3.zero;
            }
        }

        // 8个方向控制
        if (Is8DirCtrl)
        {
            // Snaps to 45° sectors of ±22.5°, e.g. 30 becomes (1,1) at 45; diagonals have length
            // √2 and are normalized below to about (0.71,0.71).
            if (_dir.magnitude > 0.5f)
            {
                knob.SetActive(true);
                if (angle >= -22.5f && angle < 22.5f)
                {
                    _dir = new Vector3(1f, 0, 0);
                    angle = 0;
                }
                if (angle >= 22.5f && angle < 67.5f)
                {
                    _dir = new Vector3(1f, 1f, 0);
                    angle = 45;
                }
                if (angle >= 67.5f && angle < 112.5f)
                {
                    _dir = new Vector3(0, 1f, 0);
                    angle = 90;
                }
                if (angle >= 112.5f && angle <= 157.5f)
                {
                    _dir = new Vector3(-1f, 1f, 0);
                    angle = 135;
                }
                if (angle >= -67.5f && angle < -22.5f)
                {
                    _dir = new Vector3(1f, -1f, 0);
                    angle = -45;
                }
                if (angle >= -112.5f && angle < -67.5f)
                {
                    _dir = new Vector3(0, -1f, 0);
                    angle = -90;
                }
                if (angle >= -157.5f && angle <= -112.5f)
                {
                    _dir = new Vector3(-1f, -1f, 0);
                    angle = -135;
                }
                if ((angle >= -180 && angle < -157.5f) || (angle > 157.5f && angle <= 180))
                {
                    _dir = new Vector3(-1f, 0, 0);
                    angle = 180;
                }
            }
            else
            {
                knob.SetActive(false);
                _dir = Vector3.zero;
            }
        }

        if (_dir.magnitude > 1)
            _dir.Normalize();

        knob.transform.localPosition = _dir * knobMoveScale;
        knob.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        SimInput.SetAxis(axisX, _dir.x);
        SimInput.SetAxis(axisY, _dir.y);

	}

	/// <summary>
	/// Starts a press: marks the first touch for base placement and shows the pressed sprite at
	/// full opacity and size 152.
	/// </summary>
	public void Hold()
	{
		_isFirstTouch = true;
		_isPressing = true;
        m_VirtualJoystickSprite.nextSprite = PressSprite;
        m_VirtualJoystickSprite.alpha = 1f;
        m_VirtualJoystickSprite.width = 152;
        m_VirtualJoystickSprite.height = 152;
        if (!alwaysShowKnob)
            knob.SetActive(true);
	}

	/// <summary>
	/// Ends a press: clears the shared flags, _dir and both axes, then returns the base to the
	/// local origin in free mode, or to FixedPos with a smaller sprite in fixed mode.
	/// </summary>
	public void Release()
	{
	    CurJoystickMoveDir = JoystickDir.None;
		_isPressing = false;
		_dir = Vector3.zero;

		SimInput.SetAxis(axisX, 0);
		SimInput.SetAxis(axisY, 0);
        
        if (!IsFixedMode)
        {
            m_VirtualJoystickSprite.nextSprite = ReleaseSprite;
            m_VirtualJoystickSprite.alpha = 0.4f;
            m_VirtualJoystickSprite.width = 152;
            m_VirtualJoystickSprite.height = 152;
            transform.localPosition = Vector3.zero;
        }
        else
        {
            m_VirtualJoystickSprite.nextSprite = ReleaseSprite;
            m_VirtualJoystickSprite.alpha = 0.4f;
            m_VirtualJoystickSprite.width = 120;
            m_VirtualJoystickSprite.height = 120;
            transform.localPosition = FixedPos.localPosition;
        }

        if (!alwaysShowKnob)
            knob.SetActive(false);
        else
            knob.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// NGUI press callback; the current touch is captured after Hold so that Update follows that
	/// finger until release clears it.
	/// </summary>
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
            Hold();
		    _touch = UICamera.currentTouch;
		}
		else
		{
            Release();
		    _touch = null;
		}
	}

    /// <summary>
    /// On the first pressed frame, places the base according to the touch's screen region relative
    /// to the radius and limit points, then sets _dir from the finger's world offset to the base.
    /// </summary>
    private void FreedomMode()
    {
        if (cameraObject == null)
        {
			cameraObject = HudRoot.Instance.UICamera;
		}
        Vector3 v = cameraObject.ScreenToWorldPoint(_holdPosition);

        if (_isFirstTouch)
        {
            _oldTouchPos = _holdPosition;
            // Below and left of the radius point the base goes to RadiusTrans; in the strips
            // beside that corner only one coordinate is pulled to RadiusTrans and the other keeps
            // its current value.
            if (_touch.pos.x < _radiusX && _touch.pos.y < _radiusY)
            {
                transform.localPosition = RadiusTrans.localPosition;
                _needStandWhenStart = false;
            }
            else if (_radiusX <= _touch.pos.x && _touch.pos.x <= _xLimit && _touch.pos.y < _radiusY)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, RadiusTrans.localPosition.y, 0);
                _needStandWhenStart = false;
            }
            else if (_radiusY <= _touch.pos.y && _touch.pos.y <= _yLimit && _touch.pos.x < _radiusX)
            {
                transform.localPosition = new Vector3(RadiusTrans.localPosition.x, transform.localPosition.y, 0);
                _needStandWhenStart = false;
            }
            else if (_radiusX <= _touch.pos.x && _touch.pos.x <= _xLimit && _radiusY <= _touch.pos.y && _touch.pos.y <= _yLimit)
            {
                // Inside the rectangle between the radius and limit points the base jumps under
                // the finger, so the output is held at zero until the finger moves.
                transform.position = v;
                _needStandWhenStart = true;
            }
            else if (_touch.pos.x <= _xLimit && _touch.pos.y >= _yLimit)
            {
                // Above the y limit the base is pinned to LimitTrans's height; x follows the
                // finger, or takes RadiusTrans's x when the touch is left of the radius point.
                if (_touch.pos.x >= _radiusX)
                {
                    transform.position = new Vector3(v.x, LimitTrans.position.y, 0);
                    _needStandWhenStart = false;
                }
                else
                {
                    transform.position = new Vector3(RadiusTrans.position.x, LimitTrans.position.y, 0);
                    _needStandWhenStart = false;
                }
            }
            else if (_touch.pos.y <= _yLimit && _touch.pos.x >= _xLimit)
            {
                // Past the x limit the base is pinned to LimitTrans's x; y follows the finger, or
                // takes RadiusTrans's y when the touch is below the radius point.
                if (_touch.pos.y >= _radiusY)
                {
                    transform.position = new Vector3(LimitTrans.position.x, v.y, 0);
                    _needStandWhenStart = false;
                }
                else
                {
                    transform.position = new Vector3(LimitTrans.position.x, RadiusTrans.position.y, 0);
                    _needStandWhenStart = false;
                }
            }
            else if (_touch.pos.x >= _xLimit && _touch.pos.y >= _yLimit)
            {
                transform.localPosition = LimitTrans.localPosition;
                _needStandWhenStart = false;
            }
            _isFirstTouch = false;
        }

        // A changed position clears _needStandWhenStart for the rest of the press; an unchanged
        // one marks the touch as still.
        if (_holdPosition != _oldTouchPos)
        {
            _oldTouchPos = _holdPosition;
            _stayOldState = false;
            _needStandWhenStart = false;
        }
        else
        {
            _stayOldState = true;
        }
        if (_needStandWhenStart && _stayOldState)
        {
            _dir = Vector3.zero;
        }
        else
        {
            // The offset is scaled by 4 and z is dropped, e.g. a finger 0.1 world units right of
            // the base gives an x of 0.4 and reaches 1 at 0.25; Update caps longer vectors.
            _dir = (v - transform.position) * 4;
            _dir.z = 0;
        }
    }

    /// <summary>
    /// Works like FreedomMode, except that the first touch moves the base, to FixedPos, only when
    /// it lies past both limits; otherwise the base stays where Release left it.
    /// </summary>
    private void FixedMode()
    {
        if (cameraObject == null)
        {
			cameraObject = HudRoot.Instance.UICamera;
		}
        Vector3 v = cameraObject.ScreenToWorldPoint(_holdPosition);

        if (_isFirstTouch)
        {
            _oldTouchPos = _holdPosition;
            if (_touch.pos.x >= _xLimit && _touch.pos.y >= _yLimit)
            {
                transform.localPosition = FixedPos.localPosition;
                _needStandWhenStart = false;
            }
            _isFirstTouch = false;
        }

        if (_holdPosition != _oldTouchPos)
        {
            _oldTouchPos = _holdPosition;
            _stayOldState = false;
            _needStandWhenStart = false;
        }
        else
        {
            _stayOldState = true;
        }
        if (_needStandWhenStart && _stayOldState)
        {
            _dir = Vector3.zero;
        }
        else
        {
            _dir = (v - transform.position) * 4;
            _dir.z = 0;
        }

    }

    public void Invoke_Test4Dir()
    {
        Is4DirCtrl = true;
        Is8DirCtrl = false;
    }

    public void Invoke_Test8Dir()
    {
        Is4DirCtrl = false;
        Is8DirCtrl = true;
    }

    public void Invoke_Test360Dir()
    {
        Is4DirCtrl = false;
        Is8DirCtrl = false;
    }

    public void Invoke_ChangeJoyStickState()
    {
        IsFixedMode = !IsFixedMode;
    }
}
