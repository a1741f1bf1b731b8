/*
 * Marks a character as having reached the battlefield edge. It compares the character's position
 * with the controller's border ranges, shrunk inward by configured margins. When the check passes,
 * Trigger ends the current skill and starts the configured one, keeping the character's facing.
 */
using UnityEngine;

/// <summary>
/// 碰到战场边界的判定
/// </summary>
public class CheckHitBorder : CheckParamBase
{
    /// <summary>
    /// Inward margin from the horizontal borders; a negative value turns off the horizontal test.
    /// </summary>
    private float m_RangeX;
    private float m_RangeY;

    public CheckHitBorder(CheckController controller, string param) : base(controller, param)
    {
    }

    public override CheckType CheckParamType
    {
        get { return CheckType.HitOnBorder; }
    }

    public float RangeX
    {
        get { return m_RangeX; }
        set { m_RangeX = value; }
    }

    public float RangeY
    {
        get { return m_RangeY; }
        set { m_RangeY = value; }
    }

    /// <summary>
    /// Reads the two margins from the fifth and sixth config fields; a field that fails to parse
    /// leaves its margin at 0, meaning the character must touch the border exactly.
    /// </summary>
    protected override bool Parse(string param)
    {
        if (!base.Parse(param))
        {
            return false;
        }

        if (m_ParamArr.Length < 6)
        {
            Debug.LogError(string.Format("配置格式不正确: {0}", param));
            return false;
        }

        float.TryParse(m_ParamArr[4], out m_RangeX);
        float.TryParse(m_ParamArr[5], out m_RangeY);

        return true;
    }

    public override bool Check()
    {
        bool bRet = false;
        Vector2 pos = m_Controller.Character.transform.position;
        // The X test runs first and returns at once on a hit, so the Y test only decides when X
        // does not match. Example: BorderRangeX (-10, 10) with margin 2 passes for x ≤ -8 or x ≥
        // 8.
        if (m_RangeX >= 0)
        {
            if (pos.x <= (m_Controller.BorderRangeX.x + m_RangeX) ||
                pos.x >= (m_Controller.BorderRangeX.y - m_RangeX))
            {
                bRet = true;
                return bRet;
            }
        }

        if (m_RangeY >= 0)
        {
            if (pos.y <= (m_Controller.BorderRangeY.x + m_RangeY) ||
                pos.y >= (m_Controller.BorderRangeY.y - m_RangeY))
            {
                bRet = true;
            }
        }

        return bRet;
    }

    public override bool Trigger()
    {
        if (!base.Trigger())
        {
            return false;
        }

        CharacterBase ch = m_Controller.Character;
        if (ch == null || ch.AnimaCtrl == null || ch.SkillCtrl == null)
        {
            return false;
        }

        // The running skill is ended before the linked skill starts, so the two do not overlap.
        ch.SkillCtrl.EndSkill();
        ch.SkillCtrl.TriggerSkill(SkillID, ch.Flipped, null, LinkRate);
        return true;
    }

}
