/// <summary>
/// Three genders valued 0 through 2, with UNKNOW first.
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2
}
