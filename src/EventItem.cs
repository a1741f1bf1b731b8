/*
 * Shows one event in a scrolling list. Init stores the event id and binds the drag handler and
 * red-point marker to it. UpdateUI then looks that id up in the local save and in the choose table
 * to set the icon and the finished mark. Invoke_Select broadcasts the selection along with this
 * item, sends two refresh messages and turns on the highlight.
 */
using UnityEngine;
using Broadcast;
public class EventItem : MonoBehaviour
{
	public RedPoint RedPoint;

	public GameObject SelectFxObj;

	public UIDragScrollView DragScrollView;
	public UI2DSprite IconSprite;

	public RedPoint redPoint;
	public UI2DSprite FinishIcon;

	private int _eventId;

	/// <summary>
	/// Must run before UpdateUI or Invoke_Select, since both read _eventId; the highlight starts
	/// off so only a later selection shows it.
	/// </summary>
	public void Init (UIScrollView scrollView, int EventId)
	{
		DragScrollView.scrollView = scrollView;
		_eventId = EventId;

        redPoint.SetId(_eventId, 0, 0, 0);
		SelectFxObj.SetActive (false);
		UpdateUI ();
	}
	public void UpdateUI ()
	{
		// Indexing the dictionary throws KeyNotFoundException when the save holds no entry for
		// this id.
		RoyalDuelEventInfo data = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic [_eventId];
        RoyalDuelEventsChoose eventsChooseData = Ex.GetObject(DataManager.RoyalDuelEventsChoose, data.EventId);
        
        string spriteName = eventsChooseData.MiniPic;
        IconSprite.sprite2D = Common.GetSpriteFromResources("Hud/$HudRoyalDuel/EventsItems/" + spriteName,false);

        FinishIcon.gameObject.SetActive(data.IsFinished);
	}

	public void Invoke_Select ()
	{
        Broadcast.BroadcastMsg.Instance.Broadcast<int, EventItem>(MSG_HUD.ROYALDUES_EVENT_SELECT_SUCCESS.ToString(), _eventId, this);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
		SelectFxObj.SetActive (true);
	}
}
