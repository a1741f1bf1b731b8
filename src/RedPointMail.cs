/*
 * Shows the number of new mails on a label and hides the label when there are none. Refresh(true)
 * asks the server for the mail list. The reply comes back as a broadcast to OnMailList, which
 * stores the list and calls Refresh(false) to count and display. Update repeats the request on a
 * client-side countdown. OnEnable registers both broadcast listeners and OnDisable releases them.
 */
using Broadcast;
using UnityEngine;
using System.Collections.Generic;

public class RedPointMail : MonoBehaviour
{
    private static float MAIL_REFRESH = 50;

    public UILabel Count;
    public List<MailBean> Mail = new List<MailBean>();
    //策划要求，客户端自己计时，50秒去请求一次数据
    private float mailRefreshTimeTemp = 0;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);

        // Starting at 0 makes Update go negative on the next frame, so a request is sent one frame
        // after enabling, then about every 50 seconds.
        mailRefreshTimeTemp = 0;
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAIL_LIST.ToString(), OnMailList);
        BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.REFRESH_MAIL_REDPOINT.ToString(), Refresh);

    }

    //广播消息不能带可选参数，又有地方调用的时候需要这个可选参数，所以默认为true
    void Refresh(bool req = true)
    {
        if (req)
        {
            ProxyUser.Instance.ReqMailList();
        }
        else
        {
            int mailNum = 0;
            if (Mail != null)
            {
                foreach (MailBean bean in Mail)
                {
                    // A mail counts as new when the saved value under the key MailID_New plus its
                    // Id is 0.
                    if (Singleton<ProxySaveInfoConvert>.Instance.GetMailIDSaveInfo(PlayerPrefsEnum.MailID_New.ToString() + bean.Id) == 0)
                    {
                        mailNum++;
                    }
                }
            }
            // A count of zero hides the label, so "0" is never shown.
            Count.gameObject.SetActive(mailNum > 0);
            Count.text = mailNum.ToString();
        }
    }

    void Update()
    {
        //策划要求，客户端自己计时，50秒去请求一次数据
        if (mailRefreshTimeTemp < 0 || mailRefreshTimeTemp > MAIL_REFRESH)
        {
            Refresh();
            // Resetting to 50 is not above MAIL_REFRESH, so the timer counts down from 50 until it
            // drops below 0.
            mailRefreshTimeTemp = MAIL_REFRESH;
        }
        else {
            mailRefreshTimeTemp -= Time.deltaTime; 
        }

    }

    public void OnMailList(RecWebBase msg)
    {
        if (msg is RecMailList)
        {
            // Any other message type keeps the previous list but still triggers a recount.
            Mail = (msg as RecMailList).Mail;
        }
        Refresh(false);
    }

}
