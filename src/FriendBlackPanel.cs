/*
 * Shows the blocked users as black-mode FriendInfoItem rows. It uses the same reuse-or-resize
 * routine as the other friend panels: SetData stores the list, and UpdateUI shows the empty tip
 * when the list has no entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendBlackPanel : MonoBehaviour
{

    public UIGrid FriendRoot;
    public UILabel NoTips;

    private List<FriendInfo> _recFriendList;
    public List<FriendInfoItem> MyFriendItemList = new List<FriendInfoItem>();

    public void SetData(List<FriendInfo> _RecFriendList)
    {
        _recFriendList = _RecFriendList;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_recFriendList.Count <= 0)
        {
            NoTips.gameObject.SetActive(true);
        }
        else
        {
            NoTips.gameObject.SetActive(false);
        }
        // For example, 1 row and 3 blocked users give -3+1 = -2, so the one row is refilled and
        // two rows are instantiated.
        int offset = MyFriendItemList.Count - _recFriendList.Count;  // == 0 则不作处理语句, < 0 则添加, > 0 则删除
        if (offset >= 0)  // 删除
        {
            for (int i = 0, length = MyFriendItemList.Count; i < length; i++)
            {
                // length drops with each removal while i steps back, so the surplus rows are
                // deleted one by one at the first index past the kept range.
                if (i < length - offset)
                {
                    MyFriendItemList[i].transform.parent = FriendRoot.transform;
                    MyFriendItemList[i].transform.localScale = Vector3.one;
                    MyFriendItemList[i].transform.localPosition = Vector3.zero;
                    MyFriendItemList[i].SetData(_recFriendList[i], FriendItemType.BlackItem);
                }
                else
                {
                    GameObject.Destroy(MyFriendItemList[i].gameObject);
                    MyFriendItemList.RemoveAt(i--);
                    length--;
                }
            }
        }
        else  // 添加
        {
            for (int i = 0, length = _recFriendList.Count; i < length; i++)
            {
                FriendInfoItem item = null;
                if (i > _recFriendList.Count + offset - 1)
                {
                    item = GameObject.Instantiate(PrefabLoader.Instance.FriendInfoItem);
                    MyFriendItemList.Add(item);
                }
                else
                {
                    item = MyFriendItemList[i];
                }
                item.transform.parent = FriendRoot.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.SetData(_recFriendList[i], FriendItemType.BlackItem);
            }
        }
        // Every row is placed at the origin, so the grid must lay them out again.
        FriendRoot.repositionNow = true;
    }

}
