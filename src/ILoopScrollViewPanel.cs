/// <summary>
/// Panel owning a LoopScrollView and UIGrid that initialises, refreshes and repositions its items.
/// </summary>
public interface ILoopScrollViewPanel
{
	LoopScrollView GetLoopScrollView();
	UIGrid GetGrid();
	void Init();
	void OnItemChange();
	void UpdateUI();
	void ReadyReposition(bool _resetPosition);
}
