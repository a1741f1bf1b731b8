/*
 * Lists one WuXueItem per entry in DataManager.WuGongDataDict in a vertical, center-snapping
 * scroll view. Each item is filled from the user's WuGong dictionary, learned entries are moved to
 * the front, and the up/down arrows follow the centered entry. Items are matched to the user's
 * records by Id / 100, so ids in the same hundreds group count as the same entry. Init creates
 * items only when the list is empty and otherwise refreshes their data; Sort then reorders,
 * renumbers and redraws. The centering and arrow logic matches the equipment list: names are index
 * strings, the ends are avoided and jumps move three entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiangQianLeftWuXueScrollViewPanel : MonoBehaviour
{
    public List<WuXueItem> WuXueItems;
    public GameObject WuXueItemsGrid;
    
    public UIScrollView ScrollView;
    public UICenterOnChild UICenter;
    public GameObject UpBtn;
    public GameObject DownBtn;

    public void Init()
    {
        UICenter.onCenter = OnCenterCallback;
        UICenter.onFinished = OnCenterCompleteCallback;

        // Items are created only once; later Init calls take the else branch and update the
        // existing items in place.
        if (null == WuXueItems || 0 == WuXueItems.Count)
        {
            int count = 0;
            foreach (KeyValuePair<int, List<WuGongData>> kvp in DataManager.WuGongDataDict)
            {
                WuXueItem wuXueItem = GameObject.Instantiate(PrefabLoader.Instance.WuXueItemPrefab);
                wuXueItem.transform.parent = WuXueItemsGrid.transform;
                wuXueItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                wuXueItem.transform.localPosition = new Vector3(0.0f, count * -118.0f, 0.0f);
                wuXueItem.gameObject.name = count.ToString();

                if (null == ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                {
                    wuXueItem.SetData(kvp.Key, 0);
                }
                else
                {
                    bool find = false;
                    foreach (KeyValuePair<int, EncryptInt> wu in ProxyUser.Instance.RecLogin.UserInfo.WuGong) 
                    {
                        // Integer division groups ids by hundreds; e.g. 1203 / 100 and 1201 / 100
                        // both give 12, so the user's 1203 record is shown for the item built from
                        // key 1201.
                        if (wu.Key / 100 == kvp.Key / 100)
                        {
                            wuXueItem.SetData(wu.Key, (int)wu.Value);
                            find = true;
                            break;
                        }
                    }
                    // If the user has no record in that group, the item shows the dictionary key
                    // with a value of 0.
                    if (!find)
                    {
                        wuXueItem.SetData(kvp.Key, 0);
                    }
                }

                wuXueItem.Init(ScrollView, RedPointType.镶嵌_单个);
                WuXueItems.Add(wuXueItem);

                count++;
            }

        }
        else if (null != ProxyUser.Instance.RecLogin.UserInfo.WuGong)
        {

            foreach (WuXueItem item in WuXueItems)
            {

                foreach (KeyValuePair<int, EncryptInt> kvp in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                {
                    // There is no break here, so if several user ids share the group, the last one
                    // enumerated sets the item's data.
                    if (kvp.Key / 100 == item.WuGongData.Id / 100)
                    {
                        item.SetData(kvp.Key, (int)kvp.Value);
                    }
                }

            }
        }

        Sort();
    }

    /// <summary>
    /// In one pass of swaps, moves each item whose exact WuGongData.Id is a key in the user's
    /// WuGong dictionary to the front. The moved items keep their relative order, but the order
    /// among the remaining items can change.
    /// </summary>
    public void Sort()
    {
        int index = 0;
        for (int j = 0; j < WuXueItems.Count; j++)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(WuXueItems[j].WuGongData.Id))
            {
                WuXueItem temp = WuXueItems[index];
                WuXueItems[index] = WuXueItems[j];
                WuXueItems[j] = temp;
                index++;
            }
        }

        // Positions follow the new list order at 118 units apart. Names are reset to the index so
        // the center callback's "0" and last-index checks still match.
        for (int i = 0; i < WuXueItems.Count; i++)
        {
            WuXueItems[i].transform.localPosition = new Vector3(0.0f, i * -118.0f, 0.0f);
            WuXueItems[i].gameObject.name = i.ToString();
            WuXueItems[i].EquippedFlag.SetActive(false);
        }

        UpdateUI();
    }

    public void OnSelectWuXueItem(int wuGongId)
    {

        for (int i = 0; i < WuXueItems.Count; i++)
        {
            // Id / 100 * 100 rounds down to the hundred; e.g. 1207 and 1201 both become 1200, so
            // the item for that group is switched to the given id.
            if (wuGongId / 100 * 100 == WuXueItems[i].WuGongData.Id / 100 * 100)
            {
                // The matched item is refilled with the given id and a value of -1, and only it
                // shows the select effect; the equipped flag is hidden on every item.
                WuXueItems[i].SetData(wuGongId, -1);
                WuXueItems[i].SelectFxObj.gameObject.SetActive(true);
                WuXueItems[i].EquippedFlag.SetActive(false);
            }
            else
            {
                WuXueItems[i].SelectFxObj.gameObject.SetActive(false);
                WuXueItems[i].EquippedFlag.SetActive(false);
            }
        }
        UpdateUI();
    }

    public void OnSelectWuXueItem(WuXueItem wuXueItem)
    {

        for (int i = 0; i < WuXueItems.Count; i++)
        {
            if (wuXueItem == WuXueItems[i])
            {
                // A null WuGongData is passed on as id 0.
                WuXueItems[i].SetData(wuXueItem.WuGongData == null ? 0 : wuXueItem.WuGongData.Id, -1);
                WuXueItems[i].SelectFxObj.gameObject.SetActive(true);
                WuXueItems[i].EquippedFlag.SetActive(false);
            }
            else
            {
                WuXueItems[i].SelectFxObj.gameObject.SetActive(false);
                WuXueItems[i].EquippedFlag.SetActive(false);
            }
        }
        UpdateUI();
    }
    public void UpdateUI()
    {
        foreach (WuXueItem item in WuXueItems)
        {
            item.UpdateUI();
        }

    }

    void OnCenterCallback(GameObject centeredObject)
    {
        _target = centeredObject.transform;
        UpdateUpDownDisplay();
        if (null == WuXueItems || 0 == WuXueItems.Count)
        {
            return;
        }

        // Like the equipment list, this waits until no mouse button is held, pressed or released
        // this frame before pulling the view off an end entry.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            return;
        }

        // e.g. with 10 items, centering on "9" moves to index 8, and centering on "0" moves to
        // index 1.
        if (centeredObject.name == "0")
        {
            Transform item = WuXueItems[1].transform;
            UICenter.CenterOn(item);
        }
        else if (centeredObject.name == (WuXueItems.Count - 1).ToString())
        {
            Transform item = WuXueItems[WuXueItems.Count - 1 - 1].transform;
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
        WuXueItem item = UICenter.centeredObject.GetComponent<WuXueItem>();
        // Up jumps three entries but not below index 1; e.g. from index 3 the target is 1.
        int index = WuXueItems.IndexOf(item) - 3;
        if (index < 1)
        {
            index = 1;
        }
        _target = WuXueItems[index].transform;

        UICenter.CenterOn(_target);

    }

    public void Invoke_Down()
    {
        _target = null;
        WuXueItem item = UICenter.centeredObject.GetComponent<WuXueItem>();
        // Down jumps three entries and is capped at Count-2; e.g. with 7 items at index 4, the
        // result 7 becomes 5.
        int index = WuXueItems.IndexOf(item) + 3;
        if (index > (WuXueItems.Count - 1 - 1))
        {
            index = WuXueItems.Count - 1 - 1;
        }

        _target = WuXueItems[index].transform;

        UICenter.CenterOn(_target);
    }

    public void UpdateUpDownDisplay()
    {
        if (null == _target)
        {
            return;
        }

        WuXueItem item = _target.gameObject.GetComponent<WuXueItem>();
        int index = WuXueItems.IndexOf(item);
        // A target not in the list gives index -1, which falls into this first branch.
        if (index <= 1)
        {
            UpBtn.SetActive(false);
            DownBtn.SetActive(true);
        }
        else if (index >= (WuXueItems.Count - 1 - 1))
        {
            UpBtn.SetActive(true);
            DownBtn.SetActive(false);
        }
        else
        {
            // In middle positions, both arrows' TweenPosition restarts from the beginning each
            // time this runs, so every re-centering replays the animation.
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
    /// Invoke looks up _reposition by name after 0.1 seconds before calling
    /// ScrollView.ResetPosition.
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
