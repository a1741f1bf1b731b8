/*
 * Grid cell shaped as a parallelogram whose slanted sides follow a stored slope. The left and
 * right intercepts solve y = slope * x + b through the top corners. The up and down intercepts
 * take the y of the left corners, treating the top and bottom edges as horizontal.
 */
using UnityEngine;
using System.Text;

public class GridFightPos : GridPosBase {
	private float _slope; //这个斜率为主角网格的移动斜率
	
	public GridFightPos(Vector2 leftUpPos, Vector2 rightUpPos, Vector2 leftDownPos, Vector2 rightDownPos, float slope) : base(leftUpPos, rightUpPos, leftDownPos, rightDownPos) {
		this._slope = slope;
	}
	
	public float Slope {
		get {
			return this._slope;
		}
		
		set {
			this._slope = value;
		}
	}
	
	/// <summary>
	/// Example: a left-up corner of (2, 5) with slope 0.5 gives 5 - 1 = 4.
	/// </summary>
	public override float GetLeftIntersept() {
		return -this._leftUpPos.x * this._slope + this._leftUpPos.y;
	}
	
	public override float GetRightIntersept() {
		return -this._rightUpPos.x * this._slope + this._rightUpPos.y;
	}
	
	public override float GetUpIntersept() {
		return this._leftUpPos.y;
	}
	
	public override float GetDownIntersept() {
		return this._leftDownPos.y;
	}
	
	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.Append("LeftUpPos->");
		sb.Append(LeftUpPos);
		sb.Append("LeftDownPos->");
		sb.Append(LeftDownPos);
		sb.Append("RightUpPos->");
		sb.Append(RightUpPos);
		sb.Append("RightDownPos->");
		sb.Append(RightDownPos);
		return sb.ToString();
	}
	
}
