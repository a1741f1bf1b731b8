/*
 * Shows a floating detail panel for an item: quality frame, sized icon, name and description. One
 * SetData takes a plain item and a screen touch position, pushes the position toward the screen
 * centre through SplitScreen using the offset computed in Init, places the panel there and calls
 * UpdateUI. The other takes an item plus card data, places the panel at the raw touch position and
 * calls UpdateUI2, which reads the name and description from the card data. Init must run before
 * SplitScreen so the offset is set.
 */
using UnityEngine;

/// <summary>
/// 装备或物品 查看界面
/// </summary>
public class HudItemDetail : HudBase
{
	public UI2DSprite Frame;
	public UI2DSprite Icon;
	public UILabel Name;
    public UILabel Content;
	public GameObject Panel;
    /// <summary>
    /// Background whose size sets the touch offset in Init.
    /// </summary>
    public UI2DSprite Pic_Bg; 

    /// <summary>
    /// Shift that SplitScreen applies to touch positions; zero when Pic_Bg is missing.
    /// </summary>
    private Vector2 offset;

    //database
    private NewItemData _data;
    /// <summary>
    /// Card row, read only by UpdateUI2.
    /// </summary>
    private CardData _cardData;

	#region 基础
	public override void Init()
	{
		base.Init();
        if (Pic_Bg == null)
        {
            offset = Vector2.zero;
        }
        else
        {
            // The offset is two thirds of the background width and a seventh of its height; a
            // 300×140 background gives (200, 20).
            offset.x = Pic_Bg.localSize.x / 1.5f;
            offset.y = Pic_Bg.localSize.y / 7;
        }
	}

    public void SetData(NewItemData  data , Vector2 touchPos)
	{
		// Null data returns without moving or redrawing the panel.
		if (data == null)
        {
            return;
        }
        _data = data;

        Vector2 _touchPos = SplitScreen(touchPos);
        // Converts the shifted screen point to a world point through the current UI camera; z is
        // forced to 0 when the panel is placed.
        Vector2 _worldPos = UICamera.currentCamera.ScreenToWorldPoint(_touchPos); 
        Panel.gameObject.transform.position = new Vector3(_worldPos.x, _worldPos.y, 0f);
        
        UpdateUI();
	}

    /// <summary>
    /// Moves the point toward the centre by offset: points in the left half gain x and in the right
    /// half lose x; points in the bottom half gain y and in the top half lose y. A point exactly on
    /// a midline counts as left or bottom. Example: screen 1280×720, touch (100, 600) and offset
    /// (200, 20) give (300, 580). The parameter is a struct copy, so the caller's value is
    /// untouched.
    /// </summary>
    public Vector2 SplitScreen(Vector2 _oldTouchPos)
    {
        Vector2 _screen = NGUITools.screenSize;
        if (_oldTouchPos.x <= _screen.x / 2)
        {
            if (_oldTouchPos.y <= _screen.y / 2)//左下
            {
                _oldTouchPos.x += offset.x;
                _oldTouchPos.y += offset.y;
            }
            else//左上
            {
                _oldTouchPos.x += offset.x;
                _oldTouchPos.y -= offset.y;
            }
        }
        else
        {
            if (_oldTouchPos.y <= _screen.y / 2)//右下
            {
                _oldTouchPos.x -= offset.x;
                _oldTouchPos.y += offset.y;
            }
            else//右上
            {
                _oldTouchPos.x -= offset.x;
                _oldTouchPos.y -= offset.y;
            }
        }
        return _oldTouchPos;
    }

    public void UpdateUI()
    {
        QUALITY_EMUM quility = (QUALITY_EMUM)_data.ItemQuality;
        Sprite tmpFrame = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quility.ToString());
	    // The frame and icon steps match the accessory view: the quality-named frame stays
	    // unchanged when missing, and the icon width is 80 for gifts, 94 for sprites wider than
	    // 90, else 66.
	    if (tmpFrame != null)
        {
            Frame.sprite2D = tmpFrame;
        }
		
        Sprite  iconRes = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
	    if (iconRes != null)
        {
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            Icon.sprite2D = iconRes;
            Icon.MakePixelPerfect();
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            if (_data.ItemType == (int)ItemType.Gift)
            {
                Icon.width = 80;
            }
            else if (Icon.sprite2D.rect.width > 90)
            {
                Icon.width = 94;
            }
            else
            {
                Icon.width = 66;
            }
        }

        // For non-card items, NameNoIp is shown only when the CardName switch is None, NameNoIp is
        // non-empty and the quality is not white; every other combination shows Name.
        if (_data.ItemType != (int)ItemType.Card)
        {
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                if (string.IsNullOrEmpty(_data.NameNoIp))
                {
                    if (quility == QUALITY_EMUM.QUALITY_WHITE)
                    {
                        Name.text = _data.Name;
                    }
                    else
                    {
                        Name.text = _data.Name;
                    }
                }
                else
                {
                    if (quility == QUALITY_EMUM.QUALITY_WHITE)
                    {
                        Name.text = _data.Name;
                    }
                    else
                    {
                        Name.text = _data.NameNoIp;
                    }
                }
            }
            else
            {
                if (quility == QUALITY_EMUM.QUALITY_WHITE)
                {
                    Name.text = _data.Name;
                }
                else
                {
                    Name.text = _data.Name;
                }
            }
        }
        else
        {
            // Card items use the full name, with NameNoIp preferred under the None switch when it
            // is present.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                if (string.IsNullOrEmpty(_data.NameNoIp))
                {
                    Name.text = Common.GetHunShiFullName(_data.Id, _data.Name);
                }
                else
                {
                    Name.text = Common.GetHunShiFullName(_data.Id, _data.NameNoIp);
                }
            }
            else
            {
                Name.text = Common.GetHunShiFullName(_data.Id, _data.Name);
            }
        }

        // Description: the None switch prefers CommentNoIp when present; other switch values use
        // Comment.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_data.CommentNoIp))
            {
                Content.text = _data.Comment;
            }
            else
            {
                Content.text = _data.CommentNoIp;
            }
        }
        else
        {
            Content.text = _data.Comment;
        }       
    }

    public void SetData(NewItemData data, CardData carddata , Vector2 touchPos)
    {
        // Both arguments are required; if either is null, the panel stays as it was.
        if (carddata == null || data == null)
        {
            return;
        }
        _data = data;
        _cardData = carddata;

        // Unlike the other overload, this applies no SplitScreen shift.
        var _worldPos = UICamera.currentCamera.ScreenToWorldPoint(touchPos);
        Panel.gameObject.transform.position = new Vector3(_worldPos.x, _worldPos.y, 0f);

        UpdateUI2();
    }

    public void UpdateUI2()
    {
        QUALITY_EMUM quility = (QUALITY_EMUM)_data.ItemQuality;
        Sprite tmpFrame = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quility.ToString());
        if (tmpFrame != null)
        {
            Frame.sprite2D = tmpFrame;
        }

        Sprite  iconRes = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        if (iconRes != null)
        {
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            Icon.sprite2D = iconRes;
            Icon.MakePixelPerfect();
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            if (_data.ItemType == (int)ItemType.Gift)
            {
                Icon.width = 80;
            }
            else if (Icon.sprite2D.rect.width > 90)
            {
                Icon.width = 94;
            }
            else
            {
                Icon.width = 66;
            }
        }

        // Only non-card items get text here; for a Card item, Name and Content keep their previous
        // text.
        if (_data.ItemType != (int)ItemType.Card)
        {
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                // Across all four switch and quality branches, the name depends only on HaveIp:
                // true shows the card name as is, and false passes it through GetNameByIp.
                if (quility == QUALITY_EMUM.QUALITY_WHITE)
                {
                    if (ConfigManager.Instance.HaveIp)
                    {
                        Name.text = _cardData.Name;
                    }
                    else
                    {
                        Name.text = Common.GetNameByIp(_cardData.Name);
                    }
                }
                else
                {
                    if (ConfigManager.Instance.HaveIp)
                    {
                        Name.text = _cardData.Name;
                    }
                    else
                    {
                        Name.text = Common.GetNameByIp(_cardData.Name);
                    }
                }
            }
            else
            {
                if (quility == QUALITY_EMUM.QUALITY_WHITE)
                {
                    if (ConfigManager.Instance.HaveIp)
                    {
                        Name.text = _cardData.Name;
                    }
                    else
                    {
                        Name.text = Common.GetNameByIp(_cardData.Name);
                    }
                }
                else
                {
                    if (ConfigManager.Instance.HaveIp)
                    {
                        Name.text = _cardData.Name;
                    }
                    else
                    {
                        Name.text = Common.GetNameByIp(_cardData.Name);
                    }
                }
            }

            // HaveIp or an empty CommentNoIp shows Comment, otherwise CommentNoIp; the switch
            // value does not change the result.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                if (ConfigManager.Instance.HaveIp || string.IsNullOrEmpty(_cardData.CommentNoIp))
                {
                    Content.text = _cardData.Comment;
                }
                else
                {
                    Content.text = _cardData.CommentNoIp;
                }
            }
            else
            {
                if (ConfigManager.Instance.HaveIp || string.IsNullOrEmpty(_cardData.CommentNoIp))
                {
                    Content.text = _cardData.Comment;
                }
                else
                {
                    Content.text = _cardData.CommentNoIp;
                }
            }
        }
    }

    /// <summary>
    /// Hides the panel by deactivating the GameObject directly.
    /// </summary>
    public void CloseDetailPanel()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
