/*
 * Shows an item icon, loaded from the goods textures folder by the item's icon name, with a count
 * label.
 */
using UnityEngine;

public class ItemIconLbShow : MonoBehaviour
{
    public UI2DSprite m_IconSp;
    public UILabel m_ShowLb;

    public void SetData(NewItemData data, int count)
    {
        var sp = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + data.IconName, false);

        m_IconSp.sprite2D = sp;
        m_ShowLb.text = count.ToString();
    }
}
