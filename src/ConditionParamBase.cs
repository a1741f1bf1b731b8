/*
 * Holds a condition's weight and level plus any fields a subclass adds, reads them from and writes
 * them back to one ';'-separated string, and builds the condition's editor card. Parse takes
 * weight and level from slots 0 and 1 and hands the rest to ParseFields from index 2. ToString
 * writes them back in the same order, so each subclass's ParseFields and FieldsToString must
 * agree. Init must supply the condition before InitGUI does anything.
 */
using UnityEngine;

/// <summary>
/// 条件参数基类。参数串为 "权重;等级;其余字段..."，以 ';' 分隔。
/// 权重为 0 的条件总会被判断，等级高的条件先判断（见 StateBase.GetConditionWithLevel）。
/// </summary>
public class ConditionParamBase
{
    public int Rate = 0;
    public int Level = 0;

    public float _curVetical = 0;

    protected bool _createGUI = false;

    protected ConditionBase _condition;

    public ConditionBase Condition
    {
        get { return _condition; }
        set { _condition = value; }
    }

    public bool CreateGUI
    {
        get { return _createGUI; }
        set { _createGUI = value; }
    }

    public void Init(ConditionBase condition)
    {
        _condition = condition;
    }

    public virtual void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Rate = AIBehaviorUtil.GetInt(arr, 0, 0);
        Level = AIBehaviorUtil.GetInt(arr, 1, 0);
        ParseFields(arr, 2);
    }

    // 子类从 start 起解析自己的字段
    protected virtual void ParseFields(string[] arr, int start)
    {
    }

    protected virtual string FieldsToString()
    {
        return string.Empty;
    }

    public override string ToString()
    {
        string fields = FieldsToString();
        string head = AIBehaviorUtil.Join(Rate, Level);
        // A subclass with no fields gives just "weight;level", with no separator after it.
        return string.IsNullOrEmpty(fields) ? head : head + AIBehaviorUtil.ParamSplit + fields;
    }

    /// <summary>
    /// 编辑器里为条件建一个节点卡片（只建一次，直到 CreateGUI 被重置）。
    /// </summary>
    public virtual void InitGUI()
    {
        // Skipped once built or while no condition is set; after CreateGUI is reset to false, the
        // next call re-inits the existing card instead of instantiating another.
        if (_createGUI || _condition == null)
        {
            return;
        }
        if (SingleGameGUIController.Instance == null)
        {
            return;
        }
        StateGUIController guiController = SingleGameGUIController.Instance.StateGUIController;
        if (_condition.ConditionGUIItem == null)
        {
            _condition.ConditionGUIItem = GameObject.Instantiate(guiController.ConditionGUIItemPref.gameObject).GetComponent<ConditionGUIItem>();
            _condition.ConditionGUIItem.transform.parent = guiController.StatesRoot.transform;
        }
        _curVetical = 0;
        _condition.ConditionGUIItem.Init(_condition);
        _createGUI = true;
    }

    public virtual void OnGUI()
    {
    }
}
