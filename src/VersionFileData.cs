/// <summary>
/// One parsed version-list entry: resource type, file path and version string.
/// </summary>
public struct VersionFileData
{
    public string Type;
    public string Path;
    public string Version;

    public VersionFileData(string _type, string _path, string _version)
    {
        Type = _type;
        Path = _path;
        Version = _version;
    }
}
