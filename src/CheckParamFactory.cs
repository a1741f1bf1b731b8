/*
 * Singleton factory that maps a CheckType to its parameter subclass, built from the controller and
 * the raw string. Types with no case, including None, give null, which AddCheck logs and ignores.
 * Each subclass parses the string in its constructor, so a returned object may still hold defaults
 * after a failed parse.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using PG;
using UnityEngine;
/// <summary>
/// 参数工厂类
/// </summary>
public class CheckParamFactory : Singleton<CheckParamFactory>
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public CheckParamFactory()
    {

    }

    /// <summary>
    /// 创建检测参数
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="checkType"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public CheckParamBase CreateCheckParam(CheckController controller, CheckType checkType, string param)
    {
        CheckParamBase res = null;
        switch (checkType)
        {
            
            case CheckType.HoldJoystick:
                {
                    res = new CheckHoldJoystick(controller, param);
                    break;
                }
            // Needs at least seven '|' fields: the base four, then the clean-key flag, the
            // key/direction entries and the clean-press flag.
            case CheckType.JoystickAndSkillBtn:
                {
                    res = new CheckJoystickAndSkill(controller, param);
                    break;
                }
            case CheckType.SkillHit:
                {
                    res = new CheckSkillHit(controller, param);
                    break;
                }

            case CheckType.SkillBeHit:
                {
                    res = new CheckSkillBeHit(controller, param);
                    break;
                }
            case CheckType.HitOnBorder:
                {
                    res = new CheckHitBorder(controller, param);
                    break;
                }
            case CheckType.SkillKeyCount:
                {
                    res = new CheckSkillKeyCount(controller, param);
                    break;
                }
            case CheckType.SkillKeyRelease:
                {
                    res = new CheckSkillKeyRelease(controller, param);
                    break;
                }
        }

        // Null here means the type had no case above.
        return res;
    }
}
