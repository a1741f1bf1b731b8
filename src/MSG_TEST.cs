/// <summary>
/// Four named codes numbered 0 to 3 in declaration order.
/// </summary>
public enum MSG_TEST
{
    MSG_TEST_USER_ID,
    MSG_TEST_CHAR_ID,
    MSG_TEST_FIGHT_TEAM,
    TEST_AI,
}
