/*
 * Plays a sequence of activity picture pages, one at a time. Init builds five CDNPicPanel pages
 * once; on every call it moves the pages in use back to CDNPicPanelPool and resets them. Pop then
 * takes one pooled page per activity, in order, and starts its download. When the downloads are
 * done the first page opens. Each further OpenNext hides the current page and pops the next one
 * in, and stepping past the last page fires the over callback. Taps on a page are mapped to a
 * normalised area to decide whether to jump to another HUD or advance.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HuoDongPopPanel : MonoBehaviour
{
    List<HuoDong> _huoDongs;

    public List<CDNPicPanel> _cdnPicPanels;
    public List<CDNPicPanel> CDNPicPanelPool;
    public GameObject PicPanelRoot;

    bool _initOnce;
    Callback _downloadFinish;
    Callback _overCallback;//广告播完回调

    bool _openingPicPanel;

    int _openIndex = -1;

    public void Init()
    {
        _openingPicPanel = false;
        if (!_initOnce)
        {
            _cdnPicPanels = new List<CDNPicPanel>();
            string path = ResourceType.Hud.ToString() + "/$Other/" + "CDNPicPanel";

            // Only five pages exist, so at most five activities get a page per Pop.
            for (int i = 0; i < 5; i++)
            {
                CDNPicPanel panel = (GameObject.Instantiate(GameRunningData.Instance.Load(path, CacheResType.None) as GameObject)).GetComponent<CDNPicPanel>();
                panel.transform.localPosition = Vector3.zero;
                panel.transform.parent = PicPanelRoot.transform;
                panel.transform.localScale = Vector3.one;
                _cdnPicPanels.Add(panel);
            }
            _initOnce = true;
        }
        _huoDongs = new List<HuoDong>();
        if (_cdnPicPanels != null)
        {
            for (int i = 0; i < _cdnPicPanels.Count; i++)
            {
                CDNPicPanelPool.Add(_cdnPicPanels[i]);
            }
        }
        _cdnPicPanels.Clear();
        foreach (var panel in CDNPicPanelPool)
        {
            panel.Init(0.70657f);
            // Must come after panel.Init, which clears ClickCallback.
            panel.ClickCallback = ClickCallback;
        }
        _openIndex = -1;
    }

    public void Pop(List<HuoDong> huoDongs, Callback downloadFinish, Callback overCallback)
    {
        _huoDongs = huoDongs;
        _downloadFinish = downloadFinish;
        _overCallback = overCallback;
        foreach (var huoDong in _huoDongs)
        {
            StartOne(huoDong);
        }
    }

    public void StartOne(HuoDong huoDong)
    {
        // With the pool empty, the activity gets no page. This keeps _cdnPicPanels[i] matched to
        // _huoDongs[i], which ClickCallback relies on.
        if (CDNPicPanelPool.Count > 0)
        {
            _cdnPicPanels.Add(CDNPicPanelPool[0]);
            // Passes the page itself as the finish object and false for showWhenFinish, so pages
            // stay hidden until OpenNext shows them.
            CDNPicPanelPool[0].StartDownLoad(Common.GetResourcePath(ResourceSystemType.HuoDong) + huoDong.BgImg+".zip", "HuoDong/Pic", huoDong.BgImg, DownLoadFinished, CDNPicPanelPool[0],false,huoDong.ActivityType,huoDong.StartTime,huoDong.EndTime,huoDong.Title);
            CDNPicPanelPool[0].OnOpenPanel();
            CDNPicPanelPool.RemoveAt(0);
        }
    }

    /// <summary>
    /// Called as each picture finishes. It only opens the first page once every page is done and
    /// one page exists for each activity, or no free page is left.
    /// </summary>
    void DownLoadFinished(object obj)
    {
        bool allFinish = true;
        for (int i = 0; i < _cdnPicPanels.Count; i++ )
        {
            if (!_cdnPicPanels[i].DoFinish)
            {
                allFinish = false;
                break;
            }
        }
        // With more than five activities the counts never match, so the check also passes once the
        // pool has no free page left.
        if (_cdnPicPanels.Count != _huoDongs.Count && CDNPicPanelPool.Count > 0)
        {
            allFinish = false;
        }
        if (allFinish)
        {
            OpenNext();
            if (_downloadFinish != null)
            {
                _downloadFinish();
                _downloadFinish = null;
            }
        }
    }

    /// <summary>
    /// 打开下一个
    /// </summary>
    public void OpenNext()
    {
        // Example with three pages: _openIndex goes from -1 to 0 and shows the first page. After
        // the third page it becomes 3, which is past index 2, so the over callback runs once.
        if (_openIndex >= 0 && _openIndex <= _cdnPicPanels.Count - 1)
        {
            _cdnPicPanels[_openIndex].Root.SetActive(false);
        }
        _openIndex++;
        if (_cdnPicPanels.Count - 1 < _openIndex)
        {
            if (_overCallback != null)
            {
                _overCallback();
                _overCallback = null;
            }
        }
        else
        {
            _openingPicPanel = true;
            _cdnPicPanels[_openIndex].Root.SetActive(true);
            // Restarting from zero scale gives each page a 0.2-second OutBack pop-in.
            // _openingPicPanel stays true until OpenPicPanelComplete runs.
            PicPanelRoot.transform.localScale = Vector3.zero;
            PicPanelRoot.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OpenPicPanelComplete);
        }
    }

    void OpenPicPanelComplete()
    {
        _openingPicPanel = false;
    }


    /// <summary>
    /// 打开下一个
    /// </summary>
    public void Invoke_OpenNext()
    {
        // Taps are ignored while the pop-in tween runs, so a tap during the animation does not
        // advance.
        if (_openingPicPanel)
        {
            return;
        }
        OpenNext();
    }

    void ClickCallback(CDNPicPanel panel)
    {
        int index = _cdnPicPanels.IndexOf(panel);
        if (index == -1)
        {
            return;
        }
        // Pages with neither a jump target nor a trigger area simply advance.
        if (string.IsNullOrEmpty(_huoDongs[index].JumpToUI) && string.IsNullOrEmpty(_huoDongs[index].UITriggerArea))
        {
            Invoke_OpenNext();
            return;
        }
        // 宽高
        int width = 692;
        int height = 352;
        // 左上角坐标
        Vector2 pos1 = new Vector2(transform.position.x - HudRoot.Instance.transform.localScale.x * width * 0.5f, transform.position.y + HudRoot.Instance.transform.localScale.y * height * 0.5f);
        // 右下角坐标
        Vector2 pos2 = new Vector2(transform.position.x + HudRoot.Instance.transform.localScale.x * width * 0.5f, transform.position.y - HudRoot.Instance.transform.localScale.y * height * 0.5f);
        // 点击位置（相对pos1）
        Vector2 pos = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition) - pos1;
        // 算出标准坐标（这个坐标是根据pos1为（0，0），pos2为（1，1）一个标准坐标系算出来的）
        Vector2 output = new Vector2(0f, 0f);
        // The tap area is a 692 by 352 rectangle centred on this transform and scaled by HudRoot.
        // Output runs from 0 to 1 left to right and, because the y span is negative, from 0 to 1
        // top to bottom. With scale 1 and centre (0,0), pos1 is (-346,176) and pos2 is (346,-176),
        // so a tap at (173,88) gives output (0.75,0.25).
        output.y = 1f / (pos2 - pos1).y * pos.y;
        output.x = 1f / (pos2 - pos1).x * pos.x;

        bool useJumpToUI = false;
        if (!string.IsNullOrEmpty(_huoDongs[index].JumpToUI))
        {
            // UITriggerArea is read as x-min;x-max;y-min;y-max in that normalised space. With
            // fewer than four numbers, the tap does nothing.
            float[] floats = Util.GetFloatArrayFromString(_huoDongs[index].UITriggerArea, ';');
            if (floats == null || floats.Length < 4)
            {
                return;
            }
            if (output.x >= floats[0] && output.x <= floats[1] && output.y >= floats[2] && output.y <= floats[3])
            {
                // JumpToUI is split on '_'. The first part must equal a HudType name, and the
                // optional second part is passed to Common.GotoHud.
                string[] strSplit = Util.GetStringArrayFromString(_huoDongs[index].JumpToUI, '_');
                if (strSplit != null && strSplit.Length > 0)
                {
                    foreach (HudType type in Enum.GetValues(typeof(HudType)))
                    {
                        if (strSplit[0] == type.ToString())
                        {
                            HudBase hud = Common.GotoHud(type, strSplit.Length > 1 ? strSplit[1] : string.Empty, null);
                            HudManager.Instance.CloseHud(HudType.HudHuoDongPop);
                            useJumpToUI = true;

                            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Activity_Function, string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
            }
        }
        // When no jump happened, a page with a WebUrl advances; otherwise the page stays open.
        if (!useJumpToUI && !string.IsNullOrEmpty(_huoDongs[index].WebUrl))
        {
            Invoke_OpenNext();
        }
    }
}
