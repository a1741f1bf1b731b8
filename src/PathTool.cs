using UnityEngine;

/// <summary>
/// Folder names under the persistent data path, and the version file address the server choice
/// sets.
/// </summary>
public static class PathTool
{
    /// <summary>
    /// Folder of the running platform: "Android", "IOS" or "PC".
    /// </summary>
    public static string Platform
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "IOS";
                default:
                    return "PC";
            }
        }
    }

    /// <summary>
    /// Between the platform folder and a bundle file name.
    /// </summary>
    public static string AssetBundlePath = "/AssetBundle/";

    /// <summary>
    /// The VersionMD5.txt address of the chosen server list (test or release).
    /// </summary>
    public static string versionfileurl = string.Empty;
}
