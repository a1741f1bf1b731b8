/// <summary>
/// Three item states valued 1 to 3 after None at 0.
/// </summary>
public enum GetSevenDayItemState
{
    None = 0,
    CanGet = 1,
    HasGet = 2,
    CanNotGet = 3,
}
