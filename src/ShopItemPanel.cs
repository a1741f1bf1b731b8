/*
 * Builds the integral shop grid from the first eight shop config entries and marks items already
 * bought using the user's purchase flags. UpdateUI first schedules a one-shot Refresh at the next
 * configured daily hour with Unity's Invoke, then draws the items. Refresh clears all purchase
 * flags and redraws. Every redraw returns the existing pooled items before borrowing new ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PG;

public class ShopItemPanel : MonoBehaviour
{
    public UIGrid m_grid;
    List<ShopItem> m_shopitemlists = new List<ShopItem>();
	public SHOP_TYPE m_shoptype;
    public void Init(HudBase manager, SHOP_TYPE type)
    {
        m_shoptype = type;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (DataManager.JiFengShopData == null)
        {
            return;
        }

        IsNeedRefresh();

        ShowItems();
    }

    public void ResetShopItem()
    {
        Refresh();
    }

	public void OnBuyItemResponse(int id)
	{
		for (int i = 0; i < m_shopitemlists.Count; i++) {
			// Every item whose config Id matches is notified, not just the first.
			if (m_shopitemlists [i].GetShopData ().Id.Equals (id)) {
				m_shopitemlists [i].OnBuyItemResponse ();
			}
		}
	}

    private void IsNeedRefresh()
    {
        //所有刷新判断基于服务器时间和每日配置的刷新时刻.
        DateTime now = ServerTime.Instance.GetTime();


        // Today's refresh moment at the configured hour, on the server's date.
        DateTime nowtimeof5 = new DateTime(now.Year,now.Month,now.Day,DataManager.JiFengShopData[0].Hour,0,0);

        TimeSpan ts = nowtimeof5-now;

        if (ts.TotalSeconds >= 0)  //如果刷新时间差为负,就是指定时间已过.
        {
            // The IsInvoking check keeps repeated UpdateUI calls from stacking timers.
            if (!IsInvoking("Refresh"))
            {
                // Example: at 03:00 with Hour 5, Refresh fires after 7200 seconds.
                Invoke("Refresh", float.Parse(ts.TotalSeconds.ToString()));
            }
        }
        else
        {
            //当天已经过了刷新时刻,就在此基础上加一天.倒计时到第二天的刷新时刻
            DateTime nexttimeof5 = nowtimeof5.AddDays(1);
            // Example: at 18:30 with Hour 5, the next refresh is 05:00 tomorrow, so the delay is
            // 37800 seconds.
            TimeSpan ts1 = nexttimeof5 - now;

            if (!IsInvoking("Refresh"))
            {
                PGDebug.Log("明日5点刷新");
                Invoke("Refresh", float.Parse(ts1.TotalSeconds.ToString()));
            }

        }

    }

    private void Refresh()
    {
        PGDebug.Log("Refresh");
        //直接清空已经购买了的商品列表,重新生成商品.
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        // Replacing the flag dictionary makes every item draw as not bought.
        ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();

        ShowItems();
    }

    private void ShowItems()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        if (ProxyUser.Instance.RecGetUserIntegralData.info.flag == null)
        {
            ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
        }

        ReturnResource();
        // The count is fixed at eight, so JiFengShopData must hold at least eight entries or the
        // indexing throws.
        for (int i = 0; i < 8; i++)
        {

            var data = DataManager.JiFengShopData[i];
            bool isbuy = IsBuy(ProxyUser.Instance.RecGetUserIntegralData.info.flag, data.Id); //判断物品是否已经购买
            var ins = PoolManager.Instance.BorrowResource("Hud/$HudIntegralShop/IntegralShopItem", 0, CacheResType.None, true);

            ins.transform.parent = m_grid.transform;
            ins.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
            ShopItem t = ins.GetComponent<ShopItem>();
            t.Init(this, data, m_shoptype, isbuy);

            m_shopitemlists.Add(t);
        }
        m_grid.repositionNow = true;
    }

    private bool IsBuy(Dictionary<int, int> hasbuyitemlists, int id)
    {

        // Only a flag value of exactly 1 counts as bought; a missing key or any other value does
        // not.
        if (hasbuyitemlists.ContainsKey(id) && hasbuyitemlists[id] == 1)
        {
            return true; //如果获得相应的key,并且=1说明已经购买过,所以这个商品在生成的时候播放已经购买的界面
        }

        return false; //没有购买过或者已经刷新
    }


    public void ReturnResource()
    {
        for (int i = 0; i < m_shopitemlists.Count; i++)
        {
            // Each item releases its own resources before its object returns to the pool.
            m_shopitemlists[i].ReturnResource();
            PoolManager.Instance.ReturnResource("Hud/$HudIntegralShop/IntegralShopItem", m_shopitemlists[i].gameObject, true);
        }
        m_shopitemlists.Clear();
    }
}
