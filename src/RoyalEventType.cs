/// <summary>
/// Event kinds numbered 1 to 3 but declared out of order: Accidental is 2 and Shop 3.
/// </summary>
public enum RoyalEventType
{
    Fight                               = 1 ,
    Shop                                =3,
    Accidental                       =2,
}
