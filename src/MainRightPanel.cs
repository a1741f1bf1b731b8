/*
 * Manages the right-hand icon column of the main HUD and its slide-in/slide-out toggle. UpdateUI
 * refreshes the gift panel, regroups the visible icons, and then places MoveRoot either at x=300
 * when collapsed or at the computed _moveDistance when open. HandleIconDisplay parks the icons
 * under EmptyRoot, keeps the active ones, orders them by the index stored in their names, and
 * fills Grid1 and Grid2 with four icons each before Grid3 takes the rest. Init sets the flags that
 * the first UpdateUI pass relies on, and _isOpen is shared between UpdateUI and Invoke_Toggle.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MainRightPanel : MonoBehaviour
{
    public GameObject MoveRoot;
    public MainLiBaoPanel MainLiBaoPanel;
    public Transform Arrow;

    private bool _isOpen;
    /// <summary>
    /// Icons in their intended display order. HandleIconDisplay renames each one to its list index
    /// so that order can be recovered from the name.
    /// </summary>
    public List<GameObject> AllIcons;

    private List<GameObject> _showIcons = new List<GameObject>();

    public UIGrid Grid1;
    public UIGrid Grid2;
    public UIGrid Grid3;

    public Transform EmptyRoot;

    // 控制主界面主右边界偏移量
    private int _moveDistance;

    /// <summary>
    /// Set by Init so the next HandleIconDisplay renames the icons once; it is then cleared.
    /// </summary>
    private bool _firstInit = false;

    public void AddListener()
    {
        MainLiBaoPanel.AddListener();
    }

    public void ReleaseListener()
    {
        MainLiBaoPanel.ReleaseListener();
    }

    public void Init(HudMain manager)
    {
        // MoveRoot is hidden entirely unless the LiBao system is unlocked.
        MoveRoot.SetActive(SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem));

        MainLiBaoPanel.Init();

        // The panel starts open, so the first UpdateUI places MoveRoot at _moveDistance.
        _isOpen = true;
        _firstInit = true;

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Without login data nothing is refreshed, including icon grouping and position.
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        MainLiBaoPanel.UpdateUI();

        // Must run before the positioning below, because it recomputes _moveDistance.
        HandleIconDisplay();

        if (!_isOpen)
        {
            // The collapsed position is a fixed x=300, the same target Invoke_Toggle uses when
            // closing.
            MoveRoot.transform.localPosition = new Vector3(300f, 0, 0);
        }
        else
        {
            MoveRoot.transform.localPosition = new Vector3(_moveDistance, 0, 0);
        }
    }

    public void Invoke_OpenZhaoMuPanel()
    {
    }

    public void Invoke_OpenShopPanel()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.ShopSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.ShopSystem));
            return;
        }

        HudShop hud = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        if (hud != null)
            hud.SetData(HudShopType.DaoJu);
    }

    public void Invoke_Toggle()
    {
        // Both tweens take 0.3 s. Opening rotates Arrow to 90 and slides linearly to
        // _moveDistance; closing rotates it to -90 and slides to 300.
        if (!_isOpen)
        {
            Arrow.DORotate(new Vector3(0, 0, 90), 0.3f);
            MoveRoot.transform.DOLocalMove(new Vector3(_moveDistance, 0, 0), 0.3f).SetEase(Ease.Linear);
        }
        else
        {
            Arrow.DORotate(new Vector3(0, 0, -90), 0.3f);
            MoveRoot.transform.DOLocalMove(new Vector3(300, 0, 0), 0.3f).SetEase(Ease.Linear);
        }
        // The flag flips immediately, before the tweens finish.
        _isOpen = !_isOpen;
    }

    public void HandleIconDisplay()
    {
        //首次进入界面将图标名字重置为索引( 点击后的图标不会重置 )
        if (_firstInit)
        {
            for (int i = 0; i < AllIcons.Count; i ++)
            {
                // Names become "0", "1", and so on, so the later int.Parse sort follows this list
                // position.
                AllIcons[i].name = i.ToString();
            }

            _firstInit = false;
        }

        //获取当前已经显示的图标列表
        if (_showIcons != null || _showIcons.Count > 0)
        {
            _showIcons.Clear();
        }
        foreach (GameObject _target in AllIcons)
        {
            // Every icon is first moved under EmptyRoot so the grids are rebuilt from scratch.
            // activeInHierarchy is read after this reparent.
            _target.transform.parent = EmptyRoot;
            if (_target.activeInHierarchy) { _showIcons.Add(_target); }
        }

        //根据索引排序
        GameObject _temp = null;
        // Swap sort by the integer in each name; for example, names 5, 2, 7 become 2, 5, 7. A name
        // that is not an integer makes int.Parse throw.
        for (int i = 0; i < _showIcons.Count - 1; i ++)
        {
            for (int j = i + 1; j < _showIcons.Count; j ++)
            {
                if (int.Parse(_showIcons[i].name) > int.Parse(_showIcons[j].name))
                {
                    _temp = _showIcons[i];
                    _showIcons[i] = _showIcons[j];
                    _showIcons[j] = _temp;
                }
            }
        }

        //根据当前显示的数量决定显示的list
        if (_showIcons.Count <= 4)
        {
            for (int i = 0; i < _showIcons.Count; i  ++)
            {
                _showIcons[i].transform.parent = Grid1.transform;
            }
        }
        else if(_showIcons.Count <= 8)
        {
            // With 5 to 8 icons, indices 0 to 3 go to Grid1 and the rest to Grid2. For example, 6
            // icons give 4 in Grid1 and 2 in Grid2.
            for (int i = 0; i < 4; i ++)
            {
                _showIcons[i].transform.parent = Grid1.transform;
            }
            for (int i = 4; i < _showIcons.Count; i ++)
            {
                _showIcons[i].transform.parent = Grid2.transform;
            }
        }
        else
        {
            // With 9 or more icons, Grid1 and Grid2 take four each and Grid3 takes every remaining
            // icon, with no upper cap.
            for (int i = 0; i < 4; i ++)
            {
                _showIcons[i].transform.parent = Grid1.transform;
            }
            for (int i = 4; i < 8; i ++)
            {
                _showIcons[i].transform.parent = Grid2.transform;
            }
            for (int i = 8; i < _showIcons.Count; i ++)
            {
                _showIcons[i].transform.parent = Grid3.transform;
            }
        }

        // Flags each NGUI grid to lay out its new set of children.
        Grid1.repositionNow = true;
        Grid2.repositionNow = true;
        Grid3.repositionNow = true;


        //根据当前显示的1级子项数量决定右边界的偏移量
        switch (Grid1.GetChildList().Count)
        {
            // Fewer icons in Grid1 push the panel further right: 1 icon gives 180, 2 give 120, 3
            // give 60, and 0 or 4 give 0.
            case 1:
                _moveDistance = 180;
                break;
            case 2:
                _moveDistance = 120;
                break;
            case 3:
                _moveDistance = 60;
                break;
            default:
                _moveDistance = 0;
                break;
        }
    }
}
