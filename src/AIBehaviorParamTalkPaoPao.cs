/// <summary>
/// 喊话参数："台词;时长;缩放;音效"。
/// </summary>
public class AIBehaviorParamTalkPaoPao : StateParamBase
{
    public string Content = string.Empty;
    public float Duration = 2;
    public float Scale = 1;
    public string Audio = string.Empty;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        // GetString neither trims nor parses, so an empty first field gives an empty Content and
        // the behaviour shows no bubble. Because fields are split on ';', the line itself cannot
        // hold that character.
        Content = AIBehaviorUtil.GetString(arr, 0, string.Empty);
        // Default 2 seconds. AIBehaviorTalkPaoPao uses it both as the bubble's display time and as
        // the state's lifetime.
        Duration = AIBehaviorUtil.GetFloat(arr, 1, 2);
        Scale = AIBehaviorUtil.GetFloat(arr, 2, 1);
        Audio = AIBehaviorUtil.GetString(arr, 3, string.Empty);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Content, Duration, Scale, Audio);
    }
}
