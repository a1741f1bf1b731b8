/*
 * Adds pathfinding bookkeeping to a parallelogram: row, column, a parent link, and g and h costs.
 * FCost is computed as the sum of g and h on each read. Of this class's own properties, only
 * FindingRate is serialised to JSON; the rest carry JsonIgnore.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GridPosBase : ParallelogRam  {
	protected int _row;//行
	protected int _cow;//列
	protected GridPosBase _parent;
	protected int _findingRate;//寻路类型
	protected float _gCost;
	protected float _hCost;
	protected float _fCost; //网格的成本f值
	
	public GridPosBase (Vector2 leftUpPos, Vector2 rightUpPos, Vector2 leftDownPos,  Vector2 rightDownPos)  : base(leftUpPos, rightUpPos, leftDownPos, rightDownPos) {
		this._findingRate = 0;
		this._gCost = 0;
		this._hCost = 0;
		this._fCost = 0;
	}
		
	[JsonIgnore]
	public int Row {
		set{_row = value;}
		get{return _row;}
	}
	
	[JsonIgnore]
	public int Cow {
		set{_cow = value;}
		get{return _cow;}
	}
	
	[JsonIgnore]
	public GridPosBase Parent {
		set{_parent = value;}
		get{return _parent;}
	}
	
	public int FindingRate {
		set{_findingRate = value;}
		get{return _findingRate;}
	}
	
	[JsonIgnore]
	public float GCost {
		set{_gCost = value;}
		get{return _gCost;}
	}
	
	[JsonIgnore]
	public float HCost {
		set{_hCost = value;}
		get{return _hCost;}
	}
	
	[JsonIgnore]
	public float FCost {
		// No setter; change GCost or HCost instead.
		get{return this._gCost + this._hCost;}
	}
}
