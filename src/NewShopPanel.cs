/*
 * Builds one shop tab's grid of NewShopItem cells. Init gets the bag list from SetData, which
 * reuses an id list saved in PlayerPrefs for the current config version, or else builds a new list
 * and saves it. On the DaoJu tab, a flag on WebServerMonitor forces one random redraw. UpdateUI
 * creates the cells once, then fills and positions one cell per bag. UpdateItemDisplay refreshes
 * the cells that hold a given bag id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewShopPanel : MonoBehaviour
{
    private List<NewShopItem> _items;
    private HudShopType _hudShopType;
    private IList<GiftBagData> _datas;

    /// <summary>
    /// Bag types this tab shows. If BuySilver or BuyGold is among them, the saved and random
    /// selection is skipped.
    /// </summary>
    public List<GiftBagType> GiftBagTypes;

    public bool CanRandom;

    /// <summary>
    /// Maximum number of bags chosen. The grid lays out four per row.
    /// </summary>
    public int Count = 8;

    public void Init(HudShopType type)
    {
        _hudShopType = type;
        SetData();

        // The random draw replaces the list SetData built and saves it. The server filter is then
        // reapplied and the flag cleared, so the redraw happens once.
        if (WebServerMonitor.NeedRandomDaoJuShop && _hudShopType == HudShopType.DaoJu)
        {
            RandomData();
            Common.ServerControlSomeGiftBags(ref _datas);
            WebServerMonitor.NeedRandomDaoJuShop = false;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Cells are created only when none exist, one per bag. Later calls reuse them, so the bag
        // list must not be longer than the first one.
        if (_items == null || _items.Count == 0)
        {
            _items = new List<NewShopItem>();
            foreach (GiftBagData data in _datas)
            {
                NewShopItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewShopItemPrefab);
                item.transform.parent = transform;
                item.transform.localScale = Vector3.one;
                _items.Add(item);
            }
        }

        for (int i = 0; i < _datas.Count; i++)
        {
            _items[i].Init();
            _items[i].SetData(_datas[i],ProxyUser.Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_datas[i].Id), !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_datas[i].Id));
            if (_hudShopType == HudShopType.DaoJu)
            {
                // Four columns 128.7 apart and rows 131.6 apart going down, so index 5 sits at
                // (128.7, -131.6). Tab types not listed here keep their current position.
                _items[i].transform.localPosition = new Vector3((i % 4) * 128.7f, (i / 4) * -131.6f, 0f); 
            }
            else if (_hudShopType == HudShopType.ChongZhi)
            {
                _items[i].transform.localPosition = new Vector3((i % 4) * 128.7f, (i / 4) * -131.6f,0);
            }
            else if (_hudShopType == HudShopType.JiFen)
            {
                _items[i].transform.localPosition = new Vector3((i % 4) * 128.7f, (i / 4) * -131.6f,0);
            }
            else if (_hudShopType == HudShopType.ZhaoCai)
            {
                _items[i].transform.localPosition = new Vector3((i % 4) * 128.7f, (i / 4) * -131.6f,0);
            }
            _items[i].gameObject.SetActive(true);
        }
    }
    
   public void SetData()
   {
       string idString = GetItemShopPlayerPrefs();
       _datas = new List<GiftBagData>();

       // Silver and gold tabs always take the first Count matching bags from the table. Other tabs
       // use the saved ids when they exist, and otherwise pick randomly or in table order and save
       // the result.
       if (!GiftBagTypes.Contains(GiftBagType.BuySilver) && !GiftBagTypes.Contains(GiftBagType.BuyGold))
       {
           if (String.IsNullOrEmpty(idString))
           {
               if(CanRandom)
               {
                   RandomData();
               }
               else
               {
                   int i = 0;
                   foreach (GiftBagData data in DataManager.GiftBagData)
                   {
                       if (GiftBagTypes.Contains(data.GiftBagType))
                       {
                           if (i >= Count)
                           {
                               break;
                           }
    
                           _datas.Add(data);
                           i++;
                       }
                   }
               }
               SetItemShopPlayerPrefs();
           }
           else
           {
               // Saved ids are joined with '_', so "12_15_40" loads bags 12, 15 and 40 in that
               // order.
               int[] idInts = Util.GetIntArrayFromString(idString, '_');
               for (int i = 0; i < idInts.Length; i++)
               {
                   _datas.Add(DataManager.GiftBagData.GetObject(idInts[i]));
               }
           }
       }
       else
       {
           int j = 0;
           foreach (GiftBagData data in DataManager.GiftBagData)
           {
               if (GiftBagTypes.Contains(data.GiftBagType))
               {
                   if (j >= Count)
                   {
                       break;
                   }

                   _datas.Add(data);
                   j++;
               }
           }
       }
       
       // ServerControlSomeGiftBags takes the list by ref and may change or replace it.
       Common.ServerControlSomeGiftBags(ref _datas);
   }

   public void RandomData()
   {
       _datas = new List<GiftBagData>();

       List < GiftBagData> dataList = new List<GiftBagData>() ;
       foreach (GiftBagData data in DataManager.GiftBagData)
       {
           if (GiftBagTypes.Contains(data.GiftBagType))
           {
               dataList.Add(data);
           }
       }
       
       // Picks without repeats by removing each chosen bag, stopping early when fewer than Count
       // bags match.
       for (int i = 0;i<Count && dataList.Count > 0;i++)
       {
           int Index = UnityEngine.Random.Range(0, dataList.Count);
           GiftBagData raodomData = dataList[Index];
           dataList.RemoveAt(Index);
           _datas.Add(raodomData);
       }

       SetItemShopPlayerPrefs();
   }

    public void UpdateItemDisplay(int giftBagId)
    {
        if (_items == null)
        {
            return;
        }

        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].GiftBagData != null && _items[i].GiftBagData.Id == giftBagId)
            {
                _items[i].SetData(_items[i].GiftBagData, ProxyUser.Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_datas[i].Id), !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_datas[i].Id));
            }
        }
    }
    /// <summary>
    /// An id list saved under another config version is treated as absent, which forces a new
    /// selection.
    /// </summary>
    private string GetItemShopPlayerPrefs()
    {
        if (PlayerPrefsUtil.GetString(PlayerPrefsEnum.ItemShopGiftBagIdsVersion + "_" + (int) _hudShopType) != ConfigManager.Instance.Version)
        {
            return string.Empty;
        }
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.ItemShopGiftBagIds + "_" + (int)_hudShopType);
    }
    private void SetItemShopPlayerPrefs()
    {
        SetItemShopPlayerPrefs(_datas);
    }
    /// <summary>
    /// Writes the ids and the current version under keys suffixed with the shop type's number, so
    /// each tab keeps its own list. A null or empty list writes nothing.
    /// </summary>
    private void SetItemShopPlayerPrefs(IList<GiftBagData> datas)
    {
        if (datas == null || datas.Count == 0)
        {
            return;
        }

        string idString = string.Empty;
        for (int i = 0; i < datas.Count; i++)
        {
            idString += datas[i].Id;
            if (i < datas.Count - 1)
            {
                idString += "_";
            }
        }
        
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.ItemShopGiftBagIds + "_" + (int)_hudShopType, idString);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.ItemShopGiftBagIdsVersion + "_" + (int)_hudShopType, ConfigManager.Instance.Version);
    }
}
