/*
 * Tracks first-charge purchases. It maps a bought item to its first-charge type, records that type
 * in two user records and broadcasts the update. It also decides whether the feature is open and
 * which type to show first. Types are numbered by FirstChargeData ids, and 0 means no match.
 * CheckOpen and GetDefaultOpenChargeType read the ProxyUser record, while the WebServerMonitor
 * copy is flagged for saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FirstChargeManager : Singleton<FirstChargeManager>
{
    /// <summary>
    /// Runs two lookups: the BuyData id finds a gift bag, then that gift bag id finds a
    /// first-charge entry. In each lookup the first match wins, and no match leaves 0.
    /// </summary>
    private FirstChargeType _GetFirstChargeTypeByBuyData(BuyData payItem)
    {
        int giftBagId = 0;
        for (int i = 0, count = DataManager.GiftBagData.Count; i < count; i++)
        {
            if (DataManager.GiftBagData[i].BuyId == payItem.Id)
            {
                giftBagId = DataManager.GiftBagData[i].Id;
                break;
            }
        }

        int chargeTypeId = 0;
        for (int i = 0, count = DataManager.FirstChargeData.Count; i < count; i++)
        {
            if (DataManager.FirstChargeData[i].GiftBagId == giftBagId)
            {
                chargeTypeId = DataManager.FirstChargeData[i].Id;
                break;
            }
        }

        return (FirstChargeType)chargeTypeId;
    }

    public void SaveFirstChargeBuyInfo(BuyData payItem)
    {
        FirstChargeType firstChargeType = _GetFirstChargeTypeByBuyData(payItem);

        if (ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList.Contains((int)firstChargeType))
        {
            // 已经买过
            return;
        }
        // A value of 0 comes from a failed lookup, so purchases that are not first-charge bags
        // stop here.
        int index = (int)firstChargeType;
        if (index == 0)
        {
            return;
        }

        // Each copy gets its own Contains check, so neither list gains a duplicate; setting
        // SaveLoginMsgPerFrame asks for the login data to be saved.
        if (!WebServerMonitor.Instance.LoginData.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList.Contains(index))
        {
            WebServerMonitor.Instance.LoginData.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList.Add(index);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }

        if (!ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList.Contains(index))
        {
            ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList.Add(index);
        }

        // HudShouChong listens for this message and refreshes the panel for this type.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.FIRST_CHARGE_UPATE_AFTER_BUY.ToString(), index);
    }

    public bool CheckOpen()
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }

        if (!SystemUtil.IsUnlockSystem(SystemType.FirstCharge))
        {
            return false;
        }

        // Closes once the number of claimed rewards reaches the number of configured first-charge
        // entries.
        if (ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasGetFirstChargeIDList.Count >= DataManager.FirstChargeData.Count)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Picks the highest bought-but-unclaimed id first, else the lowest unbought id, else XiaShi.
    /// With ids 1, 2, 3, bought {1, 3} and claimed {1}, it returns 3; with bought {2} and claimed
    /// {2}, it returns 1.
    /// </summary>
    public FirstChargeType GetDefaultOpenChargeType()
    {
        List<int> totalIdList = new List<int>();
        for (int i = 0, count = DataManager.FirstChargeData.Count; i < count; i++)
        {
            totalIdList.Add(DataManager.FirstChargeData[i].Id);
        }

        List<int> hasBought = ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList;
        List<int> hasGetChargeReward = ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo.m_HasGetFirstChargeIDList;

        List<int> hasBoughtButNotGetReward = new List<int>();
        for (int i = 0, count = hasBought.Count; i < count; i++)
        {
            if (!hasGetChargeReward.Contains(hasBought[i]))
            {
                hasBoughtButNotGetReward.Add(hasBought[i]);
            }
        }

        List<int> notBuyChargeType = new List<int>();
        for (int i = 0, count = totalIdList.Count; i < count; i++)
        {
            if (!hasBought.Contains(totalIdList[i]))
            {
                notBuyChargeType.Add(totalIdList[i]);
            }
        }


        if (hasBoughtButNotGetReward.Count != 0)
        {
            if (hasBoughtButNotGetReward.Count == 1)
            {
                return (FirstChargeType)hasBoughtButNotGetReward[0];
            }

            hasBoughtButNotGetReward.Sort(CompareFunc_IntValue);
            return (FirstChargeType)hasBoughtButNotGetReward[hasBoughtButNotGetReward.Count - 1];
        }

        if (notBuyChargeType.Count != 0)
        {
            if (notBuyChargeType.Count == 1)
            {
                return (FirstChargeType)notBuyChargeType[0];
            }

            notBuyChargeType.Sort(CompareFunc_IntValue);
            return (FirstChargeType)notBuyChargeType[0];
        }

        return FirstChargeType.XiaShi;
    }

    /// <summary>
    /// Ascending order: the result is negative when lhs is smaller.
    /// </summary>
    private int CompareFunc_IntValue(int lhs, int rhs)
    {
        return lhs - rhs;
    }
}
