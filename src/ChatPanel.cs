/*
 * Lays out a chat view where ordinary messages sit under a friend root or a my-message root, and
 * pinned notices sit under a top root and expire after a set time. SendMsg places each new item. A
 * pinned item goes below the last notice. Any other item first shifts every existing message by
 * its own Offset, and the oldest beyond MaxCount are dropped. Update advances a clock seeded from
 * server time, and checkTopItems then removes expired notices. Every move goes through MoveTo,
 * which keeps TargetPos as the item's intended resting place.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class ChatPanel : MonoBehaviour {
	public Transform FriendChatRoot;
	public Transform MyChatRoot;
	public Transform TopRoot;
	public int MaxCount = 200;
	public List<ChatItemBase> FriendItemList = new List<ChatItemBase> ();
	public List<ChatItemBase> TopItemLisk = new List<ChatItemBase> ();
	float timer;
	DateTime CurTime;

	// Use this for initialization
	public void Start () {
		// Expiry is checked against this server-seeded clock, which Update advances locally, not
		// against the device clock.
		CurTime = ServerTime.Instance.GetTime ();
	}

	/// <summary>
	/// Marks every MyChatMsg item with this UniId as received; other item types with the same id
	/// are left alone.
	/// </summary>
	public void SetMyChatState(int UniId)
    {
        for (int i = 0, imax = FriendItemList.Count; i < imax; i++)
        {
            if (FriendItemList[i].UniId == UniId&& FriendItemList[i].ChatItemType == ChatItemType.MyChatMsg)
            {
                MyChatItem mci = FriendItemList[i]as MyChatItem;
                mci.ChatState = ChatState.Rec;
            }
        }
    }

	FriendChatItem BottomFriendChatItem;

	public void Init(Transform _FriendChatRoot, Transform _MyChatRoot, Transform _TopRoot)
	{
		FriendChatRoot.position = _FriendChatRoot.position;
		MyChatRoot.position = _MyChatRoot.position;
		TopRoot.parent = _TopRoot;
		TopRoot.position = _TopRoot.position;
	}

	// Update is called once per frame
	public void Update () {
		timer += Time.deltaTime;
		// The whole accumulated time is added before resetting. For example, 1.02 s moves CurTime
		// by 1.02 s, so the clock does not drift.
		if (timer >= 1)
		{
			CurTime = CurTime.AddSeconds (timer);
			checkTopItems ();
			timer = 0;
		}
	}

	private void checkTopItems()
	{
		for (int i = 0, imax = TopItemLisk.Count; i < imax; i++)
		{
			// A notice expires once StartTime plus TopTime seconds is at or before CurTime.
			if (TopItemLisk [i].StartTime.AddSeconds (TopItemLisk [i].TopTime) <= CurTime)
			{
				float removedOffset = TopItemLisk [i].Offset;
				Destroy (TopItemLisk [i].gameObject);
				// i-- makes the loop re-check the item that slid into the removed slot, and imax--
				// keeps the bound matching the shorter list.
				TopItemLisk.RemoveAt (i--);
				imax--;
				// After i--, i + 1 is the removed index; each later notice shifts by the removed
				// notice's Offset.
				for (int j = i + 1; j < imax; j++)
					MoveTo (TopItemLisk [j], removedOffset);
			}
		}

	}
	/// <summary>
	/// Shifts every notice at or after index by that notice's own Offset.
	/// </summary>
	private void MoveItems(int index)
	{
		for (int i = 0, imax = TopItemLisk.Count; i < imax; i++)
		{
			if (i >= index)
			{
				MoveTo (TopItemLisk [i], TopItemLisk [i].Offset);
			}
		}
	}

	public void SendMsg(ChatItemBase obj, bool _isDotween=true)
	{
		if (obj.IsTop) 
		{
			obj.transform.parent = TopRoot;
			// With no notices the item goes at y=0; otherwise it goes at the last notice's y minus
			// that notice's Offset.
			obj.transform.localPosition = new Vector3 (0, TopItemLisk.Count == 0 ? 0 : TopItemLisk [TopItemLisk.Count - 1].transform.localPosition.y - TopItemLisk [TopItemLisk.Count - 1].Offset, 0);
			obj.TargetPos = obj.transform.localPosition;
			obj.transform.localScale = Vector3.one;
			TopItemLisk.Add (obj);
		} else {
			for (int i = 0, imax = FriendItemList.Count; i < imax; i++) {
				// Count shrinks as items are removed. With MaxCount 200 and 200 items, i=0 passes
				// (0<=0) and is removed; the next check is 0<=-1, which fails. The list therefore
				// holds 199 before obj is added.
				if (i <= FriendItemList.Count - this.MaxCount) {
					Destroy (FriendItemList [i].gameObject);
					FriendItemList.RemoveAt (i--);
					imax--;
				} else {
                    MoveTo(FriendItemList[i], obj.Offset, _isDotween);
				}
			}
			if(obj.ChatItemType == ChatItemType.FriendChatMsg || obj.ChatItemType == ChatItemType.WorldFriendChatMsg || obj.ChatItemType == ChatItemType.None || obj.ChatItemType == ChatItemType.GongGao)
				obj.transform.parent = FriendChatRoot;
			else if(obj.ChatItemType == ChatItemType.MyChatMsg || obj.ChatItemType == ChatItemType.WorldMyChatMsg)
				obj.transform.parent = MyChatRoot;
			obj.transform.localPosition = new Vector3 (0, obj.Offset, 0);
			obj.transform.localScale = Vector3.one;
			obj.TargetPos = new Vector3 (0, obj.Offset, 0);
			FriendItemList.Add (obj);
			// Only the latest item, and only if it is a WorldFriendChatMsg, keeps IsBottom set.
			if (BottomFriendChatItem != null)
				BottomFriendChatItem.IsBottom = false;
			if (obj.ChatItemType == ChatItemType.WorldFriendChatMsg)
			{
				BottomFriendChatItem = obj as FriendChatItem;
				BottomFriendChatItem.IsBottom = true;
			}
		}
	}

	float _t;

	public void MoveTo(ChatItemBase obj, float posY, bool _isDoTween = true)
	{
        _t = 0.1f;
		if (_isDoTween)
        {
            // The tween targets TargetPos rather than the current position, so shifts requested
            // while a 0.1 s tween is still running add up correctly.
            obj.transform.DOLocalMove(obj.TargetPos + new Vector3(0, posY, 0), _t, false).SetEase(Ease.InOutQuad);
            obj.TargetPos = obj.TargetPos + new Vector3(0, posY, 0);
        }
		else
        {
            obj.transform.localPosition += new Vector3(0, posY, 0);
            obj.TargetPos = obj.TargetPos + new Vector3(0, posY, 0);
        }
	}

	public void ShowPanel()
	{
		gameObject.SetActive (true);
	}
	public void ClosePanel()
	{
		gameObject.SetActive (false);
	}
}
