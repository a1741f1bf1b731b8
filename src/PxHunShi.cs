/*
 * Provides a base class for feature modules that guards listener registration with a flag, and a
 * module for soul stone requests built on it. The soul stone module covers inlaying, obtaining,
 * removing and combining stones. Each Req method builds a request object, keeps it in a field and
 * sends it. The matching handler, registered in AddListener, reads that same field when the reply
 * succeeds. It passes the request to WebServerMonitor to update the login data, broadcasts to the
 * HUD and clears the field. Most handlers then refresh attack, defence and health and task
 * statistics. Only one pending request of each kind is held, so a new request before the reply
 * replaces the stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PG;
using UnityEngine;
using Broadcast;

public class PxBase
{
    /// <summary>
    /// Tracks whether the subclass listeners are registered.
    /// </summary>
    private bool _addListener = false;

    public virtual void Init()
    {
    }

    /// <summary>
    /// Returns true only on the first call after construction or release. Subclasses register
    /// handlers only when this returns true, so repeated calls do not register twice.
    /// </summary>
    public virtual bool AddListener()
    {
        if (_addListener)
        {
            return false;
        }
        _addListener = true;
        return true;
    }

    /// <summary>
    /// Mirrors AddListener: true only when listeners were registered, so a double release does
    /// nothing.
    /// </summary>
    public virtual bool ReleaseListener()
    {
        if (!_addListener)
        {
            return false;
        }
        _addListener = false;
        return true;
    }

    public virtual void Update()
    {
    }
}

public class PxHunShi : PxBase
{
    
    private ReqHunShiXiangQian _reqHunShiXiangQian;
    private HunShiInfo hunShiResult;
    private ReqGetHunShi _reqGetHunShi;
    private ReqUnPickHunShi _reqUnPickHunShi;
    private bool _fastCombine;
    private ReqHunShiHeCheng _reqHunShiHeCheng;


    /// <summary>
    /// Backed by the static isDirty field below, which starts true and is shared by all instances.
    /// </summary>
    public static bool IsDirty
    {
        get { return PxHunShi.isDirty; }
        set { isDirty = value; }
    }

    public void Init()
    {
    }

    public override bool AddListener()
    {
        if (!base.AddListener())
        {
            return false;
        }
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_XIANGQIAN.ToString(), OnHunShiXiangQian);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_HUNSHI.ToString(), OnGetHunShi);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_UN_PICK.ToString(), OnHunShiUnPick);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_HECHENG.ToString(), OnHunShiHeCheng);
        return true;
    }

    public override bool ReleaseListener()
    {
        if (!base.ReleaseListener())
        {
            return false;
        }
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_XIANGQIAN.ToString(), OnHunShiXiangQian);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_HUNSHI.ToString(), OnGetHunShi);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_UN_PICK.ToString(), OnHunShiUnPick);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_HUNSHI_HECHENG.ToString(), OnHunShiHeCheng);
        return true;
    }

    public bool ReqXiangQian(SystemType systemType, int systemSmallType, int index, bool auto, UnequipedHunshiInfo _hunshiInfo)
    {
        _reqHunShiXiangQian = new ReqHunShiXiangQian();
        _reqHunShiXiangQian.SystemType = (int)systemType;
        _reqHunShiXiangQian.SystemSmallType = systemSmallType;
        _reqHunShiXiangQian.Index = index;
        // Type and Exp start from the given stone. In auto mode they are replaced by the best
        // owned stone of the slot's type, if any.
        if (_hunshiInfo != null)
        {
            _reqHunShiXiangQian.HunshiType = _hunshiInfo.Type;
            _reqHunShiXiangQian.Exp = _hunshiInfo.Exp;
        }

        if (auto)
        {
            HunShiInfo info = GetBestHunShiInfo(systemType, systemSmallType, index);
            if (info != null)
            {
                _reqHunShiXiangQian.HunshiType = info.Type;
                _reqHunShiXiangQian.Exp = info.Exp;
                _reqHunShiXiangQian.Id = info.Id;
            }
        }
        else
        {
            // Manual mode uses the id encoded from system, sub-type and slot index. Auto mode
            // takes the id from GetBestHunShiInfo, which uses the same encoding.
            _reqHunShiXiangQian.Id = HunShiInfo.EncodeID(systemType, systemSmallType, index);
        }
        
        // Both checks run before sending. Returns false without a request if the stone is not
        // owned (count 1) or the id is already in use.
        if (!ProxyUser.Instance.RecLogin.UserInfo.IsHunshiEnough(_reqHunShiXiangQian.HunshiType, _reqHunShiXiangQian.Exp, 1))
        {
            PGDebug.LogError("未拥有该魂石");
            return false;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.ContainsKey(_reqHunShiXiangQian.Id))
        {
            PGDebug.LogError("已刻印该魂石");
            return false;
        }
        _reqHunShiXiangQian.HttpRequest();
        return true;
    }
    /// <summary>
    /// Distinct Result codes -1, -2 and -3 are logged separately. Any other non-zero code logs a
    /// generic error.
    /// </summary>
    private void OnHunShiXiangQian(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -1)
            {
                PGDebug.LogError("未拥有该魂石");
            }
            else if (msg.Result == -2)
            {
                PGDebug.LogError("该魂石已镶嵌");
            }
            else if (msg.Result == -3)
            {
                PGDebug.LogError("传递的系统参数错误");
            }
            else
            {
                PGDebug.LogError("未知错误");
            }
            return;
        }

        // The stored request must still be set here, because the login data is updated from it
        // before it is cleared.
        WebServerMonitor.Instance.ChangeHunShiXiangQianData(ProxyUser.Instance.RecLogin, _reqHunShiXiangQian);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.XIANGQIAN_SUCCESS.ToString());
        _reqHunShiXiangQian = null;

        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
        TaskManager.Instance.AddLvHunShiStatistics();
    }

    public HunShiInfo GetBestHunShiInfo(SystemType systemType, int systemSmallType, int index)
    {
        // The slot decides which stone type fits. GetBestHunshi returns a nullable pair whose Key
        // becomes the Exp, and null means no stone of that type is owned.
        HunShiType hunShiType = DataManager.GetHunShiTypeByXiangQian(systemType, systemSmallType, index);
        KeyValuePair<int, int>? ret = ProxyUser.Instance.RecLogin.UserInfo.GetBestHunshi(hunShiType);
        if (!ret.HasValue)
        {
            return null;
        }
        return new HunShiInfo(hunShiType, ret.Value.Key, HunShiInfo.EncodeID(systemType, systemSmallType, index));
    }

    public void ReqGetHunShi(NewItemData itemData, int number = 1)
    {
        // Item ids with no soul stone data log an error and send nothing. number defaults to 1.
        HunShiData hunShiData = DataManager.GetHunShiDataByItemId(itemData.Id);
        if (hunShiData == null)
        {
            PGDebug.LogError("hunShiData == nul");
            return;
        }
        _reqGetHunShi = new ReqGetHunShi();
        _reqGetHunShi.Exp = hunShiData.Exp;
        _reqGetHunShi.Number = number;
        _reqGetHunShi.HunShiType = hunShiData.HunShiType;
        _reqGetHunShi.HttpRequest();
    }

    private void OnGetHunShi(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            // On failure the pending request is dropped without touching the login data.
            _reqGetHunShi = null;
            return;
        }
        WebServerMonitor.Instance.ChangeGetHunShiData(ProxyUser.Instance.RecLogin, _reqGetHunShi);
        TaskManager.Instance.AddLvHunShiStatistics();
        _reqGetHunShi = null;
    }

    public void ReqUnPick(int id)
    {
        _reqUnPickHunShi = new ReqUnPickHunShi();
        _reqUnPickHunShi.Id = id;
        _reqUnPickHunShi.HttpRequest();
    }

    private void OnHunShiUnPick(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -1)
            {
                PGDebug.LogError("该魂石无需卸下");
            }
            _reqUnPickHunShi = null;
            return;
        }
        WebServerMonitor.Instance.ChangeHunShiUnPickData(ProxyUser.Instance.RecLogin, _reqUnPickHunShi);
        // The removed id is broadcast before the field is cleared on the next line.
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HUNSHI_UNPICK.ToString(), _reqUnPickHunShi.Id);
        _reqUnPickHunShi = null;
        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
    }

    public void ReqHeCheng(int id, List<UnequipedHunshiInfo> materials, bool fastCombine = false)
    {
        IDictionary<int, int> matMap = new Dictionary<int,int>();
        // Groups materials by Exp and counts them; null entries are skipped. Example: Exps 10, 10,
        // 30 give {10: 2, 30: 1}.
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i] == null)
            {
                continue;
            }
            if (!matMap.ContainsKey(materials[i].Exp))
            {
                matMap[materials[i].Exp] = 0;
            }
            matMap[materials[i].Exp]++;
        }
        ReqHeCheng(id, matMap, fastCombine);
    }

    public void ReqHeCheng(int id, IDictionary<int, int> _matMap, bool fastCombine = false)
    {
        _reqHunShiHeCheng = new ReqHunShiHeCheng();
        _reqHunShiHeCheng.Id = id;
        // Kept so the reply handler can pass it on in the HUNSHI_HECHENG broadcast.
        _fastCombine = fastCombine;
        _reqHunShiHeCheng.MatMap = _matMap;
        _reqHunShiHeCheng.HttpRequest();
    }

    private void OnHunShiHeCheng(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -1)
            {
                PGDebug.LogError("没有找到目标魂石,无法合成");
            }
            else if (msg.Result == -2)
            {
                PGDebug.LogError("没有材料来合成魂石,无法合成");
            }
            _reqHunShiHeCheng = null;
            return;
        }
        WebServerMonitor.Instance.ChangeHunShiHeChengData(ProxyUser.Instance.RecLogin, _reqHunShiHeCheng);
        // Id and the fast-combine flag are read before the request field is cleared.
        BroadcastMsg.Instance.Broadcast<int, bool>(MSG_HUD.HUNSHI_HECHENG.ToString(), _reqHunShiHeCheng.Id, _fastCombine);
        _reqHunShiHeCheng = null;
        TaskManager.Instance.AddLvHunShiStatistics();
        ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
    }

    public HunShiInfo GetBestUsedHunshiInfo(HunShiType type)
    {
        HunShiInfo bestHunshiInfo = null;
        foreach (KeyValuePair<int, HunShiInfo> item in ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos)
        {
            if (item.Value.Type == type)
            {
                // Keeps the highest Exp among used stones of the type. On a tie the first one
                // found stays, and no match returns null.
                if (bestHunshiInfo == null || item.Value.Exp > bestHunshiInfo.Exp)
                {
                    bestHunshiInfo = item.Value;
                }
            }
        }
        return bestHunshiInfo;
    }

    /// <summary>
    /// Static, so the dirty state is shared by every PxHunShi.
    /// </summary>
    private static bool isDirty = true;
}
