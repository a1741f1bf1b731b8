/*
 * Fills the pre-sweep panel from the HudMopping given to Init, so Init must run before UpdateUI.
 * UpdateUI writes the level name and stamina cost, then shows one NewItem per drop. It reuses the
 * items it already created, creates more only when needed and hides the extras. It finishes by
 * refreshing the current stamina label, which can also be refreshed alone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 扫荡开始前的面板：关卡名、消耗体力、可能掉落的物品和当前体力
/// </summary>
public class BeginMoppingPanel : MonoBehaviour
{
   public UILabel LevelNameLbl;
   public UILabel CostTiLiLbl;
   public UILabel TiLiZhiLbl;
   public UIGrid DropItemGrid;

   private HudMopping _manager;
   private List<NewItem> _dropItems = new List<NewItem>();

   public void Init(HudMopping manager)
   {
      this._manager = manager;
   }

   public void UpdateUI()
   {
      // Without level data nothing is updated, not even the stamina label.
      if (this._manager.LevelData == null)
      {
         return;
      }
      this.LevelNameLbl.text = this._manager.LevelData.Name;
      this.CostTiLiLbl.text = this._manager.LevelData.CostTiLi.ToString();

      // 掉落物品：x为物品ID，y为数量
      List<Vector4> drops = this._manager.DropItems;
      int count = drops == null ? 0 : drops.Count;
      for (int i = 0; i < count; i++)
      {
         // New items are only created when there are more drops than existing items. With 5 items
         // and 3 drops, 3 are filled and the loop below hides the other 2.
         if (i >= this._dropItems.Count)
         {
            NewItem item = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
            item.transform.parent = this.DropItemGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            this._dropItems.Add(item);
         }
         this._dropItems[i].gameObject.SetActive(true);
         this._dropItems[i].Init((int)drops[i].x, (int)drops[i].y);
      }
      for (int i = count; i < this._dropItems.Count; i++)
      {
         this._dropItems[i].gameObject.SetActive(false);
      }
      // Tells the UIGrid to lay out its children again after items were shown or hidden.
      this.DropItemGrid.repositionNow = true;

      this.UpdateTiLiZhi();
   }

   public void UpdateTiLiZhi()
   {
      // Shows current over maximum stamina, for example "45/120".
      this.TiLiZhiLbl.text = ProxyUser.Instance.RecLogin.UserInfo.TiLi + "/" + Common.GetTiLiMaxValue();
   }
}
