/*
 * Fetches one resource file, either from the local persistent data copy or over HTTP from a
 * resource server, and reports the bytes through a single callback. The constructor derives the
 * remote URL and local paths from its arguments. Start then picks the source by comparing the old
 * and new version strings, falling back to the server when the local copy is missing or empty. A
 * successful server download is written to disk before the callback runs; the callback receives
 * the resource type, file name, bytes or null, and the new version.
 */
using System;
using System.IO;
using BestHTTP;

public class ResServerHelper
{
    private string _addressPath;		//<! 资源服务地址
    private string _persisPath;		//<! 持久化数据路径
    private string _persisPathh;       //<! 附带“/”的持久化数据路径
    private string _fileName;		//<! 文件名
    private string _platform;		//<! 平台名
    private string _oldFileVersion;		//<! 资源旧版本
    private string _curFileVersion;		//<! 资源新版本

    private string _resourceType;		//<! 资源类型
    private string _wholeAddressPath;		//<! 资源服务地址

    private string _wholeLocalDirectoryPath;		//<! 本地资源地址
    private string _wholeLocalPath;

    private Action<string, string, byte[], string> _loadResultCallback;


    public ResServerHelper(string addressPath, string persisPath, string fileName, string platform, string oldFileVersion, string curFileVersion, string resourceType)
    {
        _addressPath = addressPath;
        _persisPath = persisPath;
        _persisPathh = string.Empty;
        if (!string.IsNullOrEmpty(_persisPath))
        {
            _persisPathh = _persisPath + "/";
        }
        _fileName = fileName;
        _platform = platform;
        _oldFileVersion = oldFileVersion;
        _curFileVersion = curFileVersion;
        _resourceType = resourceType;

        // For addressPath A, persisPath Data/12 and file Hero.txt, the URL is A +
        // Data/12/Hero.txt; with an empty persisPath no slash is added.
        _wholeAddressPath = _addressPath + _persisPathh + _fileName;
        _wholeLocalDirectoryPath = UnityEngine.Application.persistentDataPath + "/" + _platform + _persisPath;
        _wholeLocalPath = UnityEngine.Application.persistentDataPath + "/" + _platform + _persisPathh + _fileName;
    }

    public void Start(Action<string, string, byte[], string> loadResultCallback)
    {
        _loadResultCallback = loadResultCallback;

        // Paths that resolve outside persistentDataPath, for example through .. segments, end the
        // request with a null result before any file access.
        if (!_isInsidePersistentData(_wholeLocalDirectoryPath) || !_isInsidePersistentData(_wholeLocalPath))
        {
            _loadReuslt(null);
            return;
        }

        // Creating the folder first gives a later write of the downloaded file somewhere to go.
        if (!Directory.Exists(_wholeLocalDirectoryPath))
            Directory.CreateDirectory(_wholeLocalDirectoryPath);

        // Any difference in the version strings forces the server; equal strings try the local
        // copy first.
        if (_oldFileVersion != _curFileVersion)
        {
            _downloadFromResServer();
        }
        else
        {
            _downloadFromLocal();
        }
    }

    private static bool _isInsidePersistentData(string path)
    {
        // The trailing separator stops a sibling folder whose name begins with the same text from
        // passing the prefix test.
        string root = Path.GetFullPath(UnityEngine.Application.persistentDataPath).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    private void _downloadFromResServer()
    {
        var _request = new BestHTTP.HTTPRequest(new Uri(_wholeAddressPath), _downloadFromResServerResult);
        _request.Send();
    }

    private void _downloadFromResServerResult(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        // Empty bodies and non-success statuses are handled like a failed request.
        if (response == null || response.Data == null || response.Data.Length == 0 || !response.IsSuccess)
        {
            _loadReuslt(null);
            return;
        }

        // Writing first means the next call with matching versions finds the file locally.
        _writePersisResource(response.Data);
        _loadReuslt(response.Data);
    }

    private void _downloadFromLocal()
    {
        var datas = _loadPersisResource(_wholeLocalPath);
        // A missing or empty local file falls back to the server.
        if (datas == null || datas.Length == 0)
        {
            _downloadFromResServer();
        }
        else
        {
            _loadReuslt(datas);
        }
    }

    private void _loadReuslt(byte[] datas)
    {
        if (_loadResultCallback != null)
        {
            _loadResultCallback(_resourceType, _fileName, datas, _curFileVersion);
            // Cleared after the first call, so the caller is notified at most once.
            _loadResultCallback = null;
        }
    }

    public void _writePersisResource(byte[] bytes)
    {
        File.WriteAllBytes(_wholeLocalPath, bytes);
    }

    public byte[] _loadPersisResource(string path)
    {
        byte[] datas = null;
        try
        {
            // Read errors yield null rather than an exception.
            datas = File.ReadAllBytes(path);
        }
        catch (Exception e)
        { }

        return datas;
    }
}
