/*
 * Weapon version of LotteryAbstract that shows the five weapon cards of a lottery pool.
 * CreateItems builds five WeaponLotteryPanel cards under the manager's item root, with the middle
 * card set as a random card. UpdateItems gives each card its entry from ShowItems and spaces the
 * cards in a row. ReturnToPool hands each card's hero back through Return.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryWeapon : LotteryAbstract
{
    private List<WeaponLotteryPanel> items;

    public override void Init(HudNewLottery _mamager)
    {
        base.Init(_mamager);
        this.type = LOTTERYDRAW_TYPE.Weapon;
    }

    public override void CreateItems()
    {
        // Old children are destroyed and the list is cleared, so the block below runs on every
        // call and builds five new cards.
        manager.ItemRoot.DestroyAllChild();
        if (items != null)
        { items.Clear(); }

        if (items == null || items.Count == 0)
        {
            items = new List<WeaponLotteryPanel>();
            for (int i = 0; i < 5; ++i)
            {
                var item = Instantiate(PrefabLoader.Instance.WeaponLotteryPrefab);
                item.transform.parent = manager.ItemRoot;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                // The middle card gets InitRandom instead of Init, so it has no reward item and
                // ignores SetData.
                if (i == 2)
                {
                    item.InitRandom();
                }
                else
                {
                    item.Init(this);
                }
                items.Add(item);
            }
        }
    }

    public override void ReturnToPool()
    {
        if (items == null || items.Count == 0)
        { return; }

        for (int i = 0, count = items.Count; i < count; ++i)
        {
            items[i].Return();
        }
    }

    public override void UpdateItems()
    {
        if (items == null || items.Count == 0)
        {
            Debug.LogError("WeaponLotteryItem lst is null!Please check!!!");
        }
        if (lotteryData == null)
        {
            Debug.LogError("LotteryData is null!!");
        }

        float pos = 0;
        for (int i = 0, count = items.Count; i < count; ++i)
        {

            if (!items[i].gameObject.activeSelf)
            {
                items[i].gameObject.SetActive(true);
            }

            // Card i reads ShowItems[i], so the pool needs at least five entries; entry 2 goes to
            // the random card and is ignored.
            items[i].SetData(lotteryData.ShowItems[i]);
            if (i > 0)
            {
                // The x offset adds each later card's width: three normal cards sit at 0, 160 and
                // 320, and an uncommon card adds 177 instead of 160.
                pos += items[i].AddPos();
            }
            items[i].transform.localPosition = new Vector3(pos, 0, 0);
           
        }
    }

    public override void UpdateColor()
    {

    }
}
