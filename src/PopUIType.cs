/// <summary>
/// Popup kinds, numbered implicitly from None 0 through Events 11.
/// </summary>
public enum PopUIType
{
    None,
    Buff,
    FirstPass,
    ExtraReward,
    FiveReward,
    RankReward,
    BothExtraRankReward,
    SaoDangBuff,
    SaoDangFiveAward,
    End,
    AcheieTip,
    Events
}
