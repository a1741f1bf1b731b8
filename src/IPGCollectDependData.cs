/// <summary>
/// Read-only device, platform, server, channel, account and time values, plus a secret key,
/// supplied to the collect code.
/// </summary>
public interface IPGCollectDependData
{
	string DeviceID { get; }
	string DeviceModel { get; }
	string OS { get; }
	string IDG { get; }
	int ServerID { get; }
	int ChannelID { get; }
	long Ticks { get; }
	string SecretKey { get; }
	string ThirdPartyAccount { get; }
	string GameVersion { get; }
	string Platform { get; }
	int UserID { get; }
}
