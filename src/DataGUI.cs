/*
 * Base for the skill editor's pages: it keeps the editor, the skill and the character being drawn,
 * and a layout cursor that controls advance row by row. The cursor fields are static, so every
 * page shares one position. OnGUI resets the cursor to one row below the top on each draw.
 */
using UnityEngine;

/// <summary>
/// 技能编辑窗口的分页基类：记下编辑器、当前技能和角色，按行往下排控件
/// </summary>
public class DataGUI
{
    /// <summary>
    /// 一行的高度
    /// </summary>
    public static float _vetical = 40;
    public static float _curVetical = 0;
    public static float _curHorizonal = 0;

    protected SkillGUIController _manager;
    protected SkillData _skillData;
    protected CharacterBase _character;

    public virtual void Init(SkillGUIController manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// 每次绘制从窗口顶端重新排
    /// </summary>
    public virtual void OnGUI(SkillData skillData, CharacterBase character)
    {
        _skillData = skillData;
        _character = character;
        _curVetical = _vetical;
        _curHorizonal = 0;
    }

    /// <summary>
    /// 输入框里的数字；空的或不是数字时保留原值
    /// </summary>
    public static int ParseInt(string text, int fallback)
    {
        int value;
        return int.TryParse(text, out value) ? value : fallback;
    }

    public static float ParseFloat(string text, float fallback)
    {
        float value;
        return float.TryParse(text, out value) ? value : fallback;
    }

    /// <summary>
    /// 下移一行；newLine为false时是标题与其输入框之间的间距，不回到行首
    /// </summary>
    public static void AddVetical(float vetical, bool newLine = true)
    {
        // For example, AddVetical(40) from 40 moves to 80 and back to column 0; with newLine false
        // the column stays where it was.
        _curVetical += vetical;
        if (newLine)
        {
            _curHorizonal = 0;
        }
    }
}
