/*
 * Shows one difficulty group on the layer panel: the player's card count for it, the enemy count,
 * and the boss name and half-body portrait. Invoke_ChangeMember refreshes the members and opens
 * the member change screen for this group. Invoke_GoBattle checks the remaining battle count and
 * chosen members, then reloads the group by difficulty. Depending on the manager's FastGoToggle,
 * it then either sends a fast sweep request or enters the battle.
 */
using UnityEngine;

public class RoyalDuelGroupItem : MonoBehaviour
{
    //根节点
    private RoyalDuelGroupInfo _groupInfo;
    private RoyalDuelLayerPanel _manager;
    private bool isClickChange;  //是否点击了跟换侠客 跟换侠客中不能领取回血奖励
    //显示我的
    public UILabel MyNumLabel;
    //显示敌人
    public UILabel EnemyNumLabel;
    //名称
    public UILabel BossName;
    //图片
    public UI2DSprite BossHeadIcon;
    public void Init(RoyalDuelGroupInfo groupInfo, RoyalDuelLayerPanel _RoyalDuelLayerPanel)
    {
        _groupInfo = groupInfo;
        isClickChange = false;
        _manager = _RoyalDuelLayerPanel;
        //设定BOSS名称和头像. 获取Boss的NPC，存储NPCob的话可以就可以求出剩余的数量和赠送的侠客数量
        int _sceneChardataId = -1;
        // The boss is found first, because both the name and the portrait come from its scene
        // character row.
        _sceneChardataId = GetSceneChardataId(_sceneChardataId);
        SetGroupItems(_groupInfo.GoBattleCardNum, _groupInfo.EnemysInfo.Count,
                        Common.GetNameByIp(DataManager.SceneCharacterData.GetObject(_sceneChardataId).Name),
                        DataManager.SkinData.GetObject(DataManager.SceneCharacterData.GetObject(_sceneChardataId).SkinID, true).HalfGraphName);
    }

    /// <summary>
    /// Scans all enemies and keeps the last one flagged as boss; if none is flagged, the value
    /// passed in (-1 from Init) is returned unchanged.
    /// </summary>
    private int GetSceneChardataId(int _sceneChardataId)
    {
        for (int i = 0; i < _groupInfo.EnemysInfo.Count; i++)
        {
            if (_groupInfo.EnemysInfo[i].IsBoss)
                _sceneChardataId = _groupInfo.EnemysInfo[i].SceneCharacterDataID;
        }
        return _sceneChardataId;
    }
    //设置组的信息
    private void SetGroupItems(int _myNum, int _enemyNum, string _BossName, string BossIcon)
    {
        MyNumLabel.text = _myNum.ToString();
        EnemyNumLabel.text = _enemyNum.ToString();
        BossName.text = _BossName;
        // Loads a prefab from the upper-body texture path and copies the sprite from its
        // UI2DSprite onto the head icon.
        GameObject asset = GameRunningData.Instance.Load("Textures/$CharUpperBody/" + BossIcon, CacheResType.None) as GameObject;
        BossHeadIcon.sprite2D = asset.GetComponent<UI2DSprite>().sprite2D;
    }
    //更换侠客的按钮
    public void Invoke_ChangeMember()
    {
        //刷新所有侠客的受伤和当前生命值
        Singleton<ProxyRoyalDuel>.Instance.RefreshBattleXiake();
        // Records that members were already refreshed here, so Invoke_GoBattle skips its own
        // refresh.
        isClickChange = true;
        HudRoyalDuelChangeMember hudChangeMember;
        hudChangeMember = HudManager.Instance.OpenHud(HudType.HudRoyalDuelChangeMember, false, null, true) as HudRoyalDuelChangeMember;
        hudChangeMember.SetData(_groupInfo, _manager.FastGoToggle.value);
    }
    //挑战BOSS的按钮
    public void Invoke_GoBattle()
    {
        //判断有没有剩余次数
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount <= 0)
        {
            // Each guard shows a tip and returns before any state is changed.
            HudTips.Instance.PlayTip("大侠今天的决战皇宫结束啦！", 1, 0, false);
            return;
        }
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Count <= 0)
        {
            HudTips.Instance.PlayTip("请至少选择一名侠客", 1, 0, false);
            return;
        }
        //需要注意，回血的变化在进度条出存在回退的情况进而导致回血侠客存在为空
        _groupInfo = Singleton<ProxyRoyalDuel>.Instance.GetGroupInfoByDiff(_groupInfo.Diffcilty);
        //刷新生命值
        if (!isClickChange) Singleton<ProxyRoyalDuel>.Instance.RefreshBattleXiake();
        //加速到达战斗节点(删除进度条，隐藏自己，回到背景界面，飘飞物品消耗)
        if (_manager.FastGoToggle.value)
        {
            // Fast path: the group is stored as the current fight and members are checked for
            // removal before the sweep request is sent.
            Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo = _groupInfo;
            Singleton<ProxyRoyalDuel>.Instance.CheckRemoveXiake(_groupInfo);
            Singleton<ProxyRoyalDuel>.Instance.ReqFastMopBattle();
        }
        else
        {
            // Normal path: sets the hud to return to after the battle and clears the rank flag
            // before the battle starts.
            _groupInfo.LevelData();
            GameRunningData.Instance.BattleToMainHud = HudType.HudRoyalDuel;
            GameRunningData.Instance.RoyalDuelHudRank = false;
            Singleton<ProxyRoyalDuel>.Instance.GoBattle(_groupInfo);
        }
    }
}
