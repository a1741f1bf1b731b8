/// <summary>
/// Two modes with implicit values: MoppingNormal is 0 and MoppingCanStopWhenEnough is 1.
/// </summary>
public enum MoppingType
{
    MoppingNormal,
    MoppingCanStopWhenEnough,//这种模式下就算出前所有人都死了也会带出去
}
