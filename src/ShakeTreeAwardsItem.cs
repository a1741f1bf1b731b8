/*
 * Shows one reward entry: the item's icon, quality frame, name and count. SetData looks up the
 * item config by id and refreshes the labels, so it must run before UpdateUI.
 */
using UnityEngine;
using Broadcast;


public class ShakeTreeAwardsItem : MonoBehaviour
{
    private NewItemData data;
    [SerializeField]
    private UI2DSprite iconSprite;
    [SerializeField]
    private UI2DSprite iconFrame;
    [SerializeField]
    private UILabel nameLbl;
    [SerializeField]
    public UILabel numLbl;
    private int itemNum;
    private ShakeAwardPanel manager;

    public void Init(ShakeAwardPanel _manger)
    {
        manager = _manger;
    }

    public void SetData(int _id, int _num)
    {
        // Looks up the item config by id. UpdateUI reads this lookup result for the icon, quality
        // frame and name.
        data = Ex.GetObject(DataManager.NewItemData, _id);
        itemNum = _num;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The icon is loaded from the goods texture folder by the config's IconName, and the frame
        // by its quality.
        iconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + data.IconName);
        iconFrame.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)data.ItemQuality);
        nameLbl.text = data.Name;
        numLbl.text = itemNum.ToString();
    }
}
