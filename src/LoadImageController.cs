/*
 * Delivers a Texture to a caller's Callback from three sources tried in order: a decoded-ready
 * copy cached under persistentDataPath, a file in StreamingAssets, then an HTTP download, the last
 * two unpacked by Util.DecompressFileLZMA. The six-argument LoadImage stores its arguments in
 * public fields that every later step reads. The cache is used only when the prefs entry named by
 * Prefs holds the same Address; the StreamingAssets and download paths write the cache file and
 * update that entry. Every texture reaches the caller through LoadResult.
 */
using UnityEngine;
using System.IO;

public class LoadImageController : MonoBehaviour 
{
    public string Address;
    public string PersisPath;
    public string Prefs;
    /// <summary>
    /// 图片格式
    /// </summary>
    public TextureFormat Format;
    /// <summary>
    /// 是否开启二级纹理贴图
    /// </summary>
    public bool MipMap;
    /// <summary>
    /// 回调方法
    /// </summary>
    public Callback Callback { get; set; }
    /// <summary>
    /// 贴图
    /// </summary>
    public Texture Texture;

    /// <summary>
    /// Synchronous load by resource path; the as cast yields null when the object is not a
    /// Texture2D, and that null is passed on unchanged.
    /// </summary>
    public void LoadImage(string pathName, Callback callback)
    {
        Texture2D tex= GameRunningData.Instance.Load(pathName,CacheResType.None) as Texture2D;
        this.Callback = callback;
        this.LoadResult(tex);
    }

    public void LoadImage(string address, string persisPath, string prefs, TextureFormat format, bool mipMap, Callback callback)
    {
        Address = address;
        PersisPath = persisPath;
        Prefs = prefs;
        Format = format;
        MipMap = mipMap;
        Callback = callback;
        // Each step returns true only after LoadResult has run, so at most one source reaches the
        // callback through this chain.
        if (_LoadPicFromPersistentPath())
        {
            return;
        }
        if (_LoadPicFromStreamingPath())
        {
            return;
        }
        _DownloadPicture();
    }

    private bool _LoadPicFromPersistentPath()
    {
        // PersisPath is appended without a separator, so a leading slash in it supplies one:
        // Platform Android and PersisPath /Icons give <persistentDataPath>/Android/Icons. The
        // folder is created so the later file write has a directory.
        var dataPath = string.Format("{0}/{1}{2}", Application.persistentDataPath, PathTool.Platform, PersisPath);
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        if (HasImagePrefs())
        {
            // A cached file counts only when the stored address equals the current Address, so a
            // new address bypasses an old file.
            if (GetImagePrefs() == Address)
            {
                // The cache holds already decompressed bytes, so they are decoded directly.
                byte[] bytes = LoadPersisResource(GetPersistentData());
                if (bytes == null || bytes.Length == 0)
                {
                    return false;
                }
                // A 0x0 texture is enough, because LoadImage resizes it to the image.
                Texture2D tex = new Texture2D(0, 0, Format, MipMap);
                tex.LoadImage(bytes);
                tex.filterMode = FilterMode.Bilinear; ;
                tex.wrapMode = TextureWrapMode.Clamp;
                LoadResult(tex);
                return true;
            }
        }
        return false;
    }

    private bool _LoadPicFromStreamingPath()
    {
        var pngName = Path.GetFileName(Address);
        string pathURL = string.Empty;
        // Only the last segment of Address is used: an Address ending in a/b/pic.zip reads pic.zip
        // from StreamingAssets.
        pathURL = Application.streamingAssetsPath + "/" + pngName;
        WWW www = new WWW(pathURL);
        // Spins on the calling thread until WWW finishes, so this method returns synchronously.
        while (!www.isDone)
        {
        }
        // A missing or failed file gives an error or no bytes, and the chain falls through to the
        // download.
        if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
        {
            byte[] retBytes = null;
            if (!Util.DecompressFileLZMA(www.bytes, out retBytes))
            {
                return false;
            }
            Texture2D tex = new Texture2D(0, 0, Format, MipMap);
            tex.LoadImage(retBytes);
            tex.filterMode = FilterMode.Bilinear; ;
            tex.wrapMode = TextureWrapMode.Clamp;
            LoadResult(tex);
            // Recording the address and writing the decompressed bytes lets the next call load
            // from the persistent cache.
            SetImagePrefs();
            WritePersisResource(GetPersistentData(), retBytes);
            return true;
        }
        return false;
    }

    private void _DownloadPicture()
    {
        // The request completes asynchronously; a null response passes null on, which makes
        // DownloadTextureResult return without invoking Callback.
        new BestHTTP.HTTPRequest(new System.Uri(Address), (request, response) =>
        {
            DownloadTextureResult(response != null ? response.Data : null);
            return;         

        }).Send();
    }

    /// <summary>
    /// Same cache check as _LoadPicFromPersistentPath, but each miss (no prefs key, other address,
    /// empty file) goes straight to a download.
    /// </summary>
    private void LoadPersisPictureOrDownLoad()
    {
        var dataPath = Application.persistentDataPath + "/" + PathTool.Platform + PersisPath;
        //check to resources exist , if not download first
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        else
        {

        }
        if (HasImagePrefs())
        {
            if (GetImagePrefs() == Address)
            {

                byte[] bytes = LoadPersisResource(GetPersistentData());
                if (bytes == null || bytes.Length == 0)
                {
                    new BestHTTP.HTTPRequest(new System.Uri(Address), (request, response) =>
                    {
                        DownloadTextureResult(response != null ? response.Data : null);
                        return;

                    }).Send();
                }
                else
                {
                    Texture2D tex = new Texture2D(0, 0, Format, MipMap);
                    tex.LoadImage(bytes);
                    tex.filterMode = FilterMode.Bilinear; ;
                    tex.wrapMode = TextureWrapMode.Clamp;
                    LoadResult(tex);
                }
            }
            else
            {
                new BestHTTP.HTTPRequest(new System.Uri(Address), (request, response) =>
                {
                    DownloadTextureResult(response != null ? response.Data : null);
                    return;

                }).Send();
            }
        }
        else
        {
            new BestHTTP.HTTPRequest(new System.Uri(Address), (request, response) =>
            {
                if (!DownloadTextureResult(response != null ? response.Data : null))
                {
                }
                return;

            }).Send();
        }
    }

    /// <summary>
    /// HTTP handler that decodes a response without caching it; a null response falls back to the
    /// cache-or-download path.
    /// </summary>
    private void LoadPackagePictureResponse(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        //check item package first
        if (response != null)
        {
            byte[] retBytes = null;
            if (!Util.DecompressFileLZMA(response.Data, out retBytes))
            {
                return;
            }
            Texture2D tex = new Texture2D(0, 0, Format, MipMap);
            tex.LoadImage(retBytes);
            tex.filterMode = FilterMode.Bilinear; ;
            tex.wrapMode = TextureWrapMode.Clamp;
            LoadResult(tex);
        }
        else
        {
            LoadPersisPictureOrDownLoad();
        }
    }

    /// <summary>
    /// Empty data or failed decompression returns false with no callback. When decoding fails the
    /// texture is still handed to LoadResult but not cached.
    /// </summary>
    private bool DownloadTextureResult(byte[] datas)
    {
        if (datas == null || datas.Length == 0)
        {
            return false;
        }
        byte[] retBytes = null;
        if (!Util.DecompressFileLZMA(datas, out retBytes))
        {
            return false;
        }
        Texture2D tex = new Texture2D(0, 0, Format, MipMap);
        if (tex.LoadImage(retBytes))
        {
            tex.filterMode = FilterMode.Bilinear; ;
            tex.wrapMode = TextureWrapMode.Clamp;
            // Prefs and file are written only after LoadImage succeeds.
            SetImagePrefs();
            WritePersisResource(GetPersistentData(), retBytes);
            LoadResult(tex);
            return true;
        }
        LoadResult(tex);
        return false;
    }

    private void LoadResult(Texture2D texture)
    {
        // Texture is set before Callback runs, so the callback can read it.
        Texture = texture;
        if (Callback != null)
        {
            Callback();
        }
    }

    public bool HasImagePrefs()
    {
        return PGPlayerPrefs.HasKey(Prefs);
    }

    public string GetImagePrefs()
    {
        return PGPlayerPrefs.GetString(Prefs, string.Empty);
    }
    public void SetImagePrefs()
    {
        PGPlayerPrefs.SetString(Prefs, Address);
    }

    public string GetPersistentData()
    {
        // Full cache file path, such as <persistentDataPath>/Android/Icons/pic.jpg for the example
        // above.
        return Application.persistentDataPath + "/" + PathTool.Platform + PersisPath + "/" + GetPicName();
    }

    public string GetPicName()
    {
        string[] nameArray = Address.Split('/');
        if (nameArray != null && nameArray.Length > 0)
        {
            // Replace acts on every occurrence, so pic.zip becomes pic.jpg but zipper.zip becomes
            // jpgper.jpg.
            return nameArray[nameArray.Length - 1].Replace("zip", "jpg");
        }
        return null;
    }

    public byte[] LoadPersisResource(string path)
    {
        byte[] bytes = null;
        try
        {
            // Any read failure is swallowed and returns null, which callers treat as a cache miss.
            bytes = File.ReadAllBytes(path);
        }
        catch
        {
        }
        return bytes;
    }

    public void WritePersisResource(string path, byte[] bytes)
    {
        // Overwrites an existing file; exceptions are not caught here.
        File.WriteAllBytes(path, bytes);
    }
}
