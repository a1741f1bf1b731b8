/// <summary>
/// Holds a serializable record of a minimum playable code version, a latest code version and a URL.
/// The parameterless constructor calls Init, which sets both versions to -1 and the URL to empty.
/// </summary>
[System.Serializable]
public class VersionCheckInfo
{
    // min version allowed to play
    public int MinPlayCodeVersion;

    // latest version
    public int LatestCodeVersion;

    public string Url;

    public VersionCheckInfo()
    {
        this.Init();
    }

    public VersionCheckInfo(int minCode, int latestCode, string url)
    {
        this.MinPlayCodeVersion = minCode;
        this.LatestCodeVersion = latestCode;
        this.Url = url;
    }

    public void Init()
    {
        this.MinPlayCodeVersion = -1;
        this.LatestCodeVersion = -1;
        this.Url = string.Empty;
    }

    public string ToString()
    {
        // Formats all three fields on one line, separated by tabs.
        return string.Format("MinPlayCodeVersion: {0}\t LatestCodeVersion: {1}\t Url: {2}",
            MinPlayCodeVersion, LatestCodeVersion, Url);
    }
}
