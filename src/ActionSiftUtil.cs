
/// <summary>
/// Decides whether a skill component keeps hitting a target in a given action state, from a sift
/// table row picked by id, and picks which sift id applies in the current fight mode. A row in Sift
/// mode is an allow list and any other row is a block list; an entry of 19 matches every action
/// type in either list.
/// </summary>
public class ActionSiftUtil
{
    #region 技能是否继续打击

    /// <summary>
    /// No row for siftType gives false. Example: allow list {3,5} with curType 5 gives true, block
    /// list {3,5} gives false; an empty allow list gives false, an empty block list true.
    /// </summary>
    public static bool SiftAction(int siftType, ActionType curType)
    {
        ActionBeHitSiftData actionBeHitSiftData = Ex.GetObject(DataManager.ActionBeHitSiftData, siftType);

        if (actionBeHitSiftData == null) return false;

        if (actionBeHitSiftData.CheckType == ActionCheckType.Sift)
        {
            //筛选
            for (int i = 0, imax = actionBeHitSiftData.SiftArr.Length; i < imax; i++)
                if (actionBeHitSiftData.SiftArr[i] == (int)curType || actionBeHitSiftData.SiftArr[i] == 19)
                    return true;
            return false;
        }

        //过滤
        for (int i = 0, imax = actionBeHitSiftData.FilterArr.Length; i < imax; i++)
        {
            if (actionBeHitSiftData.FilterArr[i] == (int)curType || actionBeHitSiftData.FilterArr[i] == 19)
                return false;
        }
        return true;
    }

    public static bool SiftAction(SkillCompData skillCompData, ActionType curType)
    {
        if (skillCompData == null)
            return false;
        return SiftAction(skillCompData.SiftType, curType);
    }

    #endregion

    #region 切换筛选规则

    /// <summary>
    /// With no current fight mode the normal sift id is returned.
    /// </summary>
    public static int GetSiftTypeByFightMode(SkillCompData skillCompData)
    {
        if (FightManager.Instance.CurFightMode == null)
            return skillCompData.SiftType;

        FightModeType fightModeType = FightManager.Instance.CurFightMode.FightModeType;

        if (fightModeType == FightModeType.KOF ||
            fightModeType == FightModeType.ThreeVSThree)
            return skillCompData.SiftTypePVP;
        else
            return skillCompData.SiftType;
    }

    #endregion
}
