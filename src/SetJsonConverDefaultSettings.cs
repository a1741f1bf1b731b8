using Newtonsoft.Json;

/// <summary>
/// Sets Newtonsoft's default settings for every JsonConvert call in the game (GameRunningData
/// makes one at start): a member that loops back to an object being written is skipped instead
/// of failing the whole save.
/// </summary>
public class SetJsonConverDefaultSettings
{
    public SetJsonConverDefaultSettings()
    {
        JsonConvert.DefaultSettings = () => new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };
    }
}
