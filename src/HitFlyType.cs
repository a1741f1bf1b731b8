/// <summary>
/// Fly states valued 1 through 6 after None at 0.
/// </summary>
public enum HitFlyType
{
    None = 0,
    StandToFly = 1,
    LowAir = 2,
    UpperAir = 3,
    Lay = 4,
    GetUp = 5,
    GetUping = 6
}
