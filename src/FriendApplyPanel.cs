/*
 * Lists pending friend applications as apply-mode FriendInfoItem rows. SetData stores the list and
 * rebuilds through UpdateUI, and OneKeyRefuse sends a single rejection request that covers every
 * listed applicant.
 */
using UnityEngine;
using System.Collections.Generic;


public class FriendApplyPanel : MonoBehaviour {

    public UIGrid FriendRoot;
    public UILabel NoTips;

    /// <summary>
    /// Set by SetData; UpdateUI and OneKeyRefuse both read its Count, so they need SetData to have
    /// run first.
    /// </summary>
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
        // offset is rows held minus applicants, e.g. 4 rows and 1 applicant give 3, so three rows
        // are destroyed and one is refilled.
        int offset = MyFriendItemList.Count - _recFriendList.Count;  // == 0 则不作处理语句, < 0 则添加, > 0 则删除
        if (offset >= 0)  // 删除
        {
            for (int i = 0, length = MyFriendItemList.Count; i < length; i++)
            {
                // Because length decreases as rows are removed, the kept range only shrinks, so
                // the rows that were reused are never destroyed.
                if (i < length - offset)
                {
                    MyFriendItemList[i].transform.parent = FriendRoot.transform;
                    MyFriendItemList[i].transform.localScale = Vector3.one;
                    MyFriendItemList[i].transform.localPosition = Vector3.zero;
                    MyFriendItemList[i].SetData(_recFriendList[i],FriendItemType.ApplyItem);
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
                // The bound equals the original row count minus one, so indices at or past the old
                // count get new instances.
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
                item.SetData(_recFriendList[i], FriendItemType.ApplyItem);
            }
        }
        FriendRoot.repositionNow = true;
    }

    /// <summary>
    /// 一键拒绝
    /// </summary>
    public void OneKeyRefuse()
    {
        if (_recFriendList.Count <= 0)
        {
            HudTips.Instance.PlayTip("无好友申请");
            return;
        }
        // Collects every listed applicant's UserId, so a single request rejects all of them.
        List<int> refuseList = new List<int>();
        for (int i = 0, c = _recFriendList.Count; i < c; i++)
        {
            refuseList.Add(_recFriendList[i].UserId);
        }
        Singleton<ProxyFriend>.Instance.ReqDisAgreeFriend(refuseList);
    }

}
