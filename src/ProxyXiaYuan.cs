/*
 * Tracks which XiaYuan award IDs the user has claimed. UpdateXiaYuanAwardList adds a new ID both
 * to the supplied RecLogin and to ProxyUser's current RecLogin, but only when the current one
 * lacks it. CheckHasGetAward scans ProxyUser's list linearly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


public class ProxyXiaYuan : Singleton<ProxyXiaYuan>
{
    public void UpdateXiaYuanAwardList(int _awardId, RecLogin _rec)
    {
        if (!ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Contains(_awardId))
        {
            _rec.UserInfo.HasGetXiaYuanIDList.Add(_awardId);
            ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Add(_awardId);
        }
    }

    public bool CheckHasGetAward(int _awardId)
    {
        return checkHasGetAward(_awardId, ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList);
    }

    private bool checkHasGetAward(int _awardId, List<int> _awardList)
    {
        for (int i = 0; i < _awardList.Count; i++)
        {
            if (_awardList[i] == _awardId)
            {
                return true;
            }
        }
        return false;
    }
}
