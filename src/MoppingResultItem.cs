/*
 * Shows one row of a mopping result: a label with the run number and one icon for each rewarded
 * item. Icons come from a private pool. Each SetData first hides and pools the shown icons, then
 * takes icons back out or instantiates new ones under ItemsRoot. Repeated calls therefore reuse
 * objects rather than creating more.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoppingResultItem : MonoBehaviour
{
   public GameObject ItemsRoot;

   public UILabel CountLbl;

   /// <summary>
   /// Icons shown at the moment; ReturnAllItem moves every one of them into _itemsPool.
   /// </summary>
   List<NewItem> _items = new List<NewItem>();

   /// <summary>
   /// Hidden icons waiting for reuse.
   /// </summary>
   List<NewItem> _itemsPool = new List<NewItem>();

   void Start()
   {

   }

   public void Init(MoppingRunningPanel manager)
   {

   }

   public void SetData(int moppingIndex, Dictionary<int, int> awardItems)
   {
      ReturnAllItem();
      // The caller passes a 1-based run number.
      CountLbl.text = "第" + moppingIndex + "次";
      int i = 0;
      foreach (var itemKvp in awardItems)
      {
         NewItem item = ProvideItem();
         item.Init(itemKvp.Key, itemKvp.Value);
         // Icons are spaced 70 units apart in the dictionary's enumeration order; three rewards
         // sit at x = 0, 70 and 140.
         item.transform.localPosition = new Vector3(70 * i, 0, 0);
         i++;
      }
   }

   NewItem ProvideItem()
   {
      NewItem returnItem = null;
      if (this._itemsPool.Count != 0)
      {
         // The first pooled icon is reused and removed from the pool.
         returnItem = this._itemsPool[0];
         this._itemsPool.RemoveAt(0);
      }
      else
      {
         // Parent, scale and alignment are set only at creation; pooled icons keep them when
         // reused.
         returnItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
         returnItem.transform.parent = this.ItemsRoot.transform;
         returnItem.transform.localScale = new Vector3(1, 1, 1);
         returnItem.m_alignment = AlignMentType.OnlyPicAndNum;
      }
      this._items.Add(returnItem);
      returnItem.gameObject.SetActive(true);
      return returnItem;
   }

   public void ReturnAllItem()
   {
      for (int i = 0; i < this._items.Count; i++)
      {
         this._itemsPool.Add(this._items[i]);
         // Icons are deactivated and kept for reuse, not destroyed.
         this._items[i].gameObject.SetActive(false);
      }
      this._items.Clear();
   }

}
