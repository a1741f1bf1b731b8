/*
 * Obstacle parallelogram whose side slope comes from a rotation in degrees as -tan(90 - rotate).
 * Its intercepts are computed through the top corners in the same way as the fight grid.
 */
using UnityEngine;

public class ObstacleGrid : ParallelogRam {
	private int _rotate;
	private float _slope;
	
	public ObstacleGrid(Vector2 leftUpPos, Vector2 rightUpPos, Vector2 leftDownPos,  Vector2 rightDownPos, int rotate) : base(leftUpPos, rightUpPos, leftDownPos, rightDownPos) {
		// Example: rotate 45 gives slope -1, while rotate 0 gives a slope of very large magnitude.
		this._rotate = rotate;
		//这里我们求出平行四边形的斜率
		this._slope = -Mathf.Tan((90 - this._rotate) * Mathf.Deg2Rad); //这个为平行线 另外一半应该为垂直线
	}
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
}
