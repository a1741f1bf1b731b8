/*
 * Builds a vertical, center-snapping list with one equipment entry per item in the user's Equip
 * dictionary and keeps the up/down arrows in step with the centered entry. Entries are created
 * once, then on each Init they are repositioned, renamed with their index and given their equip
 * key. The center callback relies on those index names to push the view off the two end entries.
 * Invoke_Up and Invoke_Down jump three entries while staying between index 1 and Count-2. _target
 * holds the entry last centered or requested and drives arrow visibility.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiangQianLeftEquipScrollViewPanel : MonoBehaviour
{
    private List<XiangQianEquipItem> _items;
    public List<XiangQianEquipItem> Items
    {
        get { return _items; }
    }

    private XiangQianEquipPanel _manager;

    public GameObject ItemRoot;
    public GameObject OnSelectObj;
    public XiangQianEquipItem SelectItem;

    public UIScrollView ScrollView;
    public UICenterOnChild UICenter;
    public GameObject UpBtn;
    public GameObject DownBtn;
 
    private bool _initOnce = false;

    public void Init(XiangQianEquipPanel manager)
    {
        _manager = manager;

        UICenter.onCenter = OnCenterCallback;
        UICenter.onFinished = OnCenterCompleteCallback;

        // Creation runs only on the first Init. Later calls reuse _items, and the loop below
        // indexes _items by position, so it needs at least as many items as the Equip dictionary
        // has entries.
        if (!_initOnce)
        {
            if (null == _items)
            {
                _items = new List<XiangQianEquipItem>();
            }

            foreach (KeyValuePair<int, EncryptInt> kvp in ProxyUser.Instance.RecLogin.UserInfo.Equip)
            {
                XiangQianEquipItem item = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/XiangQianEquipItem", CacheResType.None)) as GameObject).GetComponent<XiangQianEquipItem>();
                item.transform.parent = ItemRoot.transform;
                item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                _items.Add(item);
            }
            _initOnce = true;
        }

        int count = 0;
        foreach (KeyValuePair<int, EncryptInt> kvp in ProxyUser.Instance.RecLogin.UserInfo.Equip)
        {
            // Entries are stacked 96 units apart going down; e.g. the third entry (count 2) sits
            // at y = -192.
            _items[count].transform.localPosition = new Vector3(0.0f, count * -96.0f, 0.0f);
            _items[count].gameObject.name = count.ToString();
            _items[count].Init(_manager);
            _items[count].SetData(kvp.Key);
            count++;
        }

        UpdateUI();

    }

    public void OnSelectEquipItem(XiangQianEquipItem selectItem)
    {
        SelectItem = selectItem;

        // The highlight object is reparented onto the chosen item and centered on it; the selected
        // name turns warm yellow and the others pale cyan.
        foreach (XiangQianEquipItem item in _items)
        {
            if (selectItem == item)
            {
                OnSelectObj.transform.parent = item.transform;
                OnSelectObj.transform.localPosition = Vector3.zero;
                item.ItemName.color = new Color(255.0f / 255.0f, 239.0f / 255.0f, 130.0f / 255.0f);
            }
            else
            {
                item.ItemName.color = new Color(188.0f / 255.0f, 255.0f / 255.0f, 238.0f / 255.0f);
            }
        }

        UpdateUI();

    }

    public void UpdateUI()
    {
        UpdateUpDownDisplay();
    }

    void OnCenterCallback(GameObject centeredObject)
    {
        _target = centeredObject.transform;
        UpdateUpDownDisplay();
        
        if (null == _items || 0 == _items.Count)
        {
            return;
        }

        // Re-centering is skipped while the mouse button is held, pressed or released this frame,
        // so it happens only after a drag has settled.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            return;
        }

        // Centering on the first or last entry is redirected to its neighbour; e.g. with 6
        // entries, centering on "5" re-centers on index 4, and centering on "0" moves to index 1.
        if (centeredObject.name == "0")
        {
            Transform item = _items[1].transform;
            UICenter.CenterOn(item);
        }
        else if (centeredObject.name == (_items.Count - 1).ToString())
        {
            Transform item = _items[_items.Count - 1 - 1].transform;
            UICenter.CenterOn(item);
        }

    }

    void OnCenterCompleteCallback()
    {

    }


    Transform _target;

    public void Invoke_Up()
    {
        _target = null;
        XiangQianEquipItem item = UICenter.centeredObject.GetComponent<XiangQianEquipItem>();
        // Steps back three entries and clamps to 1; e.g. from index 2 the target becomes 1, not
        // -1.
        int index = _items.IndexOf(item) - 3;
        if (index < 1)
        {
            index = 1;
        }
        _target = _items[index].transform;

        UICenter.CenterOn(_target);

    }

    public void Invoke_Down()
    {
        _target = null;
        XiangQianEquipItem item = UICenter.centeredObject.GetComponent<XiangQianEquipItem>();
        // Steps forward three entries and clamps to Count-2; e.g. with 8 entries at index 5, the
        // result 8 is clamped to 6.
        int index = _items.IndexOf(item) + 3;
        if (index > (_items.Count - 1 - 1))
        {
            index = _items.Count - 1 - 1;
        }

        _target = _items[index].transform;

        UICenter.CenterOn(_target);
    }

    /// <summary>
    /// Hides the up arrow at index 1 or below and the down arrow at Count-2 or above; between
    /// these, both arrows show and their position tweens restart. An entry not in the list gives
    /// index -1 and shows only the down arrow.
    /// </summary>
    public void UpdateUpDownDisplay()
    {
        if (null == _target)
        {
            return;
        }

        XiangQianEquipItem item = _target.gameObject.GetComponent<XiangQianEquipItem>();
        int index = _items.IndexOf(item);
        if (index <= 1)
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(true);
        }
        else if (index >= (_items.Count - 1 - 1))
        {
            UpBtn.SetActive(true);
            DownBtn.SetActive(false);
        }
        else
        {
            UpBtn.SetActive(true);
            TweenPosition tp = null;
            tp = UpBtn.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.PlayForward();

            DownBtn.SetActive(true);
            tp = DownBtn.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }

    /// <summary>
    /// Invoke finds _reposition by name after 0.1 seconds, so renaming that method breaks this
    /// call.
    /// </summary>
    public void Reposition()
    {
        Invoke("_reposition", 0.1f);
    }

    private void _reposition()
    {
        ScrollView.ResetPosition();
    }
}
