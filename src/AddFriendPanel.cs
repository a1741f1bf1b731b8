/*
 * Shows a grid of add-mode FriendInfoItem rows, filled either from a recommended list or from one
 * search result. SetData stores the recommended list and calls UpdateUI, which grows or shrinks
 * MyFriendItemList to match it and reuses rows already built. SetFindFriendInfo wipes the grid
 * instead and shows at most one row. Both modes share the row list and the two labels, so each
 * call rewrites the tip texts for its own mode.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AddFriendPanel : MonoBehaviour
{
    public UIGrid FriendRoot;
    public UIInput InputString;
    public UILabel Tips;
    public UILabel NoUserTips;

    /// <summary>
    /// UpdateUI reads this without a null check, so SetData must run before UpdateUI is called on
    /// its own.
    /// </summary>
    private List<FriendInfo> _recFriendList;
    public List<FriendInfoItem> MyFriendItemList = new List<FriendInfoItem>();

    //搜索的玩家
    private FriendInfo _searchFriend;
    private int _searchId;

    public void SetData(List<FriendInfo> _RecFriendList)
    {
        _recFriendList = _RecFriendList;
        UpdateUI();
    }

    public void SetFindFriendInfo(FriendInfo searchFriend, int result)
    {
        // Clearing the list together with the grid's children keeps the two in step, so a later
        // UpdateUI starts from zero rows and instantiates all of them.
        TransformExtension.DestroyAllChild(FriendRoot.transform);
        MyFriendItemList.Clear();
        if (result == 1)
        {
            _searchFriend = searchFriend;
            //有搜索的玩家
            FriendInfoItem item = GameObject.Instantiate(PrefabLoader.Instance.FriendInfoItem);
            item.transform.parent = FriendRoot.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.SetData(_searchFriend, FriendItemType.AddItem);
            MyFriendItemList.Add(item);
        }
        ////没有搜到
        NoUserTips.gameObject.SetActive(result == 0);
        NoUserTips.text = "该玩家不存在";
        Tips.text = "搜索好友";

    }

    public void UpdateUI()
    {
        // For example, 5 rows and 3 friends give an offset of 2, so two rows are destroyed; 2 rows
        // and 5 friends give -3, so three rows are created.
        int offset = MyFriendItemList.Count - _recFriendList.Count;  // == 0 则不作处理语句, < 0 则添加, > 0 则删除
        Tips.text = "推荐好友";
        NoUserTips.gameObject.SetActive(_recFriendList.Count == 0);
        NoUserTips.text = "当前暂无推荐好友";
        if (offset >= 0)  // 删除
        {
            for (int i = 0, length = MyFriendItemList.Count; i < length; i++)
            {
                // length shrinks and i steps back on each removal. With 5 rows and an offset of 2,
                // indices 0–2 are reused, and index 3 is removed twice, leaving 3 rows.
                if (i < length - offset)
                {
                    MyFriendItemList[i].transform.parent = FriendRoot.transform;
                    MyFriendItemList[i].transform.localScale = Vector3.one;
                    MyFriendItemList[i].transform.localPosition = Vector3.zero;
                    MyFriendItemList[i].SetData(_recFriendList[i], FriendItemType.AddItem);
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
                // The bound is the original row count minus one, so lower indices reuse rows and
                // the rest get new instances.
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
                item.SetData(_recFriendList[i], FriendItemType.AddItem);
            }
        }
        FriendRoot.repositionNow = true;
    }

    public void Invoke_Search()
    {
        try
        {
            // int.Parse throws on empty, non-numeric or out-of-range text, and each of those cases
            // becomes a prompt instead of a request.
            _searchId = int.Parse(InputString.value);
        }
        catch (Exception)
        {
            HudTips.Instance.PlayTip("请输入玩家ID！");
            return;

        }
        Singleton<ProxyFriend>.Instance.ReqSearchFriend(_searchId);
    }

    public void Invoke_Refresh()
    {
        var req = new ReqFriendRecommendList();
        req.Request();
    }
}
