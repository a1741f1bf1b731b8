/*
 * Full acquisition-path HUD that combines the left item details and the right path list. Init
 * gives both panels this HUD as their manager and scales PanelRoot up from zero with an OutBack
 * ease over 0.2 seconds. UpdateUI refreshes the left panel, then the right.
 */
using UnityEngine;
using DG.Tweening;

public class HudGoodsGetPath : HudGoodsGetPathBase
{

    public GoodsPathLeftPanel EquipDiaLeftPanel;
    public GoodsPathRightPanel EquipDiaRightPanel;
    public Transform PanelRoot;

    public override void Init()
    {
        base.Init();

        EquipDiaLeftPanel.Init(this);
        EquipDiaRightPanel.Init(this);

		// 设置弹出效果
		PanelRoot.localScale = Vector3.zero;
		PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public override void UpdateUI()
    {
        EquipDiaLeftPanel.UpdateUI();
        EquipDiaRightPanel.UpdateUI();
    }

}
