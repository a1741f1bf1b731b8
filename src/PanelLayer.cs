/// <summary>
/// Sorting-order offsets for icons shown inside panels.
/// </summary>
public enum PanelLayer
{
    HUD = 0,
}
