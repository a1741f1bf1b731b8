/*
 * One mail row that shows the title, sender, body, time since sending, a 15-day validity countdown
 * and the attachment icons. It shows either a claim or a delete button. Clicks mark
 * attachment-less mail as read and broadcast the selection. While enabled, the row listens for
 * claim results by id and redraws itself.
 */
using UnityEngine;
using PG;

public class MailItem : MonoBehaviour {
    /// <summary>
    ///     邮件
    /// </summary>
    public MailBean _MailBean;

    /// <summary>
    ///     邮件名目
    /// </summary>
    public UILabel _Title;

    public UILabel _Content;

    /// <summary>
    ///     邮件文本
    /// </summary>
    public UILabel _Info;

    public UILabel _SendTime;

    public UILabel LeftTimeCanRecv;

    /// <summary>
    ///     新消息标识
    /// </summary>
    public Transform _New;

    /// <summary>
    /// 附件根节点
    /// </summary>
    public GameObject ItemRoot;

    /// <summary>
    /// 删除按钮
    /// </summary>
    public GameObject DelBtn;

    /// <summary>
    /// 领取按钮
    /// </summary>
    public GameObject ReceiveBtn;

    public UI2DSprite SelectSprite;

    public void InitData(MailBean _mailBean) {
        _MailBean = _mailBean;
        RefreshUI();
    }

    private void OnEnable() {
        // The listener is tied to OnEnable and OnDisable, so inactive rows ignore claim results.
        Broadcast.BroadcastMsg.Instance.AddListener<string>(MSG_HUD.REFRESH_ONE_MAIL.ToString(), OnPickMail);
    }

    private void OnDisable() {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.REFRESH_ONE_MAIL.ToString(), OnPickMail);
    }       

    private void RefreshUI() {
        // A null bean is replaced by an empty one, so later reads of its fields cannot fail. An id
        // of -1 hides the row.
        if (null == _MailBean) _MailBean = new MailBean();
        gameObject.SetActive(_MailBean.Id == -1 ? false : true);
        if (null != _Title) _Title.text = _MailBean.Title;
        if (null != _Content) _Content.text = _MailBean.Send_ID;
        if (null != _Info) _Info.text = _MailBean.Content;
        if (null != _SendTime) _SendTime.text = getDeltaTimeStr();
        // The new-mail marker takes the saved read state for this mail's id, as a string, to
        // choose the child object to show.
        if (null != _New) _New.SetChildActive(Singleton<ProxySaveInfoConvert>.Instance.GetMailIDSaveInfo(PlayerPrefsEnum.MailID_New + _MailBean.Id.ToString()).ToString());

        if (null != ItemRoot) {
            ItemRoot.transform.DestroyAllChild();
            // Icons and the claim button appear only while some attachment is unclaimed. Otherwise
            // the row offers delete.
            if ((null != _MailBean.MultipleItem && !_MailBean.IsPicked) || (null != _MailBean.MultipleLimitItem && !_MailBean.IsPicked)) {
                var count = 0;
                var totalAttachment = (_MailBean.MultipleItem == null ? 0 : _MailBean.MultipleItem.Count) + (_MailBean.MultipleLimitItem == null ? 0 : _MailBean.MultipleLimitItem.Count);
                // Centres the icons 60 units apart. For example, with 3 attachments the start is
                // -60, giving x = -60, 0 and 60.
                var startPositionX = -30 * (totalAttachment - 1);
                if (null != _MailBean.MultipleItem) {                  
                    foreach (var kv in _MailBean.MultipleItem) {
                        var item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                        item.transform.parent = ItemRoot.transform;
                        item.transform.localPosition = new Vector3((startPositionX + count * 60), 0, 0);
                        item.transform.localScale = Vector3.one;
                        item.m_alignment = AlignMentType.Vertical;
                        item.gameObject.SetActive(true);
                        item.Init(kv.Key, kv.Value);
                        count++;
                    }
                }
                if (null != ReceiveBtn) ReceiveBtn.SetActive(true);
                if (null != DelBtn) DelBtn.SetActive(false);

                if (null != _MailBean.MultipleLimitItem) {
                    foreach (var titleAttachment in _MailBean.MultipleLimitItem) {
                        var item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                        item.transform.parent = ItemRoot.transform;
                        item.transform.localPosition = new Vector3((startPositionX + count * 60), 0, 0);
                        item.transform.localScale = Vector3.one;
                        item.m_alignment = AlignMentType.Vertical;
                        item.gameObject.SetActive(true);
                        // Limited attachments show their stored count and follow the plain items
                        // in the same row.
                        item.Init(titleAttachment.Key, titleAttachment.Value.Num);
                        count++;
                    }
                }

            }
            else {
                if (null != ReceiveBtn) ReceiveBtn.SetActive(false);
                if (null != DelBtn) DelBtn.SetActive(true);
            }
        }
        if (null != LeftTimeCanRecv) {
            // The countdown runs to 15 days after sending and shows only the largest non-zero
            // unit. For example, 2 days 5 hours shows "2天" and 40 minutes shows "40分钟".
            var canRecvTime = _MailBean.Send_Time.AddDays(15);
            var now = ServerTime.Instance.GetTime();
            var diff = canRecvTime - now;
            string diffTime;
            if (diff.Days > 0) {
                diffTime = diff.Days + "天";
            }
            else if (diff.Hours > 0) {
                diffTime = diff.Hours + "小时";
            }
            else if (diff.Minutes > 0) {
                diffTime = diff.Minutes + "分钟";
            }
            else {
                diffTime = diff.Seconds + "秒";
            }
            LeftTimeCanRecv.text = "[000000]有效期：[-][A12828]" + diffTime + "[-]";
        }
    }

    public void Invoke_Click() {
        if (null == _MailBean) return;
        // A mail without items, or already claimed, and with no limited attachment, is marked
        // claimed and saved as read on click. Mail with unclaimed attachments stays unclaimed.
        if (null == _MailBean.MultipleItem || _MailBean.IsPicked) {
            if (_MailBean.MultipleLimitItem == null || _MailBean.MultipleLimitItem.Count <= 0) {
                _MailBean.IsPicked = true;
                Singleton<ProxySaveInfoConvert>.Instance.SetMailIDSaveInfo(PlayerPrefsEnum.MailID_New.ToString() + _MailBean.Id, 1);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), false);
            }
        }
        // Tells HudMail to show this mail in the detail panel and highlight this row, then redraws
        // so the marker and buttons match.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CURR_MAIL.ToString(), _MailBean);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_SELECT_MAILITEM.ToString(), this);
        RefreshUI();
    }

    private void OnPickMail(string id) {
        // Every enabled row receives every claimed id. Only the matching row saves itself as read,
        // marks itself claimed and redraws.
        if (id.Equals(_MailBean.Id.ToString())) {
            Singleton<ProxySaveInfoConvert>.Instance.SetMailIDSaveInfo(PlayerPrefsEnum.MailID_New.ToString() + _MailBean.Id, 1);
            _MailBean.IsPicked = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), false);
            RefreshUI();
        }
    }

    private string getDeltaTimeStr() {
        // Elapsed time since sending in its largest non-zero unit. For example, 90 minutes gives
        // "1小时前". Seconds use the absolute value.
        var diff = (ServerTime.Instance.GetTime() - _MailBean.Send_Time);
        if (diff.Days > 0) {
            return diff.Days + "天前";
        }
        if (diff.Hours > 0) {
            return diff.Hours + "小时前";
        }
        if (diff.Minutes > 0) {
            return diff.Minutes + "分钟前";
        }
        return Mathf.Abs(diff.Seconds) + "秒前";
    }

    public void SetSelectDisplay(bool select) {
        if (select) {
            SelectSprite.gameObject.SetActive(true);
            
        }
        else {
            SelectSprite.gameObject.SetActive(false);
        }
    }
}
