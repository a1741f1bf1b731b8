/*
 * Moves a character along a ballistic arc each frame once its start delay has run out, using the
 * velocity, gravity, plane height and callbacks kept in GravityMoveBase. SetInitFlyOffset sets up
 * a one-time vertical lift that is applied on the first moving frame. Each frame adds v0·dt +
 * ½·g·dt² vertically and Vh·dt horizontally, ends a fall at the plane, caps rightward drift at
 * MaxOffsetX and then advances v0. After the move, the plane callback reports landing and a
 * one-shot edge callback reports contact with a camera edge or an air wall.
 */
using System;
using UnityEngine;

public sealed class GravityMoveCharacter : GravityMoveBase 
{
    /// <summary>
    /// Sum of the horizontal steps applied since Init; a rightward step is shortened so that this
    /// sum stops at MaxOffsetX.
    /// </summary>
    private float m_HasMovedOffstX;
    private float m_InitFlyOffset;
    /// <summary>
    /// False means the lift in m_InitFlyOffset has not been applied yet; SetInitFlyOffset sets it
    /// back to false, so each new offset is applied once.
    /// </summary>
    private bool m_FlyOffsetInited = false;

    public sealed override GravityMoveStrategy GravityStrategy
    {
        get { return GravityMoveStrategy.Character; }
    }

    private void _ResetData()
    {
        m_HasMovedOffstX = 0f;
    }

    public override void Init(Gravity2 manager, float planePosY, Vector2 forceVec, float gravity, EventDelegate.Callback firstTouchPlaneCallBack, EventDelegate.Callback overCallback, Action<EdgeAttackType, int> touchScreenEdgeCallback = null)
    {
        base.Init(manager, planePosY, forceVec, gravity, firstTouchPlaneCallBack, overCallback, touchScreenEdgeCallback);
        // Only the horizontal total is cleared here; the fly-offset flag keeps its value until
        // SetInitFlyOffset resets it.
        _ResetData();
    }

    public void SetInitFlyOffset(float initFlyOffset)
    {
        m_InitFlyOffset = initFlyOffset;
        m_FlyOffsetInited = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_over) return;
        if (m_Pause) return;

        // During the delay, time is only accumulated; movement starts on the first call after
        // _timing has reached _delayTime.
        if (_timing < _delayTime)
        {
            _timing += deltaTime;
            return;
        }

        // The lift is applied before _oldPos is captured, so it does not count as rising in the
        // _drop test below.
        if (!m_FlyOffsetInited)
        {
            Vector3 position = CachedTransform.position;
            CachedTransform.position = new Vector3(position.x, position.y + m_InitFlyOffset, position.z);
            m_FlyOffsetInited = true;
        }

        _oldPos = CachedTransform.position;

        // Example: v0 5, _gravity -10 and deltaTime 0.1 give 0.5 - 0.05 = 0.45, and v0 then
        // becomes 4.
        float moveYaxis = v0 * deltaTime + 0.5f * _gravity * deltaTime * deltaTime;
        float moveXaxis = Vh * deltaTime;
        if (_drop)
        {
            // While falling, a step that would pass below the plane is shortened so it lands
            // exactly on it: y 0.3, plane 0 and step -0.5 give -0.3.
            if (CachedTransform.position.y + moveYaxis < _planePosY)
            {
                moveYaxis = _planePosY - CachedTransform.position.y;
            }
        }
        //设置x范围
        if (moveXaxis > 0 && m_HasMovedOffstX + moveXaxis > MaxOffsetX)
        {
            // Example: MaxOffsetX 2 with 1.8 already moved cuts a step of 0.5 down to 0.2.
            moveXaxis = MaxOffsetX - m_HasMovedOffstX;
        }
        else if (moveXaxis < 0 && m_HasMovedOffstX + moveXaxis < MaxOffsetX)
        {
            moveXaxis = MaxOffsetX - m_HasMovedOffstX;
        }
        m_HasMovedOffstX += moveXaxis;
        CachedTransform.position += new Vector3(moveXaxis, moveYaxis, 0);

        // _drop is true when this frame did not raise the object, a zero step included; the next
        // frame uses it for the plane clamp.
        _drop = CachedTransform.position.y <= _oldPos.y;
        // Velocity is advanced after the move, so the step above used the velocity from the start
        // of the frame.
        v0 = v0 + _gravity * deltaTime;

        // Nothing here clears this callback, so it runs on every frame that ends at or below the
        // plane while falling.
        if (CachedTransform.position.y <= _planePosY && _drop && _firstTouchPlaneCallBack != null)
        {
            _firstTouchPlaneCallBack();
        }

        //与屏幕边界碰撞
        if (_touchEdgeCallback != null)
        {
            // Only the edge the object is moving toward is tested: _edgeX.x is the left bound and
            // _edgeX.y the right one. The second argument is 0 for left and 1 for right.
            if ( Vh < 0 )
            {
                if ( CachedTransform.position.x <= CameraManager.Instance.CameraFollower._edgeX.x  ) 
                {
                    Vh = 0f;
                    _touchEdgeCallback( EdgeAttackType.Screen,0 );
                    // Clearing the callback makes the edge report fire once; the return skips the
                    // remaining tests for this frame.
                    _touchEdgeCallback = null;
                    return;
                }
            }
            if ( Vh > 0 ) 
            {
                if ( CachedTransform.position.x >= CameraManager.Instance.CameraFollower._edgeX.y ) 
                {
                    Vh = 0f;
                    _touchEdgeCallback(EdgeAttackType.Screen, 1);
                    _touchEdgeCallback = null;
                    return;
                }
            }

            //空气墙边界特判，因为玩家角色可以碰到边界再由Gravity2移动以便打断
            if (Vh <0  && CachedTransform.position.x <= Singleton<AirWallController>.Instance.LhsWallPosX)
            {
                // Reached only when no screen edge was hit this frame; it reports AirWall with the
                // same 0 for left and 1 for right.
                Vh = 0f;
                _touchEdgeCallback(EdgeAttackType.AirWall, 0);
                _touchEdgeCallback = null;
                return;
            }
            if (Vh >0 && CachedTransform.position.x >= Singleton<AirWallController>.Instance.RhsWallPosX)
            {
                Vh = 0f;
                _touchEdgeCallback(EdgeAttackType.AirWall, 1);
                _touchEdgeCallback = null;
                return;
            }
        }
    }
}
