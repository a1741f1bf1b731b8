/// <summary>
/// Supplies the collect service URL as a read-only property.
/// </summary>
public interface IPGCollectConfig
{
	string Url { get; }
}
