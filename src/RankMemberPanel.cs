/// <summary>
/// Loop-scroll panel whose Init override and new-hidden methods all have empty bodies.
/// </summary>
public class RankMemberPanel : LoopScrollViewPanelBase
{
    public override void Init()
    {
    }

    public new virtual void OnItemChange()
    {
    }

    public new virtual void UpdateUI()
    {
    }

    public new virtual void ReadyReposition(bool _resetPosition)
    {
    }
}
