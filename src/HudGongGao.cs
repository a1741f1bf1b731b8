/*
 * Announcement popup: Init1 fills the text from the server control's announcement, sizes the
 * collider to it and scales the panel in. SetData can switch to the login text and require the
 * close button.
 */
using UnityEngine;
using DG.Tweening;
public class HudGongGao : HudBase
{
    public UILabel GongGaoLbl;
    public BoxCollider2D BoxCollider2D;
    private Callback _closeCallback;

    public Transform PanelRoot;

    private bool m_CloseByBtn;

    public GameObject m_CloseBtnObj;


    public override void Init1()
    {
        base.Init1();
        if (ProxyUser.Instance.RecServerControl != null
            && ProxyUser.Instance.RecServerControl.Announcement != null)
        {
            
            GongGaoLbl.text = ProxyUser.Instance.RecServerControl.Announcement.Content;
            // The collider spans the label's height, and its offset moves it down by half that
            // height; a 400-high label gives an offset of -200 and a size of 400.
            BoxCollider2D.offset = new Vector2(BoxCollider2D.offset.x, -GongGaoLbl.height / 2f);
            BoxCollider2D.size = new Vector2(BoxCollider2D.size.x, GongGaoLbl.height);
        }

        PanelRoot.localScale = Vector3.zero;
        // The panel grows from zero to full size over 0.2 seconds after a 0.2-second delay.
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);

        m_CloseByBtn = false;
    }

    public void SetData(Callback closeCallback, GongGaoType gongGaoType = GongGaoType.Level, bool closeByBtn = false)
    {
        _closeCallback = closeCallback;
        m_CloseByBtn = closeByBtn;

        if (gongGaoType == GongGaoType.Login)
        {
            if (ProxyUser.Instance.RecServerControl != null &&
                ProxyUser.Instance.RecServerControl.Announcement != null)
            {
                GongGaoLbl.text = ProxyUser.Instance.RecServerControl.Announcement.LoginContent;
                BoxCollider2D.offset = new Vector2(BoxCollider2D.offset.x, -GongGaoLbl.height / 2f);
                BoxCollider2D.size = new Vector2(BoxCollider2D.size.x, GongGaoLbl.height);
            }
        }

        if (m_CloseBtnObj != null)
        {
            // The close button is shown only when closing must be done by button.
            m_CloseBtnObj.SetActive(m_CloseByBtn);            
        }
    }

    public override void Init()
    {
        base.Init();

        // Init clears the callback, so SetData has to run after Init for the callback to be kept.
        GameRunningData.Instance.GongGaoPop = true;

        _closeCallback = null;
    }

    public override void Invoke_Close()
    {
        // With closeByBtn set, general close requests are ignored and only Invoke_CloseByBtn
        // closes the popup.
        if (m_CloseByBtn)
        {
            return;
        }

        Invoke_CloseByBtn();
    }
    public void Invoke_CloseByBtn()
    {
        base.Invoke_Close();

        // The callback runs once and is then cleared.
        if (_closeCallback != null)
        {
            _closeCallback();
            _closeCallback = null;
        }
    }
}
