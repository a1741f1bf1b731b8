/*
 * One entry in the lover selection list. Init picks the display name and whether the lover has a
 * tip bubble. UpdateUI then redraws the icon, name, background, unlock effect, selection
 * highlight, bubble and red point, and UpdateSelectDisplay sets the selection before redrawing.
 * Invoke_Select reports the choice to HudLove.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 爱人选项
/// </summary>
public class LoverSelectItem : MonoBehaviour
{
    public RedPoint RedPoint;
    private HudLove _manager;
    private LoveData _data;

    public LoveData Data
    {
        get { return this._data; }
    }

    public UI2DSprite IconSprite;
    public UILabel ChineseNameLbl;
    private string _itemName;//选项名字：爱人Id《普通《名字》、未攻略《问好》》
    public UI2DSprite Background;
    public GameObject SelectFx;
    bool _select;
    public Animator UnLockEffect;
    private string _name;

    //选中提示
    public GameObject BubbleRoot;
    public UILabel Tip;
    public PanelEffect BubbleEffect;
    private bool _haveBubble;
    private bool _isBubbling;

    public void Init(HudLove manager, LoveData data)
    {
        this._manager = manager;
        this._data = data;
        // Any CardName switch other than None uses Name. Otherwise NameNoIp is preferred, with
        // Name as the fallback when NameNoIp is empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName !=(int)CardNameSwitchType.None)
        {
            this._name = this._data.Name;
        }
        else if (string.IsNullOrEmpty(this._data.NameNoIp))
        {
            this._name = this._data.Name;
        }
        else
        {
            this._name = this._data.NameNoIp;
        }

        // Only lovers with a BubbleTip get the bubble, and its root starts hidden.
        if (!string.IsNullOrEmpty(this._data.BubbleTip))
        {
            _haveBubble = true;
        }
        else
        {
            _haveBubble = false;
        }
        if (this.BubbleRoot != null)
        {
            this.BubbleRoot.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        string spriteName = null;

        List<HappinessData> datas = DataManager.GetHappinessDatas(this._data.Id);
        int index = (int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[this._data.Id].Happiness;
        HappinessType happinessType = DataManager.GetHappinessType(this._data.Id, index);
        // The icon is chosen as in LoverItem: the last data of the current happiness type supplies
        // the sprite, and the icon is then scaled to 0.6.
        foreach (var match in datas)
        {
            if (match.HappinessType == happinessType)
            {
                spriteName = match.SpriteName;
            }
        }
        this.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Love/" + spriteName);
        this.IconSprite.MakePixelPerfect();
        this.IconSprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        // Locked lovers show the fixed "未攻略" label on a black background instead of their name.
        if (!Common.UnlockLover(this._data.Id))
        {
            this._itemName = "未攻略";//名字！！！
            Background.color = Color.black;
        }
        else
        {
            _itemName = this._name;
            Background.color = Color.white;
        }
        // This runs after the name is chosen, because playing the unlock effect sets _itemName
        // again.
        this.UpdateJustLockEffectDisplay();
        this.SelectFx.gameObject.SetActive(this._select);

        if (_select)
        {
            this.ChineseNameLbl.text = "[ffef82]" + this._itemName + "[-]";
        }
        else
        {
            // The bubble root is shown for every unselected item here, but the later steps can
            // hide it again.
            this.ChineseNameLbl.text = "[AE5B4D]" + this._itemName + "[-]";

            if (this.BubbleRoot != null)
            {
                this.BubbleRoot.SetActive(true);
            }
        }


        // An item with a tip that is not the selected lover shows its bubble, starting it only
        // once. The selected item closes a running bubble. _isBubbling keeps repeated redraws from
        // restarting the effect.
        if (this._haveBubble && _manager.CurSelectId != _data.Id)
        {
            if (this.BubbleRoot != null)
            {
                this.BubbleRoot.SetActive(true);
            }

            if (!this._isBubbling)
            {
                this.PlayLoverBubble();
            }

        }
        else if (this._haveBubble)
        {
            if (_isBubbling)
            {
                CloseBubble();
            }
        }
        else
        {
            if (this.BubbleRoot != null)
            {
                this.BubbleRoot.SetActive(false);
            }
        }


        // A SpecialDoubleMajor value of 0 hides the bubble root last, whatever the steps above
        // chose.
        if (ProxyUser.Instance.RecServerControl != null
            && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
        {
            if (this.BubbleRoot != null)
            {
                this.BubbleRoot.SetActive(false);
            }
        }

        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.情缘_爱人,
           this._data.Id);
    }

    public void UpdateJustLockEffectDisplay()
    {
        if (!Common.UnlockLover(this._data.Id))
        {
            this.UnLockEffect.gameObject.SetActive(false);
            return;
        }
        // An unlocked lover missing from GetHasJieSuoLovers plays the "Unlock" animation;
        // otherwise the effect is hidden.
        List<int> ss = ProxyUser.Instance.GetHasJieSuoLovers();
        if (!ss.Contains(this._data.Id))
        {
            this.PlayUnlockLoverAnim();
            _itemName = this._name;
        }
        else
        {
            this.UnLockEffect.gameObject.SetActive(false);
        }
    }

    public void Invoke_Select()
    {
        // The id is recorded with SetJieSuoLoverId before HudLove handles the selection.
        ProxyUser.Instance.SetJieSuoLoverId(this._data.Id);
        this._manager.OnSelectLoverItem(this._data.Id);
    }

    public void UpdateSelectDisplay(bool select = false)
    {
        this._select = select;
        this.UpdateUI();
    }

    #region 解锁动画

    public void PlayUnlockLoverAnim()
    {
        this.UnLockEffect.gameObject.SetActive(true);
        this.UnLockEffect.Play("Unlock");
    }
    #endregion

    #region 选中提示
    public void PlayLoverBubble()
    {
        this.Tip.text = _data.BubbleTip;
        // This call and CloseBubble differ only in the second argument, false here and true there.
        // _isBubbling records which of the two ran last.
        this.BubbleEffect.Do(0, false, null);
        this._isBubbling = true;
    }

    public void CloseBubble()
    {
        this.BubbleEffect.Do(0, true, null);
        this._isBubbling = false;
    }
    #endregion
}
