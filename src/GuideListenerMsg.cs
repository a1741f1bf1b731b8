/// <summary>
/// Six messages implicitly valued 0 through 5, with None first.
/// </summary>
public enum GuideListenerMsg
{
    None,
    UnlockSystem,
    OnlyShowMain,
	LevelCharSpawner,
	ClickMaoXianBtn,
	OpenHudLevelMap,
}
