/*
 * Shows one downloaded picture page and places an activity-specific widget on top of it. Init
 * resets the panel's state and clears every callback, so owners must assign DragToLeft,
 * DragToRight and ClickCallback after calling it. StartDownLoad hides Root and hands the address
 * to LoadImageCtrl. It then uses type and prefs to show or build TuHaoPanel, LeiChongPanel and
 * HuoDongTimePanel children under Pic. When the download ends, DownLoadFinished applies the
 * texture, sets DoFinish and fires the caller's callback once. Invoke_Press and Invoke_Release
 * turn a horizontal pointer move into a swipe, and Invoke_Click reports a tap.
 */
using UnityEngine;
using PG;
///<summary>
///实时从CDN下载资源的面板
///</summary>
public class CDNPicPanel : MonoBehaviour
{
    public GameObject Root;
    public LoadImageController LoadImageCtrl;
    public UITexture Pic;
    public BoxCollider2D BoxCollider2D;
    public Callback DragToRight;// 滑动回调（朝右） 
    public Callback DragToLeft;// 滑动回调（朝左） 
    public Callback<CDNPicPanel> ClickCallback;
    private Texture _texture;
    private bool _canGoTo;
    private Callback<object> _downLoadFinished;
    private object _downLoadFinishObj;
    private bool _showWhenFinish = false;
    public bool DoFinish = false;
    private TuHaoPanel _tuHaoPanel;
    private LeiChongPanel _leiChongPanel;
    private HuoDongTimePanel _huoDongTimePanel;
    private bool _pressed = false;
    private float _pressedMousePosX;
    /// <summary>
    /// Returns the panel to a hidden, unfinished state. With DoFinish false, the panel counts as
    /// pending until its next download completes.
    /// </summary>
    public void Init(float width = 1)
    {
        LoadImageCtrl.transform.localScale = new Vector3(width, width, 1);
        Root.gameObject.SetActive(false);
        _showWhenFinish = false;
        DoFinish = false;
        _pressed = false;
        DragToLeft = null;
        DragToRight = null;
        ClickCallback = null;
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <param name="address">下载地址</param>
    /// <param name="persisPath">本地存储路径</param>
    /// <param name="prefs">本地存储标识</param>
    public void StartDownLoad(string address, string persisPath, string prefs, Callback<object> downLoadFinished, object downLoadFinishObj, bool showWhenFinish, string type = "", string startTime = "", string endTime = "",string title = "")
    {
        // Root stays hidden while the image loads; showWhenFinish decides in DownLoadFinished
        // whether it becomes visible.
        _showWhenFinish = showWhenFinish;
        Root.gameObject.SetActive(false);
        _downLoadFinished = downLoadFinished;
        _downLoadFinishObj = downLoadFinishObj;
        // Completion arrives through DownLoadFinished, which reads LoadImageCtrl.Texture.
        LoadImageCtrl.LoadImage(address, persisPath, prefs, TextureFormat.ETC_RGB4, false, DownLoadFinished);

        // Both overlay widgets are hidden first so that only the one matching type is shown again
        // below. Any other type leaves both hidden.
        if (_tuHaoPanel != null)
        {
            _tuHaoPanel.gameObject.SetActive(false);
        }
        if (_leiChongPanel != null)
        {
            _leiChongPanel.gameObject.SetActive(false);
        }
        if (type == "chargering")
        {
            if (_tuHaoPanel != null)
            {
                _tuHaoPanel.gameObject.SetActive(true);
                _tuHaoPanel.Init(startTime, endTime);
            }
            else
            {
                // Built once on first use and kept as a child of Pic, so later calls only show it
                // again and call Init.
                string path = ResourceType.Hud.ToString() + "/$HudHuoDong/" + "TuHaoPanel";

                _tuHaoPanel = (GameObject.Instantiate(GameRunningData.Instance.Load(path, CacheResType.None) as GameObject)).GetComponent<TuHaoPanel>();
                _tuHaoPanel.Init(startTime, endTime);
                _tuHaoPanel.transform.parent = this.Pic.transform;
                _tuHaoPanel.transform.localScale = Vector3.one;
                _tuHaoPanel.transform.localPosition = new Vector3(-297, 74, 0);
            }
        }
        else if (type == "leichong")
        {
            if (_leiChongPanel != null)
            {
                _leiChongPanel.gameObject.SetActive(true);
                _leiChongPanel.Init(startTime, endTime, title);
            }
            else
            {
                string path = ResourceType.Hud.ToString() + "/$HudHuoDong/" + "LeiChongPanel";

                _leiChongPanel = (GameObject.Instantiate(GameRunningData.Instance.Load(path, CacheResType.None) as GameObject)).GetComponent<LeiChongPanel>();
                _leiChongPanel.Init(startTime, endTime, title);
                _leiChongPanel.transform.parent = this.Pic.transform;
                _leiChongPanel.transform.localScale = Vector3.one;
                _leiChongPanel.transform.localPosition = new Vector3(0,0,0);
            }
        }

        // The time widget is keyed by prefs through its GameObject name. A widget built for a
        // different prefs value is destroyed so that the matching prefab can be loaded.
        if (_huoDongTimePanel != null && _huoDongTimePanel.gameObject.name != prefs)
        {
            Destroy(_huoDongTimePanel.gameObject);
            _huoDongTimePanel = null;
        }

        if (_huoDongTimePanel == null)
        {
            string path = ResourceType.Hud.ToString() + "/$HudHuoDong/" + prefs;

            GameObject obj = GameRunningData.Instance.Load(path, CacheResType.None) as GameObject;
            // If no prefab exists for this prefs value, _huoDongTimePanel stays null and no time
            // line is shown.
            if (obj != null)
            {
                _huoDongTimePanel = (GameObject.Instantiate(obj)).GetComponent<HuoDongTimePanel>();
                _huoDongTimePanel.transform.parent = this.Pic.transform;
                _huoDongTimePanel.transform.localScale = Vector3.one;
                _huoDongTimePanel.transform.localPosition = Vector3.zero;
                _huoDongTimePanel.gameObject.name = prefs;
                // Kept inactive until the name check below initialises it and shows it.
                _huoDongTimePanel.gameObject.SetActive(false);
            }
        }

        if (_huoDongTimePanel != null && prefs == _huoDongTimePanel.gameObject.name)
        {
            _huoDongTimePanel.Init(startTime, endTime);
            _huoDongTimePanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The else-if means at most one overlay refreshes its data.
    /// </summary>
    public void OnOpenPanel()
    {
        if (_tuHaoPanel != null && _tuHaoPanel.gameObject.activeSelf)
        {
            _tuHaoPanel.SetData();
        }
        else if (_leiChongPanel != null && _leiChongPanel.gameObject.activeSelf)
        {
            _leiChongPanel.SetData();
        }
    }

    private void DownLoadFinished()
    {
        _texture = LoadImageCtrl.Texture;
        Pic.mainTexture = _texture;
        // HuoDongPopPanel reads DoFinish to decide when every page is ready.
        Root.gameObject.SetActive(_showWhenFinish);
        DoFinish = true;
        if (_downLoadFinished != null)
        {
            _downLoadFinished(_downLoadFinishObj);
            // Cleared so that a repeated finish does not notify the caller twice.
            _downLoadFinished = null;
        }
    }

    /// <summary>
    /// Records the horizontal start point that Invoke_Release compares against.
    /// </summary>
    public void Invoke_Press()
    {
        _pressed = true;
        _pressedMousePosX = Input.mousePosition.x;
    }

    public void Invoke_Click()
    {
        if (ClickCallback != null)
        {
            ClickCallback(this);
        }
    }

    public void Invoke_Release()
    {
        if (_pressed)
        {
            // Moves of 40 pixels or less count as no swipe. For example, a press at x=100 and a
            // release at x=150 give 50 > 40 with a larger x, so DragToRight fires.
            if (Mathf.Abs(Input.mousePosition.x - _pressedMousePosX) > 40)
            {
                if (Input.mousePosition.x > _pressedMousePosX)
                {
                    Drag(true);
                }
                else
                {
                    Drag();
                }
            }
            // Reset so that a release without a preceding press is ignored.
            _pressed = false;
        }
    }

    /// <summary>
    /// 滑动
    /// </summary>
    /// <param name="right">方向</param>
    public void Drag(bool right = false)
    {
        if (right)
        {
            if (DragToRight != null)
            {
                DragToRight();
            }
        }
        else
        {
            if (DragToLeft != null)
            {
                DragToLeft();
            }
        }
    }

    void Update()
    {

    }
}
