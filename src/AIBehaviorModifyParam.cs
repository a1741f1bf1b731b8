/// <summary>
/// 修改变量参数："变量 UniqueId;取值"，取值为 AIGetValueFactory 的 "类型_数据" 串。
/// </summary>
public class AIBehaviorModifyParam : StateParamBase
{
    public int VarUid = 0;
    public string Value = string.Empty;

    /// <summary>
    /// Reads the variable's UniqueId (default 0) and the value string for AIGetValueFactory. An
    /// empty Value makes AIBehaviorModifyVar skip the write.
    /// </summary>
    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        VarUid = AIBehaviorUtil.GetInt(arr, 0, 0);
        Value = AIBehaviorUtil.GetString(arr, 1, string.Empty);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(VarUid, Value);
    }
}
