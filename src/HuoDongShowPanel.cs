/*
 * Carousel of downloaded activity pictures, with a row of page markers and a title. Init returns
 * the earlier pictures to the pool, stores the activity list and builds the markers, then UpdateUI
 * borrows one CDNPicPanel per activity, lays them out side by side and starts their downloads.
 * Drags, and a timer in Update that reverses direction at either end, slide the PicPanel by one
 * picture width through a DOTween move. _isMoving blocks new moves until the current one finishes
 * and the markers are updated. A click on a picture maps the touch point to normalized coordinates
 * and either jumps to a HUD named in the activity or opens its web URL.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;
public class HuoDongShowPanel : MonoBehaviour
{
    public GameObject PicPanel;
    public GameObject NoHuoDongRoot;
    public UILabel Title;

    private List<HuoDong> _huoDongs;
    private List<CDNPicPanel> _cdnPicPanels;

    /// <summary>
    /// Index of the picture now in view; it stays between 0 and the picture count minus one.
    /// </summary>
    private int _curIndex;
    /// <summary>
    /// Seconds of no movement before the carousel moves on by itself; manual moves reset the timer.
    /// </summary>
    private float _autoMoveInterval = 4.5f;
    private string _path;
    /// <summary>
    /// Distance between pictures: the picture width times 0.63, the same factor used when placing
    /// them.
    /// </summary>
    private float _picWidth;
    /// <summary>
    /// True while a slide tween is running; ToLeft and ToRight do nothing until the tween's
    /// OnComplete clears it.
    /// </summary>
    private bool _isMoving;
    private HuoDongSecondPanel _manager;

    //自动平滑参数
    private float _autoMoveTiming;
    /// <summary>
    /// Direction of the next automatic move; AutoMoveLogic flips it at either end.
    /// </summary>
    private bool _auToRight;

    public GameObject TabItemObj;
    public GameObject TabRoot;
    private List<TabItem> _tabs;

    public void Init(HuoDongSecondPanel manager, List<HuoDong> huoDongs)
    {
        _manager = manager;
        NoHuoDongRoot.SetActive(false);

        _curIndex = 0;
        _isMoving = false;
        _path = ResourceType.Hud + "/$Other/CDNPicPanel";
        // Stops any slide still running and puts the strip back at the origin to match _curIndex
        // 0, otherwise an old tween could shift the new pictures.
        PicPanel.transform.DOKill();
        PicPanel.transform.localPosition = Vector3.zero;
        _auToRight = false;

        // Pictures from an earlier Init go back to the pool before the list is replaced.
        Return();
        _huoDongs = huoDongs;
        _cdnPicPanels = new List<CDNPicPanel>();

        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            NoHuoDongRoot.SetActive(true);
            return;
        }

        InitTabItem();

        UpdateUI();
    }

    public void OnOpenPanel()
    {
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                if (_cdnPicPanels[i] != null)
                {
                    _cdnPicPanels[i].OnOpenPanel();
                }
            }
        }
    }
    public void AddListener()
    { }

    public void ReleaseListener()
    { }

    void Update()
    {
        AutoMoveLogic();
    }

    public void UpdateUI()
    {
        if (_huoDongs.Count == 0)
        {
            return;
        }

        // Replaces the list from Init, so any panels from an earlier UpdateUI call are no longer
        // tracked.
        _cdnPicPanels = new List<CDNPicPanel>();
        for (int i = 0; i < _huoDongs.Count; i++)
        {
            CDNPicPanel panel = Singleton<PoolManager>.Instance.BorrowResource(_path, 0, CacheResType.None, true).GetComponent<CDNPicPanel>();
            
            panel.transform.parent = PicPanel.transform;
            panel.transform.localScale = Vector3.one;
            // Picture i sits at width × i × 0.63; for a width of 800 that puts pictures at 0, 504,
            // 1008 and so on.
            panel.transform.localPosition = new Vector3(panel.Pic.width * i * 0.63f, 0, 0);
			
			panel.Init(0.63f);
            if (Title != null)
            {
                // Inside the loop the last activity's title wins for now; UpdateTabDisplay then
                // sets the title for _curIndex.
                Title.text = _huoDongs[i].Title;
            }
            // Dragging left brings the next picture into view, so it calls ToRight; dragging right
            // calls ToLeft.
            panel.DragToLeft = ToRight;
            panel.DragToRight = ToLeft;
            panel.ClickCallback = ClickCallback;
            _cdnPicPanels.Add(panel);
            _picWidth = panel.Pic.width * 0.63f;
            panel.StartDownLoad(Common.GetResourcePath(ResourceSystemType.HuoDong) + _huoDongs[i].BgImg + ".zip", "HuoDong/Pic", _huoDongs[i].BgImg, DownLoadFinished, panel, true, _huoDongs[i].ActivityType, _huoDongs[i].StartTime, _huoDongs[i].EndTime,_huoDongs[i].Title);
        }

        UpdateTabDisplay();
    }

    void DownLoadFinished(System.Object obj)
    {
    }

    /// <summary>
    /// Does nothing unless the clicked panel belongs to the current list and its activity has at
    /// least one of JumpToUI, UITriggerArea or WebUrl.
    /// </summary>
    void ClickCallback(CDNPicPanel panel)
    {
        int index = _cdnPicPanels.IndexOf(panel);
        if (index == -1)
        {
            return;
        }

        if (string.IsNullOrEmpty(_huoDongs[index].JumpToUI) && string.IsNullOrEmpty(_huoDongs[index].UITriggerArea) && string.IsNullOrEmpty(_huoDongs[index].WebUrl))
        {
            return;
        }

        // A fixed 560 by 285 area centered on this object, scaled by HudRoot's scale, is used as
        // the click frame.
        const int ScreenWidth = 560;
        const int ScreenHeight = 285;
        //获取屏幕左下角和右上角坐标
        Vector2 leftBottom = new Vector2(this.transform.position.x - HudRoot.Instance.transform.localScale.x * ScreenWidth * 0.5f,
           this.transform.position.y + HudRoot.Instance.transform.localScale.y * ScreenHeight * 0.5f);

        Vector2 rightTop = new Vector2(this.transform.position.x + HudRoot.Instance.transform.localScale.x * ScreenWidth * 0.5f,
            this.transform.position.y - HudRoot.Instance.transform.localScale.y * ScreenHeight * 0.5f);
        //获取触摸点相对左下角坐标
        Vector2 wordPos = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition) - leftBottom;
        //计算相对占宽度比例
        Vector2 clickPos = new Vector2(0f, 0f);
        // x runs from 0 at the left edge to 1 at the right edge. Because leftBottom.y is above
        // center and rightTop.y below it, y runs from 0 at the top edge to 1 at the bottom. A
        // click at the center gives (0.5, 0.5).
        clickPos.y = 1f / (rightTop - leftBottom).y * wordPos.y;
        clickPos.x = 1f / (rightTop - leftBottom).x * wordPos.x;

        bool hasJump = false;
        if (!string.IsNullOrEmpty(_huoDongs[index].JumpToUI))
        {
            // UITriggerArea is split on ';' into minX, maxX, minY and maxY in those normalized
            // units.
            float[] triggerArea = Util.GetFloatArrayFromString(_huoDongs[index].UITriggerArea, ';');
            // With a JumpToUI but a bad trigger area, the method returns at once, so the WebUrl
            // branch is not reached.
            if (triggerArea == null || triggerArea.Length < 4) return;
            if (clickPos.x >= triggerArea[0] && clickPos.x <= triggerArea[1] && clickPos.y >= triggerArea[2] && clickPos.y <= triggerArea[3])
            {
                // JumpToUI is split on '_'; the first part must equal a HudType name, and an
                // optional second part is passed to Common.GotoHud.
                string[] ss = Util.GetStringArrayFromString(_huoDongs[index].JumpToUI, '_');
                if (ss != null && ss.Length > 0)
                {
                    foreach (HudType type in Enum.GetValues(typeof(HudType)) )
                    {
                        if (ss[0] == type.ToString())
                        {
                            HudBase hud = Common.GotoHud(type, ss.Length > 1 ? ss[1] : string.Empty);
                            HudManager.Instance.CloseHud(_manager.Manager.HudType);
                            hasJump = true;
                            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Function);
                        }
                    }
                }
            }
        }

        // The web view opens only when no HUD jump happened, for example when the click was
        // outside the trigger area or there was no JumpToUI.
        if (!hasJump && !string.IsNullOrEmpty(_huoDongs[index].WebUrl))
        {
            PGIAPManager.sharedInstance.OpenWebView(_huoDongs[index].WebUrl, _manager.Manager.HudType);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Web);
        }  
    }

    /// <summary>
    /// Moves the strip right by one picture width over 0.4 seconds to show the previous picture,
    /// unless a move is running or the first picture is already in view.
    /// </summary>
    public void ToLeft()
    {
        if (_isMoving)
        {
            return;
        }
        if (_curIndex <= 0)
        {
            return;
        }
        _curIndex--;
		_auToRight = false;
        _autoMoveTiming = 0;
        _isMoving = true;
        PicPanel.transform.DOLocalMoveX(PicPanel.transform.localPosition.x + _picWidth, 0.4f).OnComplete(ToLeftComplete);
    }

    /// <summary>
    /// Moves the strip left by one picture width over 0.4 seconds to show the next picture, unless
    /// a move is running or the last picture is already in view.
    /// </summary>
    public void ToRight()
    {
        if (_isMoving)
        {
            return;
        }
        if (_curIndex >= _cdnPicPanels.Count - 1)
        {
            return;
        }
        _curIndex ++;
		_auToRight = true;
        _autoMoveTiming = 0;
        _isMoving = true;
        PicPanel.transform.DOLocalMoveX(PicPanel.transform.localPosition.x - _picWidth, 0.4f).OnComplete(ToRightComplete);
    }

    private void ToLeftComplete()
    {
        _isMoving = false;
        UpdateTabDisplay();
    }

    private void ToRightComplete()
    {
        _isMoving = false;
        UpdateTabDisplay();
    }

    public void Invoke_ToLeft()
    {
        ToLeft();
    }

    public void Invoke_ToRight()
    {
        ToRight();
    }

    /// <summary>
    /// Gives each borrowed picture back to the PoolManager under _path; the list itself is left as
    /// it was.
    /// </summary>
    public void Return()
    {
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                Singleton<PoolManager>.Instance.ReturnResource(_path, _cdnPicPanels[i].gameObject, true);
            }
        }
    }

    /// <summary>
    /// With 3 pictures, starting at index 0 going left: at 4.5 seconds, index 0 flips the direction
    /// and it moves right to 1, then to 2; at 2 it flips and moves back to 1, and so on. With a
    /// single picture both moves are refused.
    /// </summary>
    private void AutoMoveLogic()
    {
        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            return;
        }
        _autoMoveTiming += Time.deltaTime;
        if (_autoMoveTiming >= _autoMoveInterval)
        {
            if (_curIndex <= 0)
            {
                _auToRight = !_auToRight;
            }
            else if (_curIndex >= _cdnPicPanels.Count - 1)
            {
                _auToRight = !_auToRight;
            }

            if (_auToRight)
            {
                ToRight();
            }
            else
            {
                ToLeft();
            }

            _autoMoveTiming = 0;
        }
    }

    public void InitTabItem()
    {
        TabItemObj.SetActive(false);
        if (_tabs == null || _tabs.Count == 0)
        {
            _tabs = new List<TabItem>();
            // Eight markers are made once, 17 units apart, and reused by later Init calls;
            // UpdateTabDisplay turns on only as many as there are activities.
            for (int i = 0; i < 8;i ++)
            {
                TabItem tab = Instantiate(TabItemObj).GetComponent<TabItem>();
                tab.transform.parent = TabRoot.transform;
                tab.transform.localScale = Vector3.one;
                tab.transform.localPosition = new Vector3(17 * i, 0, 0);
                _tabs.Add(tab);
            }
        }
    }

    public void UpdateTabDisplay()
    {
        if (_huoDongs == null || _huoDongs.Count == 0)
        {
            TabRoot.SetActive(false);
            return;
        }
        TabRoot.SetActive(true);
        if (Title != null)
        {
            Title.text = _huoDongs[_curIndex].Title;
        }
        // The marker row is shifted left by 17 × (count − 1); with 3 activities the root is at
        // −34, so the markers sit at −34, −17 and 0.
        TabRoot.transform.localPosition = new Vector3(-17 * (_huoDongs.Count - 1), 0, 0);
        for (int i = _huoDongs.Count; i < _tabs.Count;i ++ )
        {
            _tabs[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < _huoDongs.Count; i++)
        {
            _tabs[i].gameObject.SetActive(true);
            if (_curIndex == i)
            {
                _tabs[i].SetSelect(true);
            }
            else
            {
                _tabs[i].SetSelect(false);
            }
        }
    }
}
