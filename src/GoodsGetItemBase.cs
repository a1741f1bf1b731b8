/*
 * Base for entries in an item-source list: Init stores the owning list, and the default click
 * closes it, so Init must come before any click; UpdateUI does nothing here.
 */
using UnityEngine;

public class GoodsGetItemBase : MonoBehaviour
{
    public UI2DSprite IconSprite;

    public UILabel TitleLbl;
    public UILabel DescriptLbl;

    public UIDragScrollView DragScrollView;

    protected HudGoodsGetPathBase _manager;
    public virtual void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
    }

    public virtual void UpdateUI()
    {

    }

    public virtual void Invoke_Click()
    {
        _manager.Invoke_Close();
    }


}
