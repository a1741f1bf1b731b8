/*
 * Loading overlay that shows a tip text and a sprite animation and can close itself after a
 * timeout. Init calls SetData with defaults, so a later SetData call sets the timeout and custom
 * text.
 */
using UnityEngine;

public class HudWaitLoadPanel : HudBase
{
    public UILabel m_TipLbl;
    public UI2DSpriteAnimation m_SpriteAnim;
    private bool checkTimeOut = false;
    private float closeTime;
    public override void Init()
    {
        base.Init();
        SetData();
        if (m_SpriteAnim != null)
        {
            m_SpriteAnim.enabled = true;
        }
        
    }
    private string tipStr = string.Empty;
    public void SetData(float timeOut = -1, string tipInfo = "")
    {
        if (string.IsNullOrEmpty(tipInfo))
            tipStr = "正在加载资源";
        else
            tipStr = tipInfo;
        if (m_TipLbl != null)
        {
            m_TipLbl.text = tipStr;
        }
        // A timeout of zero or below, including the default -1, disables auto-close; e.g. 3 closes
        // the panel once Time.time passes the call time plus 3.
        checkTimeOut = (timeOut > 0);
        closeTime = Time.time + timeOut;
    }

    void Update()
    {
        if (checkTimeOut &&Time.time >= closeTime)
        {
          HudManager.Instance.CloseHud(this.HudType, false);
            // The flag is cleared so the close request is made once.
            checkTimeOut = false;
        }
    }


    /// <summary>
    /// Stops the animation before the base close logic runs.
    /// </summary>
    public override void OnCloseHud(HudType hudType)
    {
        if (m_SpriteAnim != null)
        {
            m_SpriteAnim.enabled = false;
        }
        base.OnCloseHud(hudType);
    }

}
