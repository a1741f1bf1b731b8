/*
 * Mail screen that loads the mail list, shows one row per mail, and claims or deletes attachments.
 * Server replies arrive through broadcast listeners. OnMailList parses the attachment strings and
 * broadcasts REFRESH_MAIL, and refreshMailLstSuccess then rebuilds the rows. Claim and delete
 * replies update the shared mails list. A claim reply broadcasts REFRESH_ONE_MAIL to each row, and
 * a delete reply rebroadcasts REFRESH_MAIL. Rows report clicks back through REFRESH_CURR_MAIL,
 * ON_SELECT_MAILITEM and REFRESH_MAIL_REDPOINT.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using PG;
using UnityEngine;

public class HudMail : HudBase {
    /// <summary>
    ///     信件界面
    /// </summary>
    public Transform mailRoot;

    public Transform noMail;

    /// <summary>
    ///     信件列表
    /// </summary>
    public List<MailBean> mails;

    private List<MailItem> _mailItems;

    private MailItem _selectedItem;

    public MailItem currMail;
    public MailBean currMailBean;

    private bool doTweenFlag;

    /// <summary>
    ///     注册监听事件
    /// </summary>
    public override void AddListener() {
        base.AddListener();
        // Every listener added here has a matching release in ReleaseListener with the same
        // message key and payload type.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT.ToString(), OnPickMail);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEL_MAIL.ToString(), OnDelMail);
        BroadcastMsg.Instance.AddListener<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), refreshMailLstSuccess);
        BroadcastMsg.Instance.AddListener<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), RefreshShowMail);
        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
        BroadcastMsg.Instance.AddListener<MailItem>(MSG_HUD.ON_SELECT_MAILITEM.ToString(), PlaySelectEffect);
    }


    /// <summary>
    ///     释放监听事件
    /// </summary>
    public override void ReleaseListener() {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_MAIL_ATTACHMENT.ToString(), OnPickMail);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEL_MAIL.ToString(), OnDelMail);
        BroadcastMsg.Instance.ReleaseListener<List<MailBean>>(MSG_HUD.REFRESH_MAIL.ToString(), refreshMailLstSuccess);
        BroadcastMsg.Instance.ReleaseListener<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), RefreshShowMail);
        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);
        BroadcastMsg.Instance.ReleaseListener<MailItem>(MSG_HUD.ON_SELECT_MAILITEM.ToString(), PlaySelectEffect);
    }

    public override void Init1() {
        base.Init1();
        ReqWeb();
    }

    public override System.Collections.IEnumerator InitByCoroutine() {
        yield return null;
        this._mailItems = new List<MailItem>();
        // Lets DoTween play the entry animation once. Refresh with its default argument then
        // requests the mail list.
        this.doTweenFlag = true;
        this.Refresh();
        yield return null;
        this.InitByCoroutineCallback();
    }

    public override void ReqWeb() {
        base.ReqWeb();
        var reqs = new ReqMailList();
        // ForceReq marks the list request as forced before it is queued and sent.
        reqs.ForceReq = true;
        AddReq(reqs);
        HttpRequest();
    }

    private void RefreshShowMail(MailBean _mailBean) {
        // With no mail, the panel is refilled with the previously shown mail and then hidden.
        if (null == _mailBean) {
            if (null != currMailBean)
                currMail.InitData(currMailBean);
            currMail.gameObject.SetActive(false);
            return;
        }
        currMail.gameObject.SetActive(true);
        this.currMailBean = _mailBean;
        currMail.InitData(_mailBean);
    }

    public void RecivedItem() {
        // Unclaimed mail sends a claim request, unless the bag is full. Claimed mail sends a
        // delete request for this one id.
        if (!currMailBean.IsPicked) {
            if (Singleton<ProxyBag>.Instance.CheckBagFull())
                return;
            var pickMail = new ReqPickMailAttachment();
            pickMail.MailIds = currMailBean.Id + "";
            pickMail.HttpRequest();
        }
        else {
            var delmail = new ReqDelMail();
            delmail.MailIds = currMailBean.Id + "";
            delmail.HttpRequest();
        }
    }

    private void refreshMailLstSuccess(List<MailBean> _mails) {
        Singleton<ProxySaveInfoConvert>.Instance.UpdateMailLatestSaveInfo(_mails);
        // Clears old rows before rebuilding. An empty or null list shows the no-mail placeholder
        // and clears the detail panel.
        mailRoot.DestroyAllChild();
        mails = _mails;
        if (null == mails || mails.Count == 0) {
            BroadcastMsg.Instance.Broadcast<MailBean>(MSG_HUD.REFRESH_CURR_MAIL.ToString(), null);
            noMail.gameObject.SetActive(true);
            return;
        }
        _mailItems = new List<MailItem>();
        // Builds the rows newest-last-in-list first, so _mailItems[0] shows the last mail. That
        // mail is also the one sent as current mail at the end.
        for (var i = mails.Count - 1; i >= 0; i--) {
            // A mail with neither kind of attachment starts as unclaimed here.
            if (null == mails[i].MultipleItem && null == mails[i].MultipleLimitItem) mails[i].IsPicked = false;
            Transform inbox =
                Singleton<PoolManager>.Instance.BorrowResource("Hud/$HudMail/MailItem", 0,
                CacheResType.None, true).transform;
            mailRoot.AttachChild(inbox, true);
            var mailitem = inbox.GetComponent<MailItem>();
            mailitem.InitData(mails[i]);
            _mailItems.Add(mailitem);
        }
        mailRoot.GetComponent<UIGrid>().repositionNow = true;
        noMail.gameObject.SetActive(false);
        // Scrolls the list panel back to a fixed offset after the grid is repositioned.
        SpringPanel.Begin(mailRoot.parent.gameObject, new Vector3(0, 113, 0), 8);
        _selectedItem = _mailItems[0];
        // The first row is marked claimed when it has no attachments, so opening the screen counts
        // it as read.
        if (null != _selectedItem && null != _selectedItem._MailBean)
            if ((null == _selectedItem._MailBean.MultipleItem || _selectedItem._MailBean.MultipleItem.Count <= 0) && (null == _selectedItem._MailBean.MultipleLimitItem || _selectedItem._MailBean.MultipleLimitItem.Count <= 0))
                _selectedItem._MailBean.IsPicked = true;
        PlaySelectEffect(_selectedItem);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CURR_MAIL.ToString(), _mails[_mails.Count - 1]);
    }

    /// <summary>
    ///     删除所有已勾选邮件
    /// </summary>
    public void DeleteAllCheckedMail() {
        // Builds a ';'-separated id list. The condition skips every mail not yet claimed, whatever
        // its attachments, so only claimed mail is deleted.
        var ids = string.Empty;
        for (var i = 0; i < mails.Count; i++) {
            var mailBean = mails[i];
            if ((null != mailBean.MultipleItem && !mailBean.IsPicked) || (null == mailBean.MultipleItem && !mailBean.IsPicked)) continue;
            ids += mailBean.Id.ToString();
            ids += ";";
        }
        if (!ids.Equals(string.Empty)) {
            var delmail = new ReqDelMail();
            delmail.MailIds = ids;
            delmail.HttpRequest();
        }
        else {
            HudTips.Instance.PlayTip("没有可以删除的邮件");
        }
    }

    // 界面进入动画
    public override void DoTween(bool force) {
        // Plays the entry animation only on the first call after InitByCoroutine. Later calls only
        // clear the flag.
        if (doTweenFlag) {
            base.DoTween(force);
        }
        doTweenFlag = false;
    }

    /// <summary>
    ///     一键领取
    /// </summary>
    public void AcceptAllMailAward() {
        // Stops before collecting ids when the bag is full. No tip is shown here.
        if (Singleton<ProxyBag>.Instance.CheckBagFull()) return;
        var ids = string.Empty;
        for (var i = 0; i < mails.Count; i++) {
            var mailBean = mails[i];
            // A mail with both kinds of unclaimed attachment adds its id once for each kind.
            if (null != mailBean.MultipleItem && !mailBean.IsPicked) {
                ids += mailBean.Id.ToString();
                ids += ";";
            }
            if (null != mailBean.MultipleLimitItem && !mailBean.IsPicked) {
                ids += mailBean.Id.ToString();
                ids += ";";
            }
        }
        if (!ids.Equals(string.Empty)) {
            var pickMail = new ReqPickMailAttachment();
            pickMail.MailIds = ids;
            pickMail.HttpRequest();
        }
        else {
            HudTips.Instance.PlayTip("没有可领取的邮件");
        }
    }

    public void OnMailList(RecWebBase msg) {
        if (msg is RecMailList) {
            // Turns each attachment string of id:count pairs into a dictionary. For example,
            // "1:100;2:200;1:50" becomes {1:150, 2:200}. An empty string gives a null dictionary.
            foreach (var mailBean in (msg as RecMailList).Mail) {
                if (!string.IsNullOrEmpty(mailBean.Attachment)) {
                    var multipleItem = new Dictionary<int, int>();
                    // 解析附件1:100;2:200
                    var item = Util.GetStringArrayFromString(mailBean.Attachment, ';');
                    foreach (var s in item) {
                        var its = Util.GetIntArrayFromString(s, ':');
                        if (multipleItem.ContainsKey(its[0]))
                            multipleItem[its[0]] += its[1];
                        else
                            multipleItem.Add(its[0], its[1]);
                    }
                    mailBean.MultipleItem = multipleItem;
                }
                else {
                    mailBean.MultipleItem = null;
                }
            }
            // The broadcast reaches refreshMailLstSuccess, which rebuilds the rows.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString(), (msg as RecMailList).Mail);
        }
    }

    public void OnPickMail(RecWebBase msg) {
        if (msg is RecPickMailAttachment) {
            var pickedIds = (msg as RecPickMailAttachment).PickedMail;
            // The reply lists the claimed ids separated by ';'. Each id is matched against the
            // loaded mails by its string form.
            var ids = Util.GetStringArrayFromString(pickedIds, ';');
            foreach (var id in ids) {
                foreach (var mb in mails) {
                    if (id.Equals(mb.Id.ToString())) {
                        var multipleItem = new Dictionary<int, int>();
                        if (null != mb.MultipleItem)
                            foreach (var kv in mb.MultipleItem) {
                                var nid = DataManager.NewItemData.GetObject(kv.Key);
                                // Items of type 2100 are kept only while a fund activity exists
                                // and the mail's send time lies within its start and end times.
                                // Otherwise they are dropped from the grant.
                                if (nid.ItemType == 2100) {
                                    if (null == ProxyUser.Instance.RecServerControl ||
                                        null == ProxyUser.Instance.RecServerControl.FundActivityList ||
                                        ProxyUser.Instance.RecServerControl.FundActivityList.Count == 0) {
                                        PGDebug.Log("成长基金补偿道具过期");
                                        continue;
                                    }
                                    var fund = ProxyUser.Instance.RecServerControl.FundActivityList[0];
                                    var fundStartTime = DateTime.Parse(fund.ActivityInfo.StartTime);
                                    var fundEndTime = DateTime.Parse(fund.ActivityInfo.EndTime);
                                    if (mb.Send_Time < fundStartTime || mb.Send_Time > fundEndTime) {
                                        PGDebug.Log("成长基金补偿道具过期");
                                        continue;
                                    }
                                }
                                multipleItem.Add(kv.Key, kv.Value);
                            }
                        var tg = new Dictionary<int, List<LimitedGoods>>();
                        if (mb.MultipleLimitItem != null)
                            foreach (var kv in mb.MultipleLimitItem) {
                                var temp = new List<LimitedGoods>();
                                // Each limited attachment becomes a one-entry list of goods that
                                // carries its start time, end time and count, and a title-unlocked
                                // tip is shown for it.
                                temp.Add(new LimitedGoods(-1, kv.Value.StartTime, kv.Value.EndTime, kv.Value.Num));
                                tg.Add(kv.Key, temp);
                                HudTitleTips.Instance.PlayTitleTip(kv.Key, "称号已解锁", 1, 0, false, null);
                            }

                        // The filtered dictionary replaces the mail's items, so the grant request
                        // and the analytics callback see only items actually granted.
                        mb.MultipleItem = multipleItem;
                        ProxyUser.Instance.ExChangeItemTip = mb.Title;
                        ProxyUser.Instance.ReqAddItems(ref mb.MultipleItem, () => {
                            // After the items are added, amounts under keys 1 and 2 are reported
                            // as Gold_Get and Silver_Get events with the mailbox as source.
                            if (mb.MultipleItem.ContainsKey(1))
                                CollectInfoManager.OnSourcesOutputConsumpt(
                                    TalkingDataEvent.Gold_Get,
                                    SourceGetChineseType.邮箱.ToString(),
                                    mb.MultipleItem[1]);
                            if (mb.MultipleItem.ContainsKey(2))
                                CollectInfoManager.OnSourcesOutputConsumpt(
                                    TalkingDataEvent.Silver_Get,
                                    SourceGetChineseType.邮箱.ToString(),
                                    mb.MultipleItem[2]);
                        }, tg);
                        // Granting limited items also refreshes the attack, defence and health
                        // stats.
                        if (mb.MultipleLimitItem != null) {
                            ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
                        }
                    }
                }
                // Sent once per claimed id, whether or not a mail matched. The row with that id
                // marks itself claimed.
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ONE_MAIL.ToString(), id);
            }
        }
    }

    public void OnDelMail(RecWebBase msg) {
        if (msg is RecDelMail) {
            var deletedIds = (msg as RecDelMail).DeleteMail;
            var ids = Util.GetStringArrayFromString(deletedIds, ';');
            foreach (var id in ids) {
                foreach (var mb in mails) {
                    if (id.Equals(mb.Id.ToString())) {
                        // Removes the matched mail and then breaks, because changing the list
                        // inside its own foreach would make the next step throw.
                        mails.Remove(mb);
                        Singleton<ProxySaveInfoConvert>.Instance.DeleteMailKey(PlayerPrefsEnum.MailID_New.ToString() + mb.Id);
                        break;
                    }
                }
            }
            // The rebuilt list goes through REFRESH_MAIL, which recreates all rows from the
            // remaining mails.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString(), mails);
        }
    }

    private void Refresh(bool req = true) {
        // Rows broadcast false on REFRESH_MAIL_REDPOINT, so their red-point updates never trigger
        // a new list request. Only the default call asks the server.
        if (req) ProxyUser.Instance.ReqMailList();
    }

    public void PlaySelectEffect(MailItem mailItem) {
        // Highlights only the given row and records it as selected. A row not in the list
        // unhighlights all rows.
        foreach (var mItem in _mailItems) {
            if (mItem == mailItem) {
                mItem.SetSelectDisplay(true);
                _selectedItem = mailItem;
            }
            else {
                mItem.SetSelectDisplay(false);
            }
        }
    }
}
