/*
 * Answers whether a guide's condition passes by looking up stage ids in the logged-in user's
 * StageDic. Conditions 1, 2 and 3 pass only while stage 6, 4 or 3, respectively, is absent; any
 * other condition id passes.
 */
using UnityEngine;

public class GuideCondition
{
    public static bool PassGuideCondition(int conditionId)
    {
        if (conditionId == 1)//未通关设计院
        {
            if (!(ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(6)))
            {
                return true;
            }
            return false;
        }
        else
        {
            // For example, conditionId 2 with key 4 present in StageDic returns false.
            if (conditionId == 2)//未通关兵工厂
            {
                if (!(ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(4)))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (conditionId == 3)//未通关仓库
                {
                    if (!(ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(3)))
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        return true;
    }
}
