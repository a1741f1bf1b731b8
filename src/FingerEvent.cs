/*
 * Turns horizontal drags into swipe events by running the onRightDirection or onLeftDirection
 * EventDelegate lists. OnDragStart and OnDragEnd compare mouse X positions against _threshodX and
 * are ignored while a guide or plot is active; CalDeltaPos compares the stored finger positions
 * against MoveMinRange instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class FingerEvent : MonoBehaviour
{
	bool _realTimeFlag = false; //是否实时监控
	bool _beginFlag = false;

	private Vector2 _startFingerPos;
	private Vector2 _endFingerPos;
	private float _xMoveDistance;
	private float _yMoveDistance;

	public int MoveMinRange = 50;

    public List<EventDelegate> onRightDirection = new List<EventDelegate>();

    public List<EventDelegate> onLeftDirection = new List<EventDelegate> ();

	/// <summary>
	/// Points at the firing component while its list executes; while it is set, every FingerEvent's
	/// swipe handlers do nothing, so a handler cannot trigger a nested swipe.
	/// </summary>
	public static FingerEvent current;
	float _threshodX = 10f;

	void Start ()
	{
	}

	void OnTriggerEnter ()
	{

	}
    public void TestLog()
    {
        PG.PGDebug.LogError("Log");
    }

	float _dragStartPosX;
	float _dragEndPosX;
	void OnDragStart()
	{
		// 新手引导阶段不会执行
		//指引阶段屏蔽滑动事件
		if (GuideManager.Instance.Guiding||PlotManager.Instance.IsPlotting) return;

		_dragStartPosX = Input.mousePosition.x;
	}

	void OnDragEnd()
	{
		// 新手引导阶段不会执行
		//指引阶段屏蔽滑动事件
		if (GuideManager.Instance.Guiding||PlotManager.Instance.IsPlotting) return;

		_dragEndPosX = Input.mousePosition.x;
		// With the threshold of 10, a start X of 100 fires right at 110 or more, left at 90 or
		// less, and nothing in between.
		if (_dragEndPosX - _dragStartPosX >= _threshodX) 
		{
			OnRightDirection ();
		}
		else if (_dragStartPosX - _dragEndPosX >= _threshodX) 
		{
			OnLeftDirection ();
		}
    }

    /// <summary>
    /// 计算鼠标滑动差值
    /// </summary>
    public void CalDeltaPos()
    {
        _xMoveDistance = Mathf.Abs(_endFingerPos.x - _startFingerPos.x);

        // A move of exactly MoveMinRange still counts as a swipe.
        if (_xMoveDistance < MoveMinRange)
        {
            return;
        }
			
        if (_endFingerPos.x - _startFingerPos.x > 0)//right
        {
            OnRightDirection();
        }
        else//left
        {
            OnLeftDirection();
        }
    }

	protected virtual void OnRightDirection()
	{
        // Disabled components don't fire.
        if (current == null && enabled)
        {
            current = this;
            EventDelegate.Execute(onRightDirection);
            current = null;
        }
    }

    protected virtual void OnLeftDirection()
    {
        if (current == null && enabled)
        {
            current = this;
            EventDelegate.Execute(onLeftDirection);
            current = null;
        }
    }
}
