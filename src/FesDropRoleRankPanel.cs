/// <summary>
/// A role rank panel that builds RoleRankItem rows from the rank info held by
/// HuoDongFesDropManager.
/// </summary>
public class FesDropRoleRankPanel : RankRolePanelBase
{
    protected override string GetPrefabResPath()
    {
        return "Hud/$Items/RoleRankItem";
    }
    public override RankListInfo RankInfo
    {
        get
        {
            return HuoDongFesDropManager.Instance.FesDropRankInfo.RankInfo;
        }
    }
}
