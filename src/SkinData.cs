/*
 * Extends the fashion row with skin-only columns and turns each ';'-separated skill string into a
 * List<int> on first read. Each list is cached in a protected field, so it is parsed only once and
 * later edits to the source string are not reflected. Callers also share the same list instance,
 * so adding or removing items changes what every later read returns.
 */
using System.Collections.Generic;

/// <summary>
/// 時裝和皮肤共用数据结构
/// </summary>
public class SkinData : FashionData
{
    /// <summary>
    /// Each field is null until its matching getter first runs; Util.GetIntLstFromString then fills
    /// it from its string column.
    /// </summary>
    protected List<int> normalSkill1Lst;
    protected List<int> normalSkill2Lst;
    protected List<int> fixedSkillsLst;
    protected List<int> wuGongSkillsLst;
    protected List<int> skill1sLst;
    protected List<int> skill2sLst;
    protected List<int> hiddensLst;

    [CsvColumn] public int MoreWeaponId { get; set; }
    [CsvColumn] public string IconName { get; set; }
    [CsvColumn] public string HalfGraphName { get; set; }
    [CsvColumn] public string NormalSkill1 { get; set; }
    [CsvColumn] public string NormalSkill2 { get; set; }
    [CsvColumn] public string Skill1s { get; set; }
    [CsvColumn] public string Skill2s { get; set; }
    [CsvColumn] public string FixedSkills { get; set; }
    [CsvColumn] public string WuGongSkills { get; set; }
    [CsvColumn] public string HiddenSkills { get; set; }
    [CsvColumn] public string ShowAnim { get; set; }
    [CsvColumn] public string AppearFx { get; set; }
    [CsvColumn] public int AudioClipNum { get; set; }
    [CsvColumn] public float LightScale { get; set; }

    public List<int> NormalSkill1Lst
    {
        get
        {
            // Only a null field triggers parsing, and whatever list the first parse returns is
            // kept from then on.
            if (normalSkill1Lst == null)
            {
                normalSkill1Lst = Util.GetIntLstFromString(NormalSkill1, ';');
            }
            return normalSkill1Lst;
        }
    }

    public List<int> NormalSkill2Lst
    {
        get
        {
            if (normalSkill2Lst == null)
            {
                normalSkill2Lst = Util.GetIntLstFromString(NormalSkill2, ';');
            }
            return normalSkill2Lst;
        }
    }

    public List<int> FixedSkillsLst
    {
        get
        {
            if (fixedSkillsLst == null)
            {
                fixedSkillsLst = Util.GetIntLstFromString(FixedSkills, ';');
            }
            return fixedSkillsLst;
        }
    }

    public List<int> WuGongSkillsLst
    {
        get
        {
            if (wuGongSkillsLst == null)
            {
                wuGongSkillsLst = Util.GetIntLstFromString(WuGongSkills, ';');
            }
            return wuGongSkillsLst;
        }
    }

    public List<int> Skill1sLst
    {
        get
        {
            if (skill1sLst == null)
            {
                skill1sLst = Util.GetIntLstFromString(Skill1s, ';');
            }
            return skill1sLst;
        }
    }

    public List<int> Skill2sLst
    {
        get
        {
            if (skill2sLst == null)
            {
                skill2sLst = Util.GetIntLstFromString(Skill2s, ';');
            }
            return skill2sLst;
        }
    }

    public List<int> HiddensLst
    {
        get
        {
            if (hiddensLst == null)
            {
                // HiddenSkills is the source for HiddensLst, so the column and the cached list
                // have different names.
                hiddensLst = Util.GetIntLstFromString(HiddenSkills, ';');
            }
            return hiddensLst;
        }
    }
}
