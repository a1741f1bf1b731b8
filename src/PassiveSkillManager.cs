/*
 * Lazily created singleton that turns a passive skill type and its parameter string into a ready
 * skill object. It also expands passive skill table data into parameter fields for star upgrade
 * tips. GetPassiveSkill first creates the matching subclass, then calls its Init with the same
 * string, so callers get initialised skills. Types without a mapping yield null.
 */
using System.Text;
using PG;

public class PassiveSkillManager
{
    #region 单例

    static PassiveSkillManager _instance;

    /// <summary>
    /// The first access creates the instance and runs its Init.
    /// </summary>
    public static PassiveSkillManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PassiveSkillManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    #endregion

    public void Init()
    {

    }

    public PassiveSkillBase GetPassiveSkill(PassiveSkillController manager, PassiveSkillType passiveSkillType, string param)
    {
        PassiveSkillBase newPassiveSkill = CreatePassiveSkill(manager, passiveSkillType, param);
        if (newPassiveSkill != null)
            newPassiveSkill.Init(manager, param);
        return newPassiveSkill;
    }

    /// <summary>
    /// Maps the type to a class only; Init is left to GetPassiveSkill. Any type not listed returns
    /// null, AddDamage and AddFlyGravity among them.
    /// </summary>
    PassiveSkillBase CreatePassiveSkill(PassiveSkillController manager, PassiveSkillType passiveSkillType, string param)
    {
        PassiveSkillBase newPassiveSkillBase = null;

        if (passiveSkillType == PassiveSkillType.Block)//格挡
        {
            newPassiveSkillBase = new PassiveSkillBlock();
        }
        else if (passiveSkillType == PassiveSkillType.Crit)//暴击
        {
            newPassiveSkillBase = new PassiveSkillCrit();
        }
        else if (passiveSkillType == PassiveSkillType.OppoAddHurtByHealth)//当前生命比例提高伤害
        {
            newPassiveSkillBase = new PassiveSkillOppoAddHurtByHealth();
        }
        else if (passiveSkillType == PassiveSkillType.Backstab)//背刺
        {
            newPassiveSkillBase = new PassiveSkillBackstab();
        }
        else if (passiveSkillType == PassiveSkillType.Vampire)//吸血鬼
        {
            newPassiveSkillBase = new PassiveSkillVampire();
        }
        else if (passiveSkillType == PassiveSkillType.Vertigo)//眩晕
        {
            newPassiveSkillBase = new PassiveSkillVertigo();
        }
        else if (passiveSkillType == PassiveSkillType.ReduceOppoSpeed)//群体减慢速度
        {
            newPassiveSkillBase = new PassiveSkillReduceOppoSpeed();
        }
        else if (passiveSkillType == PassiveSkillType.Poison)//毒
        {
            newPassiveSkillBase = new PassiveSkillPoison();
        }
        else if (passiveSkillType == PassiveSkillType.AddAttack)//属性状态->提高攻击力(按比例)
        {
            newPassiveSkillBase = new PassiveSkillStateAddAttack();
        }
        else if (passiveSkillType == PassiveSkillType.AddDefence)//属性状态->提高防御力(按比例)
        {
            newPassiveSkillBase = new PassiveSkillStateAddDefence();
        }
        else if (passiveSkillType == PassiveSkillType.AddHealth)//属性状态->提高生命(按比例)
        {
            newPassiveSkillBase = new PassiveSkillStateAddHealth();
        }
        else if (passiveSkillType == PassiveSkillType.AddLANSALIX)//属性状态->提高攻击力，防御力，生命
        {
            newPassiveSkillBase = new PassiveSkillStateAddLANSALIX();
        }
        else if (passiveSkillType == PassiveSkillType.HealthReduceToBuff)//属性状态->生命降到XX%时获得buff
        {
            newPassiveSkillBase = new PassiveSkillStateHealthReduceToBuff();
        }
        else if (passiveSkillType == PassiveSkillType.HealthReduceToPS)//属性状态->生命降到XX%时当前被动技能变为另一个被动技能
        {
            newPassiveSkillBase = new PassiveSkillStateHealthReduceToPS();
        }
        else if (passiveSkillType == PassiveSkillType.UseSkillToBuff)//属性状态->释放大招时触发buff
        {
            newPassiveSkillBase = new PassiveSkillStateUseSkillToBuff();
        }
        else if (passiveSkillType == PassiveSkillType.UseSkillToPS)//属性状态->释放大招时触发被动技能
        {
            newPassiveSkillBase = new PassiveSkillStateUseSkillToPS();
        }
        else if (passiveSkillType == PassiveSkillType.GanDian)//感电
        {
            newPassiveSkillBase = new PassiveSkillGanDian();
        } else if (passiveSkillType == PassiveSkillType.Moutain)
        {
            newPassiveSkillBase = new PassiveSkillStateMountain();
        } else if (passiveSkillType == PassiveSkillType.AttackAddBuff)//攻击附加BUFF
        {
            newPassiveSkillBase = new PassiveSkillAttackAddBuff();
        }

        return newPassiveSkillBase;
    }

    #region 卡牌星级升级

    /// <summary>
    /// Returns the parameter fields for display. For Mix, PassiveSkillParam holds ids of other
    /// PassiveSkillData rows, whose params are joined with '|'; then every ';' becomes '|' before
    /// the split. Example: Mix "3|5", row 3 "10|20", row 5 "30;2" gives "10|20|30;2", then
    /// "10|20|30|2", returned as four fields.
    /// </summary>
    public static string[] GetPassiveSkillTipValueStr(PassiveSkillData data)
    {
        StringBuilder _pasSkValue = new StringBuilder();
        if (data.PassiveSkillType == PassiveSkillType.Mix)
        {
            int[] _arr = Util.GetIntArrayFromString(data.PassiveSkillParam, '|');
            for (int i = 0, imax = _arr.Length; i < imax; i++)
            {
                // data is reused for each sub-row, so after the loop it no longer refers to the
                // Mix row.
                data = Ex.GetObject(DataManager.PassiveSkillData, _arr[i]);
                _pasSkValue.Append(data.PassiveSkillParam);
                if (i != imax - 1)
                    _pasSkValue.Append('|');
            }
        }
        else
        {
            _pasSkValue.Append(data.PassiveSkillParam);
        }
        _pasSkValue.Replace(';', '|');

        return Util.GetStringArrayFromString(_pasSkValue.ToString(), '|');
    }

    #endregion
}
