/// <summary>
/// Adds no fields; success is read from the base result code.
/// </summary>
public class RecUploadUserSaveById : RecWebBase
{
}
