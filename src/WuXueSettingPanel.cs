/*
 * Settings popup for choosing equipped martial arts. It shows a row of equipped slots and a grid
 * of every art the manager lists. Init stores the HudWuXue, plays a scale-in tween, and builds the
 * items. Every UpdateUI returns all item objects to pools and then rebuilds both lists, taking
 * from the pools before instantiating new prefabs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class WuXueSettingPanel : MonoBehaviour
{
    private HudWuXue _manager;
    public GameObject SelectIconRoot;
    public GameObject SelectUseRoot;

    public Transform PanelRoot;

    public void Init(HudWuXue manager)
    {
        _manager = manager;

        // The panel pops in from zero to full scale over 0.2 seconds with an OutBack ease.
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

        UpdateUI();
    }

    public void Invoke_CloseSettingPanel()
    {
        // Only hides the panel. UpdateUI does nothing while it is hidden.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pools hold hidden items ready for reuse. The other two lists hold the items currently shown.
    /// </summary>
    private List<WuXueSelectUseItem> _useItemPool = new List<WuXueSelectUseItem>();
    private List<WuXueSelectIconItem> _selectedItemPool = new List<WuXueSelectIconItem>();

    private List<WuXueSelectUseItem> _useItem = new List<WuXueSelectUseItem>();
    private List<WuXueSelectIconItem> _selectedItem = new List<WuXueSelectIconItem>();

    public void UpdateUI()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        ReturnAllItems();
        CreateAllItems();
    }

    public void ReturnAllItems()
    {
        foreach (WuXueSelectUseItem item in _useItem)
        {
            _useItemPool.Add(item);
            item.gameObject.SetActive(false);
        }
        _useItem.Clear();

        foreach (WuXueSelectIconItem item in _selectedItem)
        {
            _selectedItemPool.Add(item);
            item.gameObject.SetActive(false);
        }
        _selectedItem.Clear();
    }

    public void CreateAllItems()
    {
        List<int> selectedList = new List<int>();

        foreach(int value in ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong)
        {
            selectedList.Add(value);
        }

        if (selectedList != null)
        {
            // The equipped ids are padded with 0 up to the slot count. For example, two equipped
            // ids with a maximum of 3 give [a, b, 0], and each 0 becomes an empty slot.
            while (selectedList.Count < Common.WuGongEquipMaxCount)
            {
                selectedList.Add(0);
            }

            int index = 0;
            foreach (int item in selectedList)
            {
                WuXueSelectIconItem icon = null;
                // Reuse takes from the front of the pool. A new prefab is instantiated only when
                // the pool is empty.
                if (_selectedItemPool.Count > 0)
                {
                    icon = _selectedItemPool[0];
                    _selectedItemPool.RemoveAt(0);
                }

                if (icon == null)
                {
                    icon = Instantiate<WuXueSelectIconItem>(PrefabLoader.Instance.WuXueSelectIconItemPrefab);
                }

                icon.transform.parent = SelectIconRoot.transform;
                icon.transform.localScale = Vector3.one;
                // Slots are laid out in one row, 230 units apart.
                icon.transform.localPosition = new Vector3(230f * index, 0, 0);
                icon.gameObject.SetActive(true);
                if (item == 0)
                {
                    icon.SetData(null, index);
                }
                else
                {
                    icon.SetData(Ex.GetObject(DataManager.WuGongData, item), index);
                }
                _selectedItem.Add(icon);
                index++;
            }
        }


        int index2 = 0;
        foreach (KeyValuePair<int, int> item in _manager.AllWuGongDatas)
        {
            WuXueSelectUseItem icon = null;
            if (_useItemPool.Count > 0)
            {
                icon = _useItemPool[0];
                _useItemPool.RemoveAt(0);
            }

            if (icon == null)
            {
                icon = Instantiate<WuXueSelectUseItem>(PrefabLoader.Instance.WuXueSelectUseItemPrefab);
            }

            icon.transform.parent = SelectUseRoot.transform;
            icon.transform.localScale = Vector3.one;
            // The grid has four columns, 175.5 units apart, with rows 69 units down. For example,
            // index 5 sits at column 1, row 1, which is (175.5, -69).
            icon.transform.localPosition = new Vector3(175.5f * (index2 % 4), -69 * (index2 / 4), 0f);
            icon.gameObject.SetActive(true);
            bool using1 = false;
            int using1Index = 0;
            // An art is marked as used, with its slot index, when its id is in the equipped list.
            // The dictionary value is passed on as the level.
            if (selectedList.Contains(item.Key))
            {
                using1 = true;
                using1Index = selectedList.IndexOf(item.Key);
            }
            icon.SetData(item.Key, using1, using1Index, item.Value);
            _useItem.Add(icon);
            index2++;
        }
    }
}
