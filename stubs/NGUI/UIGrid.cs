// Replaces the NGUI UI kit: UIGrid (places its children on a grid of fixed cells).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	/// <summary>Which corner of the whole grid sits on this object.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per row; 0 = no limit.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;
	[NonSerialized] public Comparison<Transform> onCustomSort;

	/// <summary>Lays the grid out at its next update.</summary>
	public bool repositionNow
	{
		set
		{
			if (value) enabled = true;
		}
	}

	/// <summary>The children that take a cell, in cell order.</summary>
	public List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorting == Sorting.Alphabetic) StableSort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) StableSort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) StableSort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) StableSort(list, onCustomSort);
		return list;
	}

	static void StableSort(List<Transform> list, Comparison<Transform> cmp)
	{
		List<KeyValuePair<int, Transform>> keyed = new List<KeyValuePair<int, Transform>>();
		for (int i = 0; i < list.Count; i++) keyed.Add(new KeyValuePair<int, Transform>(i, list[i]));
		keyed.Sort((a, b) =>
		{
			int r = cmp(a.Value, b.Value);
			return r != 0 ? r : a.Key.CompareTo(b.Key);
		});
		for (int i = 0; i < list.Count; i++) list[i] = keyed[i].Value;
	}

	protected virtual void Start()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>Puts every listed child in its cell: cell i goes to column i % maxPerLine, row i / maxPerLine, then the whole grid is shifted to its pivot.</summary>
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform c = list[i];
			float z = c.localPosition.z;
			c.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float spanX = maxX * cellWidth;
			float spanY = maxY * cellHeight;
			float fx = Mathf.Lerp(0f, spanX, po.x);
			float fy = Mathf.Lerp(-spanY, 0f, po.y);
			foreach (Transform c in list)
			{
				Vector3 p = c.localPosition;
				p.x -= fx;
				p.y -= fy;
				c.localPosition = p;
			}
		}

		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.InvalidateBounds();
	}
}
