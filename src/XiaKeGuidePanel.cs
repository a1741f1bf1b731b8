/*
 * Switches the tabs of a hero screen by toggling four groups of tab objects so that one group
 * shows at a time. Each Invoke_ handler then opens, closes or fills sibling panels reached through
 * the HudXiaKe manager. Init must run before any handler or NeedDetailBtn, because all of them
 * read _manager or the card captured from it. The manager's OpenDetail and OpenXiaYuan flags are
 * checked before each display setter, so a setter runs only when its state changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiaKeGuidePanel : MonoBehaviour
{
    /// <summary>
    /// Captured once in Init. If the manager later points SelectCardInfo at another card,
    /// NeedDetailBtn still sees this one, while the Invoke_ handlers read the manager's value each
    /// time.
    /// </summary>
    private CardInfo _selectCardInfo; //选中的卡牌信息
    public List<GameObject> XiaKeObjs;
    public List<GameObject> FashionObjs;
    public List<GameObject> WeaponObjs;
    public List<GameObject> DetailObjs;
    private HudXiaKe _manager;
    private int _initClickPanelIndex = 0;
    public GameObject DetailBtn;


    public int InitClickPanelIndex
    {
        get
        {
            return this._initClickPanelIndex;
        }
        set
        {
            this._initClickPanelIndex = value;
        }
    }
    public void Init1()
    {
        _initClickPanelIndex = 0;
    }

    public void Init(HudXiaKe manager)
    {
        _manager = manager;
        _selectCardInfo = _manager.SelectCardInfo;
    }

    /// <summary>
    /// Hides every object of all four groups. Each tab handler calls this first and then enables
    /// only its own group.
    /// </summary>
    public void InitPanelState()
    {
        int i;
        for (i = 0; i < XiaKeObjs.Count; i++)
        {
            this.XiaKeObjs[i].SetActive(false);
        }
        for (i = 0; i < FashionObjs.Count; i++)
        {
            this.FashionObjs[i].SetActive(false);
        }
        for (i = 0; i < WeaponObjs.Count; i++)
        {
            this.WeaponObjs[i].SetActive(false);
        }
        for (i = 0; i < DetailObjs.Count; i++)
        {
            this.DetailObjs[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides DetailBtn for cards whose CardData level is CARD_LEVEL.C and shows it for any other
    /// level. With no captured card it returns and leaves the button as it was.
    /// </summary>
    public void NeedDetailBtn()
    {
        if (_selectCardInfo == null)
            return;
        if (Ex.GetObject(DataManager.CardData, _selectCardInfo.CardId).Level == (int)CARD_LEVEL.C)
        {
            DetailBtn.SetActive(false);
        }
        else
        {
            DetailBtn.SetActive(true);
        }
    }

    public void Invoke_XiaKe()
    {
        // Only this handler and Invoke_OpenXiaYuan set the shared title label, so the clothing,
        // weapon and detail tabs keep whichever title was set last.
        HudMain.Instance.NestCommonPanel.TitleLabel.bitmapFont = HudMain.Instance.NestCommonPanel.BlueFont;
        HudMain.Instance.NestCommonPanel.TitleLabel.color = Color.white;
        HudMain.Instance.NestCommonPanel.TitleLabel.text = "英  雄";

        this.InitPanelState();
        for (int i = 0; i < XiaKeObjs.Count; i++)
        {
            this.XiaKeObjs[i].SetActive(true);
        }
        if (this._manager.XiaKeFashionPanel.gameObject.activeSelf)
        {
            this._manager.XiaKeFashionPanel.gameObject.SetActive(false);
        }
        this._manager.XiaKeRightPanel.CharLANSALIXPanel.ClosePanel();
        this._manager.XiaKeRightPanel.ArrowRoot.SetActive(false);

        // When the detail display is on it is switched off; otherwise DoChangeFashionType runs
        // instead, so exactly one of the two calls happens.
        if (this._manager.OpenDetail)
        {
            this._manager.SetDetailDisplay(false);
        }
        else
        {
            this._manager.XiaKeFashionPanel.DoChangeFashionType();
        }
        if (this._manager.OpenXiaYuan)
        {
            this._manager.SetXiaYuanDisplay(false);
        }
        this._manager.XiaKeRightPanel.OnResetFashion();
    }
    public void Invoke_Clothe()
    {
        this.InitPanelState();
        for (int i = 0; i < FashionObjs.Count; i++)
        {
            this.FashionObjs[i].SetActive(true);
        }
        // The role detail panel and the fashion panel take turns, so the former is hidden before
        // the latter opens in Skin mode.
        this._manager.XiaKeRoleDetailPanel.gameObject.SetActive(false);
        this._manager.XiaKeFashionPanel.OpenPanel(ItemType.Skin);
        this._manager.XiaKeFashionPanel.SetData(this._manager.XiaKeRightPanel.SelectCardData, ItemType.Skin);
        this._manager.XiaKeRightPanel.CharLANSALIXPanel.OpenPanel();
        this._manager.XiaKeRightPanel.CharLANSALIXPanel.SetData(this._manager.SelectCardInfo);

        this._manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
        // Turns the detail display on only if it is off; Invoke_XiaKe is the handler that turns it
        // off again.
        if (!this._manager.OpenDetail)
        {
            this._manager.SetDetailDisplay(true);
        }
        this._manager.XiaKeFashionPanel.DoChangeFashionType();
    }
    /// <summary>
    /// Same sequence as Invoke_Clothe, differing only in the ItemType.Weapon passed to OpenPanel
    /// and SetData.
    /// </summary>
    public void Invoke_Weapon()
    {
        this.InitPanelState();
        for (int i = 0; i < WeaponObjs.Count; i++)
        {
            this.WeaponObjs[i].SetActive(true);
        }
        this._manager.XiaKeRoleDetailPanel.gameObject.SetActive(false);
        this._manager.XiaKeFashionPanel.OpenPanel(ItemType.Weapon);
        this._manager.XiaKeFashionPanel.SetData(this._manager.XiaKeRightPanel.SelectCardData, ItemType.Weapon);

        this._manager.XiaKeRightPanel.CharLANSALIXPanel.OpenPanel();
        this._manager.XiaKeRightPanel.CharLANSALIXPanel.SetData(this._manager.SelectCardInfo);

        this._manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
        if (!this._manager.OpenDetail)
        {
            this._manager.SetDetailDisplay(true);
        }
        this._manager.XiaKeFashionPanel.DoChangeFashionType();
    }

    public void Invoke_OpenDetail()
    {
        this.InitPanelState();
        for (int i = 0; i < DetailObjs.Count; i++)
        {
            this.DetailObjs[i].SetActive(true);
        }
        this._manager.XiaKeFashionPanel.gameObject.SetActive(false);
        this._manager.XiaKeRoleDetailPanel.gameObject.SetActive(true);
        this._manager.XiaKeRoleDetailPanel.SetData(this._manager.SelectCardInfo);

        this._manager.XiaKeRightPanel.CharLANSALIXPanel.OpenPanel();
        this._manager.XiaKeRightPanel.CharLANSALIXPanel.SetData(this._manager.SelectCardInfo);

        this._manager.XiaKeRightPanel.ArrowRoot.SetActive(true);
        if (!this._manager.OpenDetail)
        {
            this._manager.SetDetailDisplay(true);
        }
        this._manager.XiaKeRightPanel.OnResetFashion();

    }

    /// <summary>
    /// Reuses the DetailObjs group for its tab state but hides both the fashion and role detail
    /// panels, and leaves CharLANSALIXPanel and the arrows as the previous tab set them.
    /// </summary>
    public void Invoke_OpenXiaYuan()
    {
        this.InitPanelState();
        for (int i = 0; i < DetailObjs.Count; i++)
        {
            this.DetailObjs[i].SetActive(true);
        }
        this._manager.XiaKeFashionPanel.gameObject.SetActive(false);
        this._manager.XiaKeRoleDetailPanel.gameObject.SetActive(false);
        HudMain.Instance.NestCommonPanel.TitleLabel.bitmapFont = HudMain.Instance.NestCommonPanel.CommonFont;
        HudMain.Instance.NestCommonPanel.TitleLabel.color = new Color(0.7372549f,1,0.93333334f);
        HudMain.Instance.NestCommonPanel.TitleLabel.text = "羈絆赠礼";
        // Only Invoke_XiaKe turns this display off again; the other tabs leave it on.
        if (!this._manager.OpenXiaYuan)
        {
            this._manager.SetXiaYuanDisplay(true);
        }
    }

    /// <summary>
    /// Same effect as the property setter; with no argument it resets the index to 0 like Init1.
    /// </summary>
    public void SetInitClickPanelIndex(int index = 0)
    {
        this._initClickPanelIndex = index;
    }
}
