/// <summary>
/// 平行四边形 主要为了排除矩形
/// 左上角 右上角 右下角和左下角
/// </summary>
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Stores four corners and the centre where the diagonals cross; subclasses supply the edge
/// intercepts, which default to 0 here.
/// </summary>
public class ParallelogRam  {
	protected Vector2 _centerPos;
	protected Vector2 _leftUpPos;
	protected Vector2 _leftDownPos;
	protected Vector2 _rightUpPos;
	protected Vector2 _rightDownPos;
	
	public ParallelogRam(Vector2 leftUpPos, Vector2 rightUpPos, Vector2 leftDownPos,  Vector2 rightDownPos) {
		this._leftUpPos = leftUpPos;
		this._rightUpPos = rightUpPos;
		this._leftDownPos = leftDownPos;
		this._rightDownPos = rightDownPos;
		//算出ram中点
		Vector2 v2 = new Vector2();
		// The centre solves leftUp + u * v2 = rightUp + t * v1 by Cramer's rule, with D as the
		// determinant; only u is needed. Example: corners (0,1), (1,1), (0,0) and (1,0) give D =
		// -2, u = 0.5 and a centre of (0.5, 0.5). Corners whose diagonals are parallel make D
		// zero.
		v2.x = this._rightDownPos.x - this._leftUpPos.x;
		v2.y = this._rightDownPos.y - this._leftUpPos.y;
		Vector2 v1 = new Vector2();
		v1.x = this._leftDownPos.x - this._rightUpPos.x;
		v1.y = this._leftDownPos.y - this._rightUpPos.y;
		float t;
		float u;
		float D = (-v1.x * v2.y + v2.x * v1.y);
		Vector2 s = _leftUpPos - _rightUpPos;
		t = (-v2.y * s.x + v2.x * s.y) / D;
		u = (v1.x * s.y - v1.y * s.x) / D;
		this._centerPos = this._leftUpPos + u * v2;
	}
	
	public Vector2 CenterPos {
		get {
			return this._centerPos;
		}
	}
	
	public Vector2 LeftUpPos {
		get {
			return this._leftUpPos;	
		}
	}
	
	public Vector2 LeftDownPos {
		get {
			return this._leftDownPos;	
		}
	}
	
	public Vector2 RightUpPos {
		get {
			return this._rightUpPos;	
		}
	}
	
	public Vector2 RightDownPos {
		get {
			return this._rightDownPos;	
		}
	}
	
	public bool Contains(Vector2 pos) {
		return false;
	}
	
	/// <summary>
	/// Reports overlap when any corner of either shape passes the other shape's Contains test.
	/// </summary>
	public bool IsIntersection(ParallelogRam anotherP) {
		if (this.Contains(anotherP.LeftUpPos) || this.Contains(anotherP.LeftDownPos) ||
		    this.Contains(anotherP.RightUpPos) || this.Contains(anotherP.RightDownPos)) {
			return true;
		}
		if (anotherP.Contains(this._leftUpPos) || anotherP.Contains(this._leftDownPos) || 
			anotherP.Contains(this._rightUpPos) || anotherP.Contains(this._rightDownPos)) {
			return true;
		}
		return false;
	}
	
	public virtual float GetLeftIntersept() {
		return 0;
	}

	public virtual float GetRightIntersept() {
		return 0;
	}

	public virtual float GetUpIntersept() {
		return 0;
	}

	public virtual float GetDownIntersept() {
		return 0;
	}
}
