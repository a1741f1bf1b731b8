/*
 * Shows match details once a room with several users has every user Waiting, and runs a countdown
 * on a label from the inherited _timing. When the countdown reaches zero it broadcasts a
 * RecPhotonStatus with StatusCode 1025 once; the _timeOut guard holds until Init clears it.
 * UpdateUI runs from SetData and on each room-state change, and it closes this hud when the room
 * is missing, empty or playing. CLOSE_HUD broadcasts reach MatchInfoPanel.OnClose only when they
 * name this hud's own type.
 */
using Broadcast;
using PG;

public class HudMatchInfo : HudBase
{
    public MatchInfoPanel MatchInfoPanel;
    private RoomUserState _selfLastUserRoomState;
    public UILabel CountDownLbl;
    private float _countDownTime = 27f;
    private float _countDownTiming;
    private bool _timeOut;
    private PARAGRAPH_TYPE _paragraphType;

    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnClose);
    }
    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnClose);
    }
    public override void Init()
    {
        base.Init();
        MatchInfoPanel.Init(this);
        // Init resets the countdown state, so a reopened hud can time out and broadcast again.
        _countDownTiming = 0;
        _timeOut = false;
    }
    public override void Update()
    {
        base.Update();
        // Remaining time is 27 minus the elapsed _timing, clamped at 0. For example, _timing 10.6
        // gives 16.4, and the cast to int shows 16.
        _countDownTiming = _countDownTime - _timing;
        if (_countDownTiming < 0)
        {
            _countDownTiming = 0;
        }

        CountDownLbl.text = ((int)_countDownTiming).ToString();

        // Update keeps running once the value is clamped at 0, so _timeOut limits the broadcast to
        // one per Init.
        if (_countDownTiming <= 0 && !_timeOut)
        {
            var status = new RecPhotonStatus();
            status.StatusCode = 1025;
            status.BroadCast();
            _timeOut = true;
        }
    }

    public PARAGRAPH_TYPE ParagraphType
    {
        get { return _paragraphType; }
    }

    public void SetData(PARAGRAPH_TYPE paragraphType)
    {
        _paragraphType = paragraphType;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyRoom.Instance.RoomState == null || ProxyRoom.Instance.GetUserInfoLength() == 0 || ProxyRoom.Instance.RoomState.IsPlaying == 1)
        {
            HudManager.Instance.CloseHud(HudType, false, null, false);
        }
        else if (ProxyRoom.Instance.GetUserInfoLength() > 1)
        {
            var isFull = true;
            // isFull stays true only if every user is Waiting. For example, two Waiting users open
            // the panel, but Waiting plus any other state does not.
            for (int i = 0; i < ProxyRoom.Instance.GetUserInfoLength(); i++)
            {
                if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserState == RoomUserState.Waiting)
                {
                    continue;
                }
                isFull = false;
            }
            if (isFull)
            {
                MatchInfoPanel.OpenPanel();
                MatchInfoPanel.OnLoadBattle();
            }

        }
    }

    private void OnClose(HudType hudType)
    {
        // The broadcast carries the type of the hud being closed, so other huds' closes are
        // ignored.
        if (hudType == HudType)
        {
            MatchInfoPanel.OnClose();
        }
    }

    private void OnChangeRoomState()
    {
        UpdateUI();
    }
}
