/*
 * Keeps downloaded configuration tables and per-file versions in step with a resource server. A
 * check first fetches a version list through ResServerHelper, parses it into VersionFileData
 * entries keyed by path, and then downloads each entry whose stored version differs, or every
 * entry when no filter is set. The check methods store their callbacks and filter in shared fields
 * that the single version-list callback reads, so a new check replaces the callbacks of the one
 * before. Each finished download records its version in PGPlayerPrefs under "Type_fileName", which
 * later checks compare against. Static helpers read table text from the persistent data folder,
 * falling back to Resources, and wipe that folder when the code version changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;


public class CDNManager
{
    private bool isFiltering;

    private static CDNManager _instance = null;
    /// <summary>
    /// Decoded table text from downloads, keyed by file name without its last four characters; a
    /// later download of the same table overwrites the entry.
    /// </summary>
    public Dictionary<string, string> TableDatasFromDownload = new Dictionary<string, string>();
    /// <summary>
    /// When true, the fixed name TestFileVersion.txt replaces the config-versioned list name.
    /// </summary>
    private bool m_UseTestVersionFile = false;
    public static bool m_GetDataFromCDN = false;

    /// <summary>
    /// Returns false for a version entry that must be downloaded; when null, every entry in the
    /// list is downloaded.
    /// </summary>
    private Func<VersionFileData, bool> m_FilterFunc;

    Callback<string, string, string> downDifferentFileSuccess;
    Callback<string, string> downDifferentFileFailed;
    /// <summary>
    /// Called once, then cleared, when a filtered check finds nothing to download.
    /// </summary>
    Callback downFileFinish;

    //文件路径对应的本地版本号
    Dictionary<string, string> m_filePathVersionDict;

    //本地记录程序版本号的存储键
    const string CODE_VERSION_FLAG = "CodeVersion";

    public static CDNManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CDNManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        m_GetDataFromCDN = false;
        if (!m_GetDataFromCDN)
            return;


        CheckAllFilesVersion();
    }

    void _downloadFileVersion(System.Action<string, string, byte[], string> loadResultCallback)
    {
        string verFileName = string.Empty;

        if (!ConfigManager.Instance.IsTraditional)
        {
            // With ConfigVersion 12 this yields FileVersion_12.txt, or
            // FileVersion_12_Traditional.txt in the branch below.
            verFileName = string.Format("FileVersion_{0}.txt", ConfigManager.Instance.ConfigVersion);
        }
        else
        {
            verFileName = string.Format("FileVersion_{0}_Traditional.txt", ConfigManager.Instance.ConfigVersion);
        }

        if (m_UseTestVersionFile)
        {
            verFileName = "TestFileVersion.txt";
        }

        // Old version "0" and new version "1" always differ, so the helper always requests the
        // list from the server rather than reading a cached copy; the empty resource type is what
        // a failure callback receives.
        var helper = new ResServerHelper(Common.GetResourcePath(ResourceSystemType.None), string.Empty, verFileName, PathTool.Platform, "0", "1", string.Empty);
        helper.Start(loadResultCallback);
    }

    public void CheckAllFilesVersion()
    {
        // Clearing the filter makes the list callback download every listed file.
        _ResetSingleFileData();
        _downloadFileVersion(_downloadFileVersionCallback);
    }

    void _ResetSingleFileData()
    {
        m_FilterFunc = null;
        downDifferentFileSuccess = null;
        downDifferentFileFailed = null;
    }

    string GetFullFileName(string fileName, ResourceType _type = ResourceType.Data)
    {
        // For example, a Data file Hero.txt with ConfigVersion 12 becomes Data/12/Hero.txt, so it
        // can be matched against VersionFileData.Path.
        return string.Format("{0}/{1}/{2}", _type.ToString(), ConfigManager.Instance.ConfigVersion, fileName);
    }
    void CreateMoreFileFilter(Dictionary<string, ResourceType> _dict)
    {
        // Maps each full path to the version last saved for that type and file name. If nothing
        // was saved, the value is an empty string, which differs from any non-empty listed version
        // and so forces a download.
        m_filePathVersionDict.Clear();
        foreach (var item in _dict)
        {
            string filePath = PGPlayerPrefs.GetString(item.Value.ToString() + "_" + item.Key, string.Empty);
            m_filePathVersionDict.Add(GetFullFileName(item.Key, item.Value), filePath);
        }
    }

    /// <summary>
    /// 检查多个文件版本
    /// </summary>
    /// <param name="_fileTypeNameDict"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failedCallBack"></param>
    public void CheckMoreFileVersion(Dictionary<string, ResourceType> _fileTypeNameDict, Callback<string, string, string> _successCallBack = null, Callback<string, string> _failedCallBack = null, Callback _finishCallBack = null)
    {


        // The map is created on first use and refilled on every call.
        if (m_filePathVersionDict == null)
        {
            m_filePathVersionDict = new Dictionary<string, string>();
        }
        CreateMoreFileFilter(_fileTypeNameDict);
        downDifferentFileSuccess = _successCallBack;
        downDifferentFileFailed = _failedCallBack;
        downFileFinish = _finishCallBack;
        // Only paths named in the request can be selected: a listed path absent from the map
        // returns true and is skipped.
        m_FilterFunc = (versionFile) =>
        {
            if (m_filePathVersionDict.ContainsKey(versionFile.Path))
            {
                if (!m_filePathVersionDict[versionFile.Path].Equals(versionFile.Version))
                {

                    return false;
                }
            }



            return true;
        };


        _downloadFileVersion(_downloadFileVersionCallback);
    }

    public void CheckSingleFileVersion(string _type, string _fileName, Callback<string, string, string> _successCallBack = null, Callback<string, string> _failedCallBack = null)
    {
        // Read once when the check starts, so the filter compares every entry against this
        // snapshot.
        string tOldFileVersion = PGPlayerPrefs.GetString(_type + "_" + _fileName, string.Empty);
        downDifferentFileSuccess = _successCallBack;
        downDifferentFileFailed = _failedCallBack;
        m_FilterFunc = (versionFile) =>
        {
            string compareFileName = _fileName;
            // Data file names are expanded to their full versioned path; other types compare the
            // bare name against Path.
            if (_type.Equals(ResourceSystemType.Data.ToString()))
            {
                compareFileName = GetFullFileName(compareFileName, ResourceType.Data);
            }
            // An entry is selected only when its type and path both match and its version differs
            // from the stored one.
            if (versionFile.Type.Equals(_type) && versionFile.Path.Equals(compareFileName))
            {
                if (!tOldFileVersion.Equals(versionFile.Version))
                {

                    return false;
                }
            }

            return true;
        };

        _downloadFileVersion(_downloadFileVersionCallback);
    }

    void _downloadFileVersionCallback(string resourceType, string fileName, byte[] datas, string version)
    {
        // A missing version list is reported through the failure callback with the helper's
        // resource type and file name; nothing else runs.
        if (datas == null)
        {
            if (downDifferentFileFailed != null)
            {
                downDifferentFileFailed(resourceType, fileName);
            }
            return;
        }

        string result = Encoding.UTF8.GetString(datas);
        List<string> keyList = new List<string>();
        try
        {
            // Splitting on newline alone leaves any carriage returns in the lines; the values are
            // trimmed later when parsed.
            keyList = result.Split("\n".ToCharArray()).ToDynList();
            List<string> removeList = new List<string>();
            for (int i = 0; i < keyList.Count; i++)
            {
                // Lines containing "--" and empty lines are dropped before parsing.
                if (keyList[i].Contains("--") || String.IsNullOrEmpty(keyList[i]))
                {
                    removeList.Add(keyList[i]);
                }
            }

            for (int i = 0; i < removeList.Count; i++)
            {
                // Each matching line was added to removeList once per occurrence, so every copy is
                // removed.
                if (keyList.Contains(removeList[i]))
                {
                    keyList.Remove(removeList[i]);
                }
            }
        }
        catch (Exception ex)
        {

        }
        // An empty list ends the check without calling any callback.
        if (keyList.Count == 0)
            return;
        // Returns null when the line count is not a multiple of three; nothing is then downloaded,
        // though a filtered check still reaches the finish callback below.
        var verFiles = _BuildVersionFiles(keyList);

        List<VersionFileData> filterList = new List<VersionFileData>();
        if (verFiles != null)
        {
            foreach (var item in verFiles)
            {
                if (m_FilterFunc != null)
                {
                    // False from the filter means the stored version differs, so the entry is
                    // queued.
                    if (!m_FilterFunc(item.Value))
                    {
                        filterList.Add(item.Value);

                    }
                }
                else
                {
                    // Without a filter, each entry starts downloading as soon as it is read.
                    _downloadFile(item.Value);
                }
            }
        }
        for (int i = 0, max = filterList.Count; i < max; ++i)
        {
            _downloadFile(filterList[i]);
        }
        // This is the only place finish fires: when the filter selected nothing. Checks that queue
        // downloads do not reach it.
        if (m_FilterFunc != null && filterList.Count == 0)
        {

            if (downFileFinish != null)
            {
                downFileFinish();
                downFileFinish = null;
            }
        }
    }

    Dictionary<string, VersionFileData> _BuildVersionFiles(List<string> verFileLst)
    {
        // Each entry takes exactly three lines, so any other count is rejected; for example, six
        // lines make two entries.
        if (verFileLst == null || verFileLst.Count == 0 || verFileLst.Count % 3 != 0)
        {
            return null;
        }

        Dictionary<string, VersionFileData> verFileDict = new Dictionary<string, VersionFileData>();

        // The input list is consumed: three lines are read and then removed from the front, until
        // the list is empty.
        while (verFileLst.Count != 0)
        {
            VersionFileData data;
            data = new VersionFileData();

            for (int i = 0; i < 3; i++)
            {
                string[] vars = Util.GetStringArrayFromString(verFileLst[i], ':');

                // A line without a key and value leaves its field unset; lines with unknown keys
                // are ignored.
                if (vars == null || vars.Length < 2) continue;

                if (vars[0] == "Type")
                {
                    data.Type = vars[1].Trim();
                }
                else if (vars[0] == "Path")
                {
                    data.Path = vars[1].Trim();
                }
                else if (vars[0] == "Version")
                {
                    data.Version = vars[1].Trim();
                }
            }
            for (int i = 0; i < 3; ++i)
            {
                verFileLst.RemoveAt(0);
            }
            // A repeated path keeps the last entry read. A group with no Path line leaves Path
            // null, which Dictionary rejects with ArgumentNullException.
            if (verFileDict.ContainsKey(data.Path))
            {
                verFileDict[data.Path] = data;
            }
            else
            {
                verFileDict.Add(data.Path, data);
            }
        }
        return verFileDict;
    }

    void _downloadFile(VersionFileData data)
    {
        string persisPath = string.Empty;
        string fileName = string.Empty;
        string[] pathParts = Util.GetStringArrayFromString(data.Path, '/');
        if (pathParts.Length > 0)
        {
            // For Data/12/Hero.txt, fileName is Hero.txt and persisPath is Data/12, which is the
            // path minus the file name and its slash.
            fileName = pathParts[pathParts.Length - 1];
            persisPath = data.Path.Remove(data.Path.Length - fileName.Length - 1);
        }
        else
        {
            fileName = data.Path;
        }
        // The stored version for Type_fileName is passed as the old version. A matching version
        // makes the helper read the local copy; a differing one fetches from the server.
        var helper = new ResServerHelper(Common.GetResourcePath(ResourceSystemType.None), persisPath, fileName, PathTool.Platform, PGPlayerPrefs.GetString(data.Type + "_" + fileName, string.Empty), data.Version, data.Type);

        helper.Start(_downloadFileCallback);
    }

    /// <summary>
    /// The three bytes that ClearBytesBomHead compares against the start of the data.
    /// </summary>
    static byte[] bomBuffer = new byte[3] { 239, 187, 191 };
    /// <summary>
    /// Decodes the bytes that follow a matched head.
    /// </summary>
    static System.Text.UTF8Encoding utf8haveBom = new System.Text.UTF8Encoding(false);
    void _downloadFileCallback(string resourceType, string fileName, byte[] datas, string version)
    {
        // A failed file download triggers no callback and saves no version, so the next check
        // selects it again.
        if (datas == null)
        {
            return;
        }
        string convertStr = string.Empty;
        if (resourceType == ResourceType.Data.ToString())
        {
            // Drops the last four characters, so Hero.txt is stored as Hero.
            string tTableName = fileName.Substring(0, fileName.Length - 4);
            convertStr = ClearBytesBomHead(datas);
            // AESDecrypt runs only when isNeedDecrypt is false; otherwise the text is stored as
            // read.
            if (!ConfigManager.Instance.isNeedDecrypt)
                TableDatasFromDownload[tTableName] = EncryptUtils.AESDecrypt(convertStr);
            else
                TableDatasFromDownload[tTableName] = convertStr;
        }

        // For non-Data types convertStr stays empty, so the callback receives an empty string.
        if (downDifferentFileSuccess != null)
        {
            downDifferentFileSuccess(resourceType, fileName, convertStr);
        }

        // Saving the version after the callback makes a later check with the same listed version
        // treat this file as current.
        PGPlayerPrefs.SetString(resourceType + "_" + fileName, version);

    }

    public static string ClearBytesBomHead(byte[] _bytes)
    {
        if (_bytes == null)
            return null;
        // Inputs of three bytes or fewer are decoded whole, without checking the head.
        if (_bytes.Length <= 3)
            return Encoding.UTF8.GetString(_bytes);

        // For example, a five-byte input whose first three bytes match bomBuffer decodes only its
        // last two bytes.
        if (_bytes[0] == bomBuffer[0] && _bytes[1] == bomBuffer[1] && _bytes[2] == bomBuffer[2])
        {
            return utf8haveBom.GetString(_bytes, 3, _bytes.Length - 3);
        }
        else
        {
            return Encoding.UTF8.GetString(_bytes);
        }
    }

    /// <summary>
    /// 检查程序是否更新了版本，并记录新版本号
    /// </summary>
    public static bool CheckClearPersistData()
    {
        // Defaults to 0 when nothing has been stored, so the first run reports a change unless the
        // code version is 0.
        int savedCodeVersion = PlayerPrefs.GetInt(CODE_VERSION_FLAG, 0);
        int productCodeVersion = ConfigManager.Instance.GetCodeVersion();
        // Any difference counts, whether upgrade or downgrade; storing the new value makes the
        // next call return false.
        if (savedCodeVersion != productCodeVersion)
        {
            //新版本号
            PlayerPrefs.SetInt(CODE_VERSION_FLAG, productCodeVersion);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 清除persistdata数据
    /// </summary>
    public static void ClearAllPersistData()
    {
        string platformPath = Application.persistentDataPath + "/" + PathTool.Platform;
        string path = string.Empty;
        if (ConfigManager.Instance.IsTraditional)
        {
            path = platformPath + "/Lang/Traditional/Data";
        }
        else
        {
            path = platformPath + "/Data";
        }

        // The delete is recursive, removing every ConfigVersion subfolder of the current
        // language's Data tree.
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }
    /// <summary>
    /// 处理本地降版本更改服务器功能更新时本地数据问题
    /// </summary>
    public static void HandlePersistDataVersion()
    {
        bool result = CheckClearPersistData();
        if (result)
        {
            ClearAllPersistData();
        }
    }
    /// <summary>
    /// 得到持久化数据路径
    /// </summary>
    /// <returns>The persist data file path.</returns>
    /// <param name="fileName">File name.</param>
    public static string GetPersistDataFilePath(string fileName)
    {
        if (ConfigManager.Instance.IsTraditional)
        {
            // For example, ConfigVersion 12 and Hero.txt give
            // persistentDataPath/Platform/Data/12/Hero.txt. The traditional variant inserts
            // Lang/Traditional before Data.
            return string.Format("{0}/{1}/Lang/Traditional/Data/{2}/{3}", Application.persistentDataPath, PathTool.Platform, ConfigManager.Instance.ConfigVersion, fileName);
        }
        return string.Format("{0}/{1}/Data/{2}/{3}", Application.persistentDataPath, PathTool.Platform, ConfigManager.Instance.ConfigVersion, fileName);
    }
    /// <summary>
    /// 加载持久化数据文件
    /// </summary>
    /// <returns>The persist data file.</returns>
    /// <param name="fileName">File name.</param>
    public static byte[] LoadPersistDataFile(string fileName)
    {
        string path = GetPersistDataFilePath(fileName);
        byte[] datas = null;
        try
        {
            // Any read failure, including a missing file, leaves datas null so the caller falls
            // back.
            datas = File.ReadAllBytes(path);
        }
        catch (Exception e)
        {

        }
        return datas;
    }
    /// <summary>
    /// 加载表数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="fileName">File name.</param>
    public static string LoadDataStr(string fileName)
    {
        string tStr = string.Empty;
        byte[] tPersisByte = LoadPersistDataFile(fileName);
        if (tPersisByte != null)
        {
            tStr = ClearBytesBomHead(tPersisByte);
            // The same decrypt rule as for downloads: decryption happens only when isNeedDecrypt
            // is false.
            if (!ConfigManager.Instance.isNeedDecrypt)
                tStr = EncryptUtils.AESDecrypt(tStr);
        }
        else
        {
            // Falls back to the bundled TextAsset at Data/ plus the name without its last four
            // characters.
            tStr = Resources.Load<TextAsset>("Data/" + fileName.Substring(0, fileName.Length - 4)).text;
        }
        return tStr;
    }
}
