/// <summary>
/// Twenty members numbered implicitly 0 through 19; the blank lines change nothing, so
/// GetCanMoveScreenCenterY is 15 and GetBeatMeUserId is 19.
/// </summary>
public enum AIGetValueType
{
    GetMyCurrPosX,
    GetMyCurrPosY,
    GetMyCurrFlip,
    GetMyBornFlip,
    GetMyBornPosX,
    GetMyBornPosY,
    GetTargetCurrPosX,
    GetTargetCurrPosY,
    GetTargetCurrFlip,
    GetTargetBornFlip,
    GetTargetBornPosX,
    GetTargetBornPosY,
    GetCurrSceneSpanTime,
    GetTargetTimeFromBorn,
    GetCanMoveScreenCenterX,


    GetCanMoveScreenCenterY,
    GetCurrScreenLeftX,
    GetCurrScreenRightX,

    
    GetTargetCurrHealthyPersent,
    GetBeatMeUserId,
}
