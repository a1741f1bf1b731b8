/*
 * Data holders for downloadable files, grouped by version number under string keys.
 */
using System.Collections.Generic;

public class VersionData
{
    public string FileName;
    public string URL;
    public string Extension;
    public string DecompressExtension;
    public string SavePath;
    public string MD5;
}

public class VersionNum
{
    public int version;
    public Dictionary<string, VersionData> versiondata;
}
