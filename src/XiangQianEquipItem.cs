/*
 * Stands for one selectable piece of equipment in the inlay list. SetData looks up the data by id
 * and draws the name, icon and red point. A click passes this item to the owning
 * XiangQianEquipPanel.
 */
using UnityEngine;

public class XiangQianEquipItem : MonoBehaviour
{
    public RedPoint RedPoint;
    public UILabel ItemName;
    public UI2DSprite IconSprite;

    private EquipData _equipData;
    private XiangQianEquipPanel _manager;

    public EquipData EquipData
    {
        get
        {
            return _equipData;
        }
    }

    public void Init(XiangQianEquipPanel manager)
    {
        _manager = manager;
    }

    public void SetData(int equipId)
    {
        // UpdateUI reads _equipData without a null check, so the id must exist in
        // DataManager.EquipData.
        _equipData = Ex.GetObject(DataManager.EquipData, equipId);
        UpdateUI();
    }

    public void UpdateUI()
    {
        ItemName.text = _equipData.Name;
        IconSprite.sprite2D = Common.GetEquipSprite(_equipData.Id);
        // The red point key is built from the equipment id integer-divided by 100.
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPoint.RedPointType, 6, _equipData.Id / 100, 0, 0);
    }

    public void Invoke_Select()
    {
        _manager.OnSelectEquipItem(this);
    }
}
