/// <summary>
/// Result codes of the account replies; 0 is success.
/// </summary>
public enum MyErrorCode
{
    ERR_SUCCEED = 0,
    ERR_DEVICE_ID_INVALD = 1,
    ERR_USER_NOT_FOUND = 2,
}
