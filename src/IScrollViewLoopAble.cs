/// <summary>
/// Data side of a looping scroll view: item count, per-index refresh and sorting.
/// </summary>
public interface IScrollViewLoopAble
{
	int MaxCount { get; }
	void RefreshView(int index);
	void SortData(int result);
}
