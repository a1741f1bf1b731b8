/*
 * Shows a duel event result panel that lists reward entries parsed from three pipe-separated
 * strings on a RoyalDuelEventsEnd: items, buffs and discounts. SetData stores the data and counts
 * the entries, then builds the UI, so the count is ready before layout starts. The count picks one
 * of three grid/panel pairs. UpdateUI clears that grid, adds one reward prefab per entry and asks
 * the grid to lay them out again.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class RoyalDuelEventResultPanel : MonoBehaviour
{
    public UIGrid ItemsRoot1;
    public UIGrid ItemsRoot2;
    public UIGrid ItemsRoot3;
    public GameObject Panel1, Panel2, Panel3;
    public PanelEffect Effect;

    RoyalDuelEventsEnd _data;
    int thingsCount;
    public void SetData(RoyalDuelEventsEnd data)
    {
        _data = data;
        // Must run before UpdateUI, whose panel choice reads thingsCount.
        thingsCount = CountThings();
        UpdateUI();
    }

    /// <summary>
    /// Sums the entries across all three strings. For example, ResultThings "1;5|2;3" plus
    /// Resultbuff "7" gives 3. A null or empty string adds nothing.
    /// </summary>
    private int CountThings()
    {
        int count = 0;
        if (!string.IsNullOrEmpty(_data.ResultThings))
        {
            var items = _data.ResultThings.Split('|');
            count = count + items.Length;
        }
        if (!string.IsNullOrEmpty(_data.Resultbuff))
        {
            var bufs = _data.Resultbuff.Split('|');
            count = count + bufs.Length;
        }
        if (!string.IsNullOrEmpty(_data.ResultBargin))
        {
            var items = _data.ResultBargin.Split('|');
            count = count + items.Length;
        }
        return count;
    }

    public void UpdateUI()
    {
        var roots = ItemsRoot3.transform;
        // Counts 1 and 2 get their own layouts. A count of 3, and any other count including 0,
        // uses the third grid.
        switch (thingsCount)
        {
            case 1:
                roots = ItemsRoot1.transform;
                Panel1.SetActive(true);
                Panel2.SetActive(false);
                Panel3.SetActive(false);
                break;
            case 2:
                roots = ItemsRoot2.transform;
                Panel1.SetActive(false);
                Panel2.SetActive(true);
                Panel3.SetActive(false);
                break;
            case 3:
                roots = ItemsRoot3.transform;
                Panel1.SetActive(false);
                Panel2.SetActive(false);
                Panel3.SetActive(true);
                break;
            default:
                roots = ItemsRoot3.transform;
                Panel1.SetActive(false);
                Panel2.SetActive(false);
                Panel3.SetActive(true);
                break;
        }
        // Clears entries from an earlier SetData so repeated calls don't pile up children.
        roots.transform.DestroyAllChild();
        //物品
        if (!string.IsNullOrEmpty(_data.ResultThings))
        {
            var things = _data.ResultThings.Split('|');
            for (int i = 0, l = things.Length; i < l; i++)
            {
                var item = Instantiate(PrefabLoader.Instance.RoyalEventRewardItem);
                // Each entry holds two ';'-separated integers, so "1;5" calls SetItems(1, 5).
                item.SetItems(int.Parse(things[i].Split(';')[0]), int.Parse(things[i].Split(';')[1]));
                item.transform.parent = roots.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
            }
        }
        //buff
        if (!string.IsNullOrEmpty(_data.Resultbuff))
        {
            var bufferIds = _data.Resultbuff.Split('|');
            // Split in parallel with the buff ids, so name i pairs with id i.
            var bufferNames = _data.ResultBuffPic1.Split('|');
            for (int i = 0, l = bufferIds.Length; i < l; i++)
            {
                var item = Instantiate(PrefabLoader.Instance.RoyalEventRewardItem);
                item.SetItems(bufferIds[i], bufferNames[i]);
                item.transform.parent = roots.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
            }
        }
        //折扣
        if (!string.IsNullOrEmpty(_data.ResultBargin))
        {
            var arr = _data.ResultBargin.Split('|');
            for (int i = 0,  l = arr.Length; i < l; i++)
            {
                // Only the text before the first ':' is used, parsed as two ';'-separated integers
                // like an item entry.
                var info = arr[i].Split(':');
                var item = Instantiate(PrefabLoader.Instance.RoyalEventRewardItem);
                item.SetItems(int.Parse(info[0].Split(';')[0]), int.Parse(info[0].Split(';')[1]));
                item.transform.parent = roots.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;                
            }
        }
     
        // Set after all children are added so the grid lays out the new entries.
        roots.GetComponent<UIGrid>().repositionNow = true;
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        Effect.Do();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
