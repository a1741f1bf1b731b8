/*
 * Keeps characters between two wall characters at the left and right edges of a play area.
 * ShowAirWall places the walls from a rect, and HideAirWall parks them off screen. Both mark the
 * cached wall x values dirty and record the left wall's y. GetLeanOffsetByY uses that y to slant
 * the allowed range by a configured angle, and ClampToAirWallPosX and IsInRange test positions
 * against those slanted bounds.
 */
using UnityEngine;

public class AirWallController : Singleton<AirWallController>
{
	public const int DEFAULT_WALL_CHARACTER_ID = 2;
	public const float OFFSET_X_FROM_MOVE_RANGE = 1f;

	/// <summary>
	/// float.MinValue marks the tangent as not yet computed; the getter fills it from the
	/// configured angle on first read.
	/// </summary>
	private float _offsetXByAngleFactor = float.MinValue;
	private float _airWallCheckOffsetX = 0.5f;
	private float _airWallClampOffsetX = 0.01f;

	private float _lhsWallPosX;
	private float _rhsWallPosX;
	private float _lhsWallPosY;
	private bool _lhsWallPosDirty = true;
	private bool _rhsWallPosDirty = true;
	private CharacterBase _lhsWallChar;
	private CharacterBase _rhsWallChar;
	private AirWallShowState _curAirWallShowState;

	#region Properties

	public CharacterBase LhsWallChar
	{
		get { return _lhsWallChar; }
		set { _lhsWallChar = value; }
	}

	public CharacterBase RhsWallChar
	{
		get { return _rhsWallChar; }
		set { _rhsWallChar = value; }
	}

	public AirWallShowState CurAirWallShowState
	{
		get { return _curAirWallShowState; }
		set { _curAirWallShowState = value; }
	}

	public float LhsWallPosX
	{
		get
		{
			// Refreshed only after _SetWallPosDirty; assigning LhsWallChar alone does not mark it
			// dirty. With no wall the value is float.MinValue, which leaves no left bound.
			if (_lhsWallPosDirty)
			{
				if (LhsWallChar != null)
				{
					_lhsWallPosX = LhsWallChar.transform.localPosition.x;
				}
				else
				{
					_lhsWallPosX = float.MinValue;
				}
				_lhsWallPosDirty = false;
			}
			return _lhsWallPosX;
		}
	}

	public float LhsWallPosY
	{
		get { return _lhsWallPosY; }
		set { _lhsWallPosY = value; }
	}

	public float RhsWallPosX
	{
		get
		{
			if (_rhsWallPosDirty)
			{
				if (RhsWallChar != null)
				{
					_rhsWallPosX = RhsWallChar.transform.localPosition.x;
				}
				else
				{
					// float.MaxValue leaves no right bound.
					_rhsWallPosX = float.MaxValue;
				}
				_rhsWallPosDirty = false;
			}
			return _rhsWallPosX;
		}
	}

	public float OffsetXByAngleFactor
	{
		get
		{
			if (_offsetXByAngleFactor == float.MinValue)
			{
				_offsetXByAngleFactor = Mathf.Tan(Mathf.Deg2Rad * ConfigManager.Instance.m_AirWallAngle);
			}
			return _offsetXByAngleFactor;
		}
		set { _offsetXByAngleFactor = value; }
	}
	#endregion

	#region Public Methods

	public void AddListener()
	{
		Broadcast.BroadcastMsg.Instance.AddListener(
			MSG_HUD.AIR_WALL_ON_CREATED.ToString(),
			_OnAirWallCreated);
	}

	public void ReleaseListener()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener(
			MSG_HUD.AIR_WALL_ON_CREATED.ToString(),
			_OnAirWallCreated);
	}

	public void HideAirWall()
	{
		CurAirWallShowState = AirWallShowState.Hide;
		LhsWallChar.transform.localPosition = Common.OUT_OF_SCREEN_POS;
		RhsWallChar.transform.localPosition = Common.OUT_OF_SCREEN_POS;
		_SetWallPosDirty();
		// Read after the move, so lean offsets are measured from the wall's new world y.
		LhsWallPosY = LhsWallChar.transform.position.y;
	}

	public void ShowAirWall(Rect showRect)
	{
		CurAirWallShowState = AirWallShowState.Show;
		LhsWallChar.transform.localPosition = new Vector3(
			showRect.xMin + ConfigManager.Instance.m_LhsAirWallOffsetMoveRangeX,
			showRect.yMax,
			-500);
		RhsWallChar.transform.localPosition = new Vector3(
			showRect.xMax - ConfigManager.Instance.m_RhsAirWallOffsetMoveRangeX,
			showRect.yMax,
			500);
		_SetWallPosDirty();
		LhsWallPosY = LhsWallChar.transform.position.y;
	}

	public float GetLeanOffsetByY(float charPosY)
	{
		// Example: an angle of 45 gives a factor of 1. With wall y 10 and character y 7, both
		// bounds shift by +3 in x.
		float deltaX = LhsWallPosY - charPosY;
		return deltaX * OffsetXByAngleFactor;
	}

	public float ClampToAirWallPosX(float posX, float posY)
	{
		if (CurAirWallShowState == AirWallShowState.Show)
		{
			float leanOffset = GetLeanOffsetByY(posY);
			// Example with the left wall at x -10 and no lean: posX -9.8 is inside the 0.5 check
			// margin and is pushed to -9.49, 0.01 past it. The left test runs first, so it wins
			// when the walls are closer together than the margins.
			if (posX <= (LhsWallPosX + _airWallCheckOffsetX + leanOffset))
			{
				return LhsWallPosX + _airWallCheckOffsetX + leanOffset + _airWallClampOffsetX;
			}
			if (posX >= (RhsWallPosX + leanOffset - _airWallCheckOffsetX))
			{
				return RhsWallPosX + leanOffset - _airWallCheckOffsetX - _airWallClampOffsetX;
			}
			return posX;
		}
		return posX;//不需要调整
	}

	public Vector3 ClampToAirWallPos(Vector3 value)
	{
		if (CurAirWallShowState == AirWallShowState.Show)
		{
			return new Vector3(ClampToAirWallPosX(value.x, value.y), value.y, value.z);
		}
		return value;//不需要调整
	}

	/// <summary>
	/// Ignores the show state and uses only the 0.01 margin, so a position clamped by
	/// ClampToAirWallPosX counts as in range.
	/// </summary>
	public bool IsInRange(Vector2 pos)
	{
		float leanOffset = GetLeanOffsetByY(pos.y);
		return (LhsWallPosX + _airWallClampOffsetX + leanOffset) <= pos.x &&
		       pos.x <= (RhsWallPosX - _airWallClampOffsetX + leanOffset);
	}

	#endregion

	#region Private Methods

	private void _SetWallPosDirty()
	{
		_lhsWallPosDirty = true;
		_rhsWallPosDirty = true;
	}

	void _OnAirWallCreated()
	{
		LhsWallChar.MoveCtrl.NeedBufferZ = false;
		RhsWallChar.MoveCtrl.NeedBufferZ = false;
		HideAirWall();
	}
	#endregion
}
