/*
 * Draws an immediate-mode Unity GUI panel for editing the data of one component of a skill. Each
 * OnGUI pass calls the base OnGUI first. It then gathers the Data objects of the character's
 * component controllers registered under the skill's id, shows their names as a toolbar and hands
 * the chosen one to CompGUI. CompGUI writes every edit straight into that data object, including
 * buff and camera-shake settings kept as serialized strings that are parsed, edited and
 * re-serialized each pass. After a camera-shake edit, the matching live component controller, if
 * found, is told to re-read its shake settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 技能组件数据设置面板
/// </summary>
public class SkillCompDataGUI : DataGUI
{
    /// <summary>
    /// Toolbar selection, kept across passes while the lists below are rebuilt; it is not reset
    /// when the number of components changes.
    /// </summary>
    private int _select = 0;
    /// <summary>
    /// Rebuilt on every OnGUI pass. Index i here matches toolbar button i, because _skillCompNames
    /// is filled from this list in the same order.
    /// </summary>
    private List<SkillCompData> _skillCompDatas;
    private List<string> _skillCompNames;

    public override void OnGUI(SkillData skillData, CharacterBase character)
    {
        // Called first; the code below reads _character, _skillData and _manager, which this class
        // never assigns.
        base.OnGUI(skillData, character);

        _skillCompDatas = new List<SkillCompData>();
        // Scans every entry of the character's component-controller collection and keeps those
        // whose key equals the skill id. A skill with no entry yields empty lists and an empty
        // toolbar.
        var kvpe = _character.SkillCtrl.SkillCompCtrls.GetEnumerator();
        while (kvpe.MoveNext())
        {
            if (kvpe.Current.Key == _skillData.Id)
            {
                foreach (var item in kvpe.Current.Value)
                {
                    _skillCompDatas.Add(item.Data);
                }
            }
        }
        _skillCompNames = new List<string>();
        foreach (var item in _skillCompDatas)
        {
            _skillCompNames.Add(item.Name);
        }

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "选择技能组件");
        AddVetical(_vetical - 10, false);
        // The toolbar takes a third of the window width, and the returned index is stored so the
        // choice survives to the next pass.
        _select = GUI.Toolbar(new Rect(0, _curVetical, _manager.WindowRect.width / 3f, _vetical), _select, _skillCompNames.ToArray());
        AddVetical(_vetical);
        GUI.Label(new Rect(0, _curVetical, _manager.WindowRect.width, _vetical), "---------------------------------");
        AddVetical(10, false);

        // Draws at most one component. If _select is out of range, for example after switching to
        // a skill with fewer components, no iteration matches and no editor is shown until a
        // button is clicked.
        for (int i = 0; i < _skillCompDatas.Count; i++)
        {
            if (i == _select)
            {
                CompGUI(_skillCompDatas[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Edits go straight onto the passed data object each pass; there is no apply or cancel step.
    /// A numeric field holding empty or non-numeric text, for example a cleared field, keeps its
    /// stored value for this pass.
    /// </summary>
    private void CompGUI(SkillCompData skilLCompData)
    {
        // Each field follows one pattern: a label, then AddVetical(_vetical - 10, false) to place
        // the input just under it, the input itself, then AddVetical(_vetical) before the next
        // label.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能组件名");
        AddVetical(_vetical - 10, false);
        skilLCompData.Name = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.Name);
        AddVetical(_vetical);
        skilLCompData.TriggerAtStart = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TriggerAtStart, "不需要动画触发");
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 400, _vetical), "技能变换类型(1.普通不变化,3闪现)");
        AddVetical(_vetical - 10, false);
        // Any integer is stored; the label's list of types is not enforced here, and the same
        // holds for the other type and code fields below.
        skilLCompData.TransChangeType = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TransChangeType.ToString()), skilLCompData.TransChangeType);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "变换参数");
        AddVetical(_vetical - 10, false);
        skilLCompData.TransChangeParam = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TransChangeParam);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 400, _vetical + _vetical), "行为类型1.子弹；3\n.碰撞检测;4.普通检测(距离检测)");
        // Two-line labels are drawn twice as tall, so the cursor moves two label steps before the
        // input: if _vetical were 40, the input would land 60 below the label instead of 30.
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.AttackBehaviorType = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorType.ToString()), skilLCompData.AttackBehaviorType);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "行为类型参数 1.子弹:速度\n3.碰撞(1.触发,2.持续)\n4.普通:范围(0无限范围) ");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // Kept as free text whose meaning depends on AttackBehaviorType, as the label describes.
        skilLCompData.AttackBehaviorParam = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorParam.ToString());
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "行为类型深度(x100了)");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // Stored exactly as typed; per its label the depth is already multiplied by 100, so a
        // depth of 1.5 is entered as 150.
        skilLCompData.AttackBehaviorDepth = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorDepth.ToString()), skilLCompData.AttackBehaviorDepth);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "伤害值(正数为加血)");
        AddVetical(_vetical - 10, false);
        // Sign matters: per its label, a positive value heals instead of damaging.
        skilLCompData.DamageValue = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.DamageValue.ToString()), skilLCompData.DamageValue);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "作用类型 1友方 2自己 3敌方 4全体");
        AddVetical(_vetical - 10, false);
        skilLCompData.EffectTargetType = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.EffectTargetType.ToString()), skilLCompData.EffectTargetType);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "破霸体数值,越高越容易打破");
        AddVetical(_vetical - 10, false);
        skilLCompData.BreakEndureValue = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakEndureValue.ToString()), skilLCompData.BreakEndureValue);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitEffect = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffect);
        AddVetical(_vetical);
        // The effect's angle, scale and position fields are shown only while a hit effect name is
        // set. Clearing the name hides them but keeps their stored values.
        if (!string.IsNullOrEmpty(skilLCompData.HitEffect))
        {
            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效方向");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectZEulerAngle = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectZEulerAngle.ToString()), skilLCompData.HitEffectZEulerAngle);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效大小");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectScale = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectScale.ToString()), skilLCompData.HitEffectScale);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效位置参数");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectPosParam = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectPosParam.ToString()), skilLCompData.HitEffectPosParam);
            AddVetical(_vetical);
        }
        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击音效");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitSound = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitSound);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "优先击中类型(1击飞 2击退 3抓取)");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBehaviorType = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBehaviorType.ToString()), skilLCompData.HitBehaviorType);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击飞参数1(击飞向量X)");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitFlyParamX = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFlyParamX.ToString()), skilLCompData.HitFlyParamX);
        AddVetical(_vetical);
        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击飞参数3(重力) 暂时没使用");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitFlyParamGravity = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFlyParamGravity.ToString()), skilLCompData.HitFlyParamGravity);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数1 击退距离");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackOffset = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackOffset.ToString()), skilLCompData.HitBackOffset);
        AddVetical(_vetical);
        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数2 击退后停滞时间");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackStandTime = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackStandTime.ToString()), skilLCompData.HitBackStandTime);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数3 击退速度");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackTime = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackTime.ToString()), skilLCompData.HitBackTime);
        AddVetical(_vetical);

        skilLCompData.HitToCharacterBack = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitToCharacterBack, "击中是否是往角色后面运行");
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "buff类型(1.定身; 2.无敌; 3.加速; 4.减速; 5.回血 6.中毒)");
        AddVetical(_vetical - 10, false);
        skilLCompData.BuffType1 = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BuffType1.ToString()), skilLCompData.BuffType1);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "buff作用类型 1友方 2自己 3敌方 4全体");
        AddVetical(_vetical - 10, false);
        skilLCompData.BuffEffectType1 = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BuffEffectType1.ToString()), skilLCompData.BuffEffectType1);
        AddVetical(_vetical);

        // The buff editor is rebuilt from BuffType1 and the serialized BuffParam1 on every pass,
        // so changing the type switches the editor on the next pass.
        BuffParamGUIBase buffParamGUI = null;
        BuffParamBase buffParam = null;
        buffParamGUI = BuffFactory.Instance.CreateBuffParamGUI((BuffType)skilLCompData.BuffType1);
        buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)skilLCompData.BuffType1, skilLCompData.BuffParam1);
        // With no editor for the type, BuffParam1 is left untouched. Otherwise Display edits
        // buffParam in place and its ToString form is written back, so BuffParam1 holds the values
        // just edited.
        if (buffParamGUI != null)
        {
            buffParamGUI.Display(buffParam);
            skilLCompData.BuffParam1 = buffParam.ToString();
        }

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂方向(2下 3上 5左 7右\n15左上 21右上 14右下 10 左下)");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.BreakDirection = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakDirection.ToString()), skilLCompData.BreakDirection);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂程度");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.BreakRate = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakRate.ToString()), skilLCompData.BreakRate);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "屏幕震动类型");
        AddVetical(_vetical - 10, false);
        // Button captions come from the CameraShkaeBehaviorChineseType values, while stored values
        // come from CameraShakeBehaviorType. Both are walked in Enum.GetValues order, so button i
        // pairs with the i-th value of each, and the two types must list matching entries in the
        // same order.
        List<string> names = new List<string>();
        var values = Enum.GetValues(typeof(CameraShkaeBehaviorChineseType));
        foreach (var item in values)
        {
            names.Add(item.ToString());
        }

        // Finds the button for the stored shake type by position. For example, if the values were
        // 1 and 2 and CameraShakeType is 2, index becomes 1; a stored value not among them leaves
        // index equal to the value count.
        int index = 0;
        var ss = Enum.GetValues(typeof(CameraShakeBehaviorType));
        foreach (var item in ss)
        {
            if ((int)item == skilLCompData.CameraShakeType)
                break;
            index++;
        }
        // The whole toolbar gets a third of the window width divided by the value count: a
        // 900-wide window with three values gives 900 / 3 / 3 = 100.
        index = GUI.Toolbar(new Rect(_curHorizonal, _curVetical, _manager.WindowRect.width / 3f / Enum.GetValues(typeof(CameraShakeBehaviorType)).Length, _vetical), index, names.ToArray());
        // Maps the chosen position back to its enum value. When index equals the value count,
        // because the stored type matched nothing and no button was clicked, no position matches
        // and CameraShakeType keeps its value.
        int temp = 0;
        var ss2 = Enum.GetValues(typeof(CameraShakeBehaviorType));
        foreach (var item in ss2)
        {
            if (temp == index)
            {
                skilLCompData.CameraShakeType = (int)item;
                break;
            }
            temp++;
        }
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动参数");
        AddVetical(_vetical - 10, false);

        // Type 1 edits the settings through CameraShakeInfo, and every other type uses
        // CameraShake2Info. Both read and write the same CameraShakeParam string, so after a type
        // switch the old string is parsed by the other class.
        if (skilLCompData.CameraShakeType == 1)
        {
            CameraShakeInfo camereShakeInfo = new CameraShakeInfo();
            // Rebuilt from the string each pass; edits persist only because the result is
            // serialized back into CameraShakeParam below.
            camereShakeInfo.Parse(skilLCompData.CameraShakeParam);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动X轴幅度");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.AmplitudeX = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.AmplitudeX.ToString()), camereShakeInfo.AmplitudeX);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动Y轴幅度");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.AmplitudeY = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.AmplitudeY.ToString()), camereShakeInfo.AmplitudeY);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动时间");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.Duration = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.Duration.ToString()), camereShakeInfo.Duration);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动次数");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.Times = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.Times.ToString()), camereShakeInfo.Times);
            AddVetical(_vetical);

            camereShakeInfo.Damp = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.Damp, "震动是否衰减");
            AddVetical(_vetical);

            skilLCompData.CameraShakeParam = camereShakeInfo.ToString();
            // The live controller is looked up under the character's current skill id, not
            // _skillData.Id. If one is found, it is told to re-read its shake settings from the
            // data just written; if none is found, the change is only stored in the data.
            var skilLCompCtrl = _character.SkillCtrl.GetCompCtrlById(_character.SkillCtrl.CurSkillId, skilLCompData.Id);
            if (skilLCompCtrl != null)
            {
                skilLCompCtrl.InitCameraShakeInfo();
            }
        }
        else
        {
            // Same fields as the type-1 editor, with a fixed-position toggle and a shake-kind
            // number in place of the damping toggle.
            CameraShake2Info camereShakeInfo = new CameraShake2Info();
            camereShakeInfo.Parse(skilLCompData.CameraShakeParam);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动X轴幅度");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.amplitudeX = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.amplitudeX.ToString()), camereShakeInfo.amplitudeX);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动Y轴幅度");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.amplitudeY = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.amplitudeY.ToString()), camereShakeInfo.amplitudeY);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动时间");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.duration = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.duration.ToString()), camereShakeInfo.duration);
            AddVetical(_vetical);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动次数");
            AddVetical(_vetical - 10, false);
            camereShakeInfo.times = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.times.ToString()), camereShakeInfo.times);
            AddVetical(_vetical);

            camereShakeInfo.isFixed = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), camereShakeInfo.isFixed, "固定震动不随机位置");
            AddVetical(_vetical);
            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "震动类型 1位置偏移 2大小变化");
            AddVetical(_vetical - 10, false);
            // Edited as its integer value and cast back to ShakeType with no range check, so an
            // undefined number is stored as is.
            camereShakeInfo.shakeType = (ShakeType)ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), ((int)camereShakeInfo.shakeType).ToString()), (int)camereShakeInfo.shakeType);
            AddVetical(_vetical);

            skilLCompData.CameraShakeParam = camereShakeInfo.ToString();
            // Same lookup and refresh as in the type-1 branch.
            var skilLCompCtrl = _character.SkillCtrl.GetCompCtrlById(_character.SkillCtrl.CurSkillId, skilLCompData.Id);
            if (skilLCompCtrl != null)
            {
                skilLCompCtrl.InitCameraShakeInfo();
            }
        }
        // Sits outside the branch, so it is shown whatever the shake type.
        skilLCompData.CameraShakeOnlyHit = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.CameraShakeOnlyHit, "是否只有打到才会震动");
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂震动程度");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.BreakShakeLevel = ParseInt(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakShakeLevel.ToString()), skilLCompData.BreakShakeLevel);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "卡帧时间");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.HitFeeling = ParseFloat(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFeeling.ToString()), skilLCompData.HitFeeling);
        AddVetical(_vetical);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "触发事件");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // Replaces a null event with an empty string before it reaches the text field, so after
        // this pass the data holds an empty string rather than null.
        if (skilLCompData.TriggerEvent == null)
            skilLCompData.TriggerEvent = string.Empty;
        skilLCompData.TriggerEvent = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TriggerEvent);
        AddVetical(_vetical);
    }
}
