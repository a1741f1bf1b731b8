/*
 * Fills a cost button with the icon and amount of the first cost entry for its CostType, read
 * during Init.
 */
using UnityEngine;

public class ButtonCost : ButtonBase
{
    public UILabel CostValueLbl;
    public UI2DSprite CostSprite;
    public CostType CostType;

    public ButtonCost()
    {
    }

    public override void Init()
    {
        base.Init();
        var costDatas = Common.GetCostData(CostType);
        // With no cost data, the sprite and label keep whatever they showed before.
        if (costDatas != null && costDatas.Count > 0)
        {
            var newItemData = Ex.GetObject(DataManager.NewItemData, (int) costDatas[0].id);
            var costSprite = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$Goods/" + newItemData.IconName);
            CostSprite.sprite2D = costSprite;
            CostValueLbl.text = costDatas[0].num.ToString();
        }
    }
}
