/*
 * Compact acquisition-path HUD with only the path list plus the item's name, owned count and icon,
 * all refreshed together in UpdateUI.
 */
using UnityEngine;
using DG.Tweening;

public class HudGoodsGetPathSmall : HudGoodsGetPathBase
{
    public GoodsPathRightPanel EquipDiaRightPanel;
    public UILabel NameLbl;
    public UILabel HasNumberLbl;
    public GameObject ItemRoot;
    public NewItem Item;

    public override void Init()
    {
        base.Init();
        EquipDiaRightPanel.Init(this);
    }

    public override void UpdateUI()
    {
        // The path list is refreshed before the item lookup, so it still updates when the item row
        // is missing and the header is left unchanged.
        EquipDiaRightPanel.UpdateUI();

        NewItemData data = DataManager.NewItemData.GetObject(_itemId);
        if (data == null)
        {
            return;
        }
        NameLbl.text = data.Name;
        HasNumberLbl.text = "拥有 " + Common.GetItemNumber(_itemId) + " 件";
        // The icon is created once and reused; later refreshes reparent it and re-init it with the
        // current count.
        if (Item == null)
            Item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
        Item.transform.parent = ItemRoot.transform;
        Item.transform.localPosition = Vector3.zero;
        Item.transform.localScale = Vector3.one;

        Item.m_alignment = AlignMentType.OnlyPic;
        Item.Init(_itemId, Common.GetItemNumber(_itemId));
    }

}
