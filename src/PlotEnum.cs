/// <summary>
/// PlotType puts None last, at value 4; INTERACTION_EVENT runs 0 to 3.
/// </summary>
public enum PlotType
{
    PlotDialog,
    PlotStory,
    PlotVideo,
    PlotDirector,
    None,
}

public enum INTERACTION_EVENT
{
    TRIGGER_INTERACTION,
    STOP_TIME_COUNTDOWN,
    RECOVER_TIME_COUNTDOWN,
    CHECK_CLICK_OK,
}
