/// <summary>
/// 召唤角色参数："场景角色Id;X;Y;剧情中能否跑AI"。
/// X 为 -99 出生在敌人身边，-999 在自己身边，-98 在队友身边（同 TriggerEvent_CreateCharacter）。
/// </summary>
public class AIBehaviorParamSummonCharacter : StateParamBase
{
    /// <summary>
    /// Zero means nothing to summon: AIBehaviorSummonCharacter skips the summon when this stays 0.
    /// A missing or unparsable first field also yields 0.
    /// </summary>
    public int SceneCharacterId = 0;
    public float PosX = -999;
    public float PosY = 0;
    public bool CanAi = true;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        SceneCharacterId = AIBehaviorUtil.GetInt(arr, 0, 0);
        // An absent or unparsable X field falls back to -999, the beside-self case. Y defaults to
        // 0 and CanAi to true.
        PosX = AIBehaviorUtil.GetFloat(arr, 1, -999);
        PosY = AIBehaviorUtil.GetFloat(arr, 2, 0);
        CanAi = AIBehaviorUtil.GetBool(arr, 3, true);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(SceneCharacterId, PosX, PosY, CanAi);
    }
}
