/*
 * One reward slot in the awards popup: SetData looks up the item row by id and keeps the count,
 * and UpdateUI redraws the icon, quality frame, name and count label.
 */
using UnityEngine;

public class DailyTaskAwardsItem : MonoBehaviour
{
    private NewItemData _data;
    public UI2DSprite IconSprite;
    public UI2DSprite IconFrame;
    public UILabel NameLbl;
    private int _itemNum;
    public UILabel CostSilverLbl;
    private DailyTaskAwardsPanel _manager;
    public void Init(DailyTaskAwardsPanel manger)
    {
        _manager = manger;
    }

    public void SetData(int id, int num)
    {
        // The lookup must return a row, because UpdateUI reads _data fields without a null check.
        _data = DataManager.NewItemData.GetObject(id);
        _itemNum = num;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The icon path is the textures folder plus /$Goods/ and the row's IconName.
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        IconFrame.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_data.ItemQuality);
        NameLbl.text = _data.Name;
        // The reward count goes into CostSilverLbl.
        CostSilverLbl.text = _itemNum.ToString();
    }


}
