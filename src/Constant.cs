/// <summary>
/// Static string settings shared by the game: environment labels, the IDG value sent in payment
/// statistics, a protocol version, a key and base URLs.
/// </summary>
public class Constant
{
	public static string DEV = "DEV";
	public static string PRD = "PRD";
	public static string IDC = "unknown";

	public static string IDG = "20160413";

	public static string WebProtocolVersion = "02";

	public static string SECRET_KEY = "YOUR_SECRET_KEY";
	public static string URL_BASE = "http://plugin.studio.example/waterplanet/control.php";
	public static string URL_BASE_IOS = "http://plugin.studio.example/waterplanet/custom_control_ios.php";
}
