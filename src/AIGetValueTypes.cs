/// <summary>
/// Kind of an AI value source, the number before "_" in the table text (AIGetValueFactory).
/// </summary>
public enum AIGetValueTypes
{
    GET_METHHOD = 0,
    NORMAL_SET = 1,
    SELFDEFINE_VAR = 2,
    OPERATION = 3,
    RANDOM = 4,
}
