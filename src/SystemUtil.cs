/*
 * Static helpers for the unlock state of systems and the text shown on locked ones.
 */
using UnityEngine;
using System;

public class SystemUtil : MonoBehaviour
{
    //根据开启关系判断是否已经开启
    public static bool IsUnlockSystem(SystemType systemType)
    {
        // The config switch opens every system.
        if (ConfigManager.Instance.SystemAllOpen)//编辑器功能，直接开启
            return true;
        SystemData sd = DataManager.GetSystemData(systemType);
        //判断状态
        if (sd != null && sd.JustUnlock)
        {
            if (ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true) >= sd.UnlockLevel)
                return true;
            return false;
        }
        // Any other system opens only after SetSystemUnlock has stored a nonzero flag under a key
        // made from the prefix and the type name.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SystemUnlock_.ToString() + systemType) == 0)
            return false;
        return true;
    }
    public static void SetSystemUnlock(SystemType systemType)
    {
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SystemUnlock_.ToString() + systemType, 1);
    }

    //用于开放前解锁界面的描述
    public static string GetLockTip(SystemType systemType)
    {
        // The level id splits into chapter id/10 + 1 and stage id%10, so id 23 prints as 3-3.
        int index = DataManager.GetSystemData(systemType).UnlockLevel;

        if (systemType != SystemType.LoveSystem)
        {
            // The format puts the level in {1} ahead of the system name in {0}.
            return String.Format("通关 [fee11b]{1}[-] 后开启 [fee11b]{0}[-] ", 
                ((SystemChineseType)systemType).ToString(),
                index / 10 + 1 + "-" + (index - (index / 10) * 10));
        }
        else
        {
            return String.Format("[fee11b]修炼[-] 通关 [fee11b]{0}[-] 后解封",
               index / 10 + 1 + "-" + (index - (index / 10) * 10));
        }
    }
}
