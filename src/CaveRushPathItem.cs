/*
 * Drives one path cell of the cave-rush middle panel: the cell shows as covered, or as whatever
 * its explore record revealed (nothing, HP vial, trap, treasure box, thief, door, or a thief
 * guarding a door), and taps on it become requests or broadcasts. Init and Refresh store the panel
 * and save record and redraw quietly through _UpdateUI. OnExplore is the live path for a fresh
 * result and adds camera shake, sound, tips, effects and HP requests. Both paths share the _Show*
 * helpers that toggle child objects, and the thief drawing reads m_ThiefData and
 * m_ExploreSaveData, so both must be set before the HP bar is drawn.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 登天塔中间面板每一格
/// </summary>
public class CaveRushPathItem : MonoBehaviour
{
    private CaveRushMiddlePanel m_CaveRushMiddlePanel;
    private CaveRushExploreSaveInfo m_ExploreSaveData;
    /// <summary>
    /// Thief stats behind the HP bar and the enemy-click broadcast. It stays null until a thief
    /// with HP left has been drawn, and a later redraw of a defeated thief does not clear it.
    /// </summary>
    private CaveRushEnemyData m_ThiefData;

    // 路
    public GameObject m_ClosedPathObj;
    public GameObject m_EmptyPathObj;
    public GameObject m_OpenPathObj;

    // 结果
    public GameObject m_ResultRootObj;     // 结果的根
    public GameObject m_TreasureRootObj;   // 宝箱
    public GameObject m_EnemyRootObj;      // 敌人
    public GameObject m_BoxOpennedObj;     // 打开的宝箱
    public GameObject m_BoxClosedObj;      // 关闭的宝箱
    public GameObject m_BoxParticleObj;    // 宝箱粒子特效

    public UI2DSprite m_RewardSprite;
    public HeroCard m_Thief;
    public UILabel m_ThiefNameLbl;
    public UILabel m_ThiefZDLLbl;
    public UI2DSprite m_ThiefHPSprite;

    /// <summary>
    /// Render depth passed to the thief card, so the character draws at this depth on the "UI"
    /// layer.
    /// </summary>
    private int m_ThiefUILayer = 54;
    /// <summary>
    /// Bar width is m_MinHPWidth plus the HP fraction times m_DeltaHPWidth, so it runs from 24 at
    /// zero HP to 149 at full HP.
    /// </summary>
    private int m_MinHPWidth = 24;
    private int m_DeltaHPWidth = 125;

    /// <summary>
    /// Selects the Animator branch in _PlayNormalOpenDoorEffect instead of the manual particle
    /// branch.
    /// </summary>
    private bool m_UseAnimator = true;

    private GameObject m_CachedGameObject;
    public GameObject CachedGameObject
    {
        // Caches gameObject on first access so later redraws skip the property lookup.
        get { return m_CachedGameObject ?? (m_CachedGameObject = gameObject); }
    }

    /// <summary>
    /// First-time setup: stores the panel and save record, prepares the thief card, redraws, then
    /// binds the tap handlers.
    /// </summary>
    public void Init(int pathIndex, CaveRushMiddlePanel caveRushMiddlePanel, CaveRushExploreSaveInfo exploreData)
    {
        m_CaveRushMiddlePanel = caveRushMiddlePanel;
        m_ExploreSaveData = exploreData;
        m_Thief.Init(false);

        _UpdateUI();

        UIEventTrigger btn_closed = m_ClosedPathObj.transform.GetChild(0).GetComponent<UIEventTrigger>();
        UIEventTrigger btn_opened = m_OpenPathObj.transform.GetChild(0).GetComponent<UIEventTrigger>();
        UIEventTrigger btn_box = m_BoxClosedObj.GetComponent<UIEventTrigger>();
        UIEventTrigger btn_thiefli = m_Thief.GetComponent<UIEventTrigger>();

        // The guard makes a second Init add no duplicate handlers. As a result, the closures keep
        // the pathIndex from the first Init, and later calls to Init or Refresh with another index
        // do not rebind them.
        if (!_addBtnListener)
        {
            btn_closed.onPress.Add(new EventDelegate(delegate       // 未开路，探索
            {
                _ExploreDoorCallback(pathIndex);
            }));

            btn_opened.onPress.Add(new EventDelegate(delegate       // 已开路，进入下一层
            {
                _GotoNextLayerCallback();
            }));

            btn_box.onClick.Add(new EventDelegate(delegate          // 打开宝箱
            {
                _OpenBoxCallback(pathIndex);
            }));


            btn_thiefli.onClick.Add(new EventDelegate(_ClickThiefCallback));

            _addBtnListener = true;
        }
    }

    /// <summary>
    /// Redraws with a new panel and save record but leaves the button bindings made by Init alone.
    /// </summary>
    public void Refresh(int pathIndex, CaveRushMiddlePanel caveRushMiddlePanel, CaveRushExploreSaveInfo exploreData)
    {
        m_CaveRushMiddlePanel = caveRushMiddlePanel;
        m_ExploreSaveData = exploreData;
        _UpdateUI();
    }

    /// <summary>
    /// Set once the tap handlers are bound, so repeated Init calls do not stack listeners.
    /// </summary>
    private bool _addBtnListener = false;
    private int configValue;
    private int deltaHP;

    /// <summary>
    /// Silent redraw from m_ExploreSaveData: no effects, sounds or server requests. A null record
    /// is treated the same as an unexplored one.
    /// </summary>
    private void _UpdateUI()
    {
        // A cell may have been hidden, so it is reactivated before any child is toggled.
        if (!CachedGameObject.activeSelf)
        {
            CachedGameObject.SetActive(true);
        }

        if (m_ExploreSaveData == null || !m_ExploreSaveData.Explored)
        {
            _ShowUnexploredUI();
        }
        else
        {
            // Hides both the covered and the open-path art before the type-specific helper turns
            // on what it needs. Without this, a cell that was covered would keep its cover after
            // being explored.
            ResetPathUI();

            switch ((ExploreItemType)m_ExploreSaveData.ExploreItemType)
            {
                case ExploreItemType.Empty:
                    _ShowEmptyUI();
                    break;
                case ExploreItemType.HP_Vial:
                    _ShowHPVialUI();
                    break;
                case ExploreItemType.Trap:
                    _ShowTrapUI();
                    break;
                case ExploreItemType.Treasure:
                    _ShowTreasureUI();
                    // _ShowTreasureUI always hides the opened box, so these lines restore the
                    // saved state. An opened chest shows the open box with no closed box and no
                    // particles; an unopened chest shows the reverse.
                    m_BoxOpennedObj.SetActive(m_ExploreSaveData.Opened);
                    m_BoxClosedObj.SetActive(!m_ExploreSaveData.Opened);
                    m_BoxParticleObj.SetActive(!m_ExploreSaveData.Opened);
                    break;
                case ExploreItemType.Thief:
                    // With CurHP 0 the enemy root is hidden and the thief data is not rebuilt, so
                    // a defeated thief leaves only the bare path.
                    _ShowThiefUI(false, m_ExploreSaveData.CurHP);
                    if (m_ExploreSaveData.CurHP != 0)
                    {
                        m_ThiefData = CaveRushUtils.ConvertExploreSaveInfoToEnemyData(m_ExploreSaveData);
                        // Overwrites the converted data's HP with the saved HP so the bar reflects
                        // damage already dealt.
                        m_ThiefData.CurHP = m_ExploreSaveData.CurHP; // 更新敌人血量
                        _UpdateThiefUI(m_ThiefData);
                    }
                    break;
                case ExploreItemType.Door:
                    _ShowDoor();

                    int layerForGuide = 0;
                    // Broadcasts the next-layer guide only when CheckNeedToGuide reports it,
                    // passing the layer it returned.
                    if (CaveRushUtils.CheckNeedToGuide(out layerForGuide))
                    {
                        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), layerForGuide);
                    }
                    break;
                case ExploreItemType.ThiefWithDoor:
                    _ShowThiefUI(true, m_ExploreSaveData.CurHP);
                    if (m_ExploreSaveData.CurHP != 0)
                    {
                        // Unlike the plain thief, a door guard's stats come from a config lookup
                        // on the item's config value, not from converting the save record.
                        int configValue = CaveRushUtils.GetItemConfigValue(m_ExploreSaveData);
                        m_ThiefData = CaveRushUtils.GetThiefConfigBattleInfo(configValue);
                        m_ThiefData.CurHP = m_ExploreSaveData.CurHP; // 更新敌人血量
                        _UpdateThiefUI(m_ThiefData);
                    }
                    
                    int layerForGuide2 = 0;
                    if (CaveRushUtils.CheckNeedToGuide(out layerForGuide2))
                    {
                        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), layerForGuide2);
                    }
                    break;
                default:
                    PG.PGDebug.Log(string.Format("枚举{0}没有定义",m_ExploreSaveData.ExploreItemType));
                    break;
            }
        }
    }

    private void ResetPathUI()
    {
        m_ClosedPathObj.SetActive(false);
        m_OpenPathObj.SetActive(false);
    }

    #region 更新UI

    /// <summary>
    /// 更新小偷UI
    /// </summary>
    private void _UpdateThiefUI(CaveRushEnemyData thiefData)
    {
        // Real characters get a bare CardInfo holding only the character id, with star, weapon,
        // skin and step all at 0. Fake players reuse their own stored card info.
        CardInfo info = null;
        if (!thiefData.IsFakePlayer)
        {
            info = new CardInfo();
            info.CardId = thiefData.m_CharacterID;
            info.CardStar = 0;
            info.WeaponId = 0;
            info.SkinId = 0;
            info.StepLv = 0;
        }
        else
        {
            info = thiefData.m_FakePlayer.CardInfo;
        }
        m_Thief.UpdateUI(info
                , charDepth: m_ThiefUILayer
                , layerStr: "UI");
        // Cells with PathIndex 3 or higher mirror the thief horizontally. Using -Abs keeps the
        // sign negative, so repeated redraws do not flip it back.
        if (m_ExploreSaveData.PathIndex >= 3)
        {
            // 左右翻转
            var scale = m_Thief.transform.localScale;
            m_Thief.transform.localScale = new Vector3(-Mathf.Abs(scale.x), scale.y, scale.z);
        }
        
        if (thiefData.IsFakePlayer)
        {
            m_ThiefNameLbl.text = thiefData.m_FakePlayer.Name;
        }
        else
        {
            CharacterData characterData = Ex.GetObject(DataManager.CharacterData, thiefData.m_CharacterID);
            m_ThiefNameLbl.text = Common.GetNameByIp(characterData.Name);
        }
        
        // A real thief shows its stored recommended power. A fake player shows 1.2 times its
        // level's recommended fighting value, truncated: 1000 becomes 1200, and 999 becomes
        // 1198.8, which is shown as 1198.
        if (!thiefData.IsFakePlayer)
        {
            m_ThiefZDLLbl.text = thiefData.m_RecZDL.ToString();
        }else{
            NewLevelData fakePlayerLevelData = Ex.GetObject(DataManager.NewLevelData, thiefData.LevelID);
            m_ThiefZDLLbl.text = ((int)(fakePlayerLevelData.RecommendedFighting * 1.2F)).ToString();
        }
        
        _UpdateThiefHP();
    }

    /// <summary>
    /// Width is 24 + round(CurHP / MaxHP × 125). For example, CurHP 40 and MaxHP 100 give 24 + 50 =
    /// 74. The current HP comes from the save record and the maximum from m_ThiefData, so both must
    /// be assigned before this is called.
    /// </summary>
    public void _UpdateThiefHP()
    {
        m_ThiefHPSprite.width = m_MinHPWidth + Mathf.RoundToInt(m_ExploreSaveData.CurHP * 1.0F / (m_ThiefData.MaxHP * 1.0F) * m_DeltaHPWidth);
    }

    /// <summary>
    /// The effect objects belong to the middle panel and are shared by all cells, so each play
    /// moves them onto this cell first. Playing on another cell pulls them away from this one.
    /// </summary>
    private void _PlayNormalOpenDoorEffect()
    {
        // 走手动播放方式
        if (!m_UseAnimator)
        {
            //1,放位置
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffect.transform.position = m_BoxOpennedObj.transform.position;
            //2,激活
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffect.gameObject.SetActive(true);
            //3,播粒子
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffect.Play();
        }
        // 走Animator播放方式(最终采取)
        else
        {
            // 1.先放在位置：
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.transform.position = m_BoxOpennedObj.transform.position;
            // 2.再激活并播放
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.gameObject.SetActive(true);
            // Layer 0 with normalized time 0 restarts the clip from its first frame even if it is
            // already playing.
            m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.Play("CaveRushOpenDoor",0,0f);
        }
    }

    /// <summary>
    /// Plays on the same shared Animator as the door effect, picking the clip by item type. Any
    /// type other than Trap or HP_Vial falls back to the door-opening clip.
    /// </summary>
    private void _PlayExploreEffect(ExploreItemType itemType)
    {
        // 1.先放在位置
        m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.transform.position = m_BoxOpennedObj.transform.position;
        // 2.再激活
        m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.gameObject.SetActive(true);

        string ClipName = string.Empty;
        switch (itemType)
        {
            case ExploreItemType.Trap:
                ClipName = "Smoke_du";
                break;
            case ExploreItemType.HP_Vial:
                ClipName = "Smoke_HP";
                break;
            default:
                ClipName = "CaveRushOpenDoor";
                break;
        }
        m_CaveRushMiddlePanel.m_EmptyPathOpenEffectAnimator.Play(ClipName, 0, 0f);
    }

    #endregion

    /// <summary>
    /// Live reveal of a freshly explored result: the save record is replaced, the cover removed,
    /// and each type gets its own visuals, sound and follow-up.
    /// </summary>
    public void OnExplore(CaveRushExploreSaveInfo saveInfo)
    {
        m_ExploreSaveData = saveInfo;
        m_ClosedPathObj.SetActive(false);

        // 抖动镜头
        UICamera.mainCamera.DOShakePosition(0.5F, 3);

        switch ((ExploreItemType)saveInfo.ExploreItemType)
        {
            case ExploreItemType.Empty:
                _ShowEmptyUI();
                _PlayNormalOpenDoorEffect();
                AudioManager.PlaySound(AudioManager.CaveRushPoBi);
                HudTips.Instance.PlayTip("里面什么都没有~");
                break;
            case ExploreItemType.HP_Vial:
                _ShowHPVialUI();
                _PlayExploreEffect(ExploreItemType.HP_Vial);
                AudioManager.PlaySound(AudioManager.CaveRushHuiXue);
                // HP changes are sent to the server only when not mopping up. While mopping, the
                // effect and sound still play.
                if (!Singleton<CaveRushMopUtils>.Instance.IsMopping)
                {
                    CaveRushReqUtils.Instance.ReqCaveRushChangeHP(saveInfo);
                }
                break;
            case ExploreItemType.Thief:
                m_ThiefData = CaveRushUtils.ConvertExploreSaveInfoToEnemyData(saveInfo);
                // A newly revealed thief starts at full HP. The HP bar, however, still draws from
                // saveInfo.CurHP.
                m_ThiefData.CurHP = m_ThiefData.MaxHP;
                _UpdateThiefUI(m_ThiefData);
                _ShowThiefUI(false, m_ThiefData.CurHP);
                if (!CaveRushUtils.m_HasGuideToNextLayer)
                {
                    // int.MinValue is broadcast as the layer argument when the next-layer guide
                    // has not yet been shown.
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), int.MinValue);
                }
                _PlayNormalOpenDoorEffect();
                AudioManager.PlaySound(AudioManager.CaveRushPoBi);
                break;
            case ExploreItemType.Trap:
                _ShowTrapUI();
                _PlayExploreEffect(ExploreItemType.Trap);
                AudioManager.PlaySound(AudioManager.CaveRushKouXue);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_PLAY_FLASH_RED.ToString(), 3);
                if (!Singleton<CaveRushMopUtils>.Instance.IsMopping)
                {
                    CaveRushReqUtils.Instance.ReqCaveRushChangeHP(saveInfo);
                }
                break;
            case ExploreItemType.Treasure:
                _ShowTreasureUI();
                // A newly revealed chest is always closed, with particles on, whatever the saved
                // Opened flag says. OnBoxOpened switches it later.
                m_BoxOpennedObj.SetActive(false);
                m_BoxClosedObj.SetActive(true);
                m_BoxParticleObj.SetActive(true);
                _PlayNormalOpenDoorEffect();
                AudioManager.PlaySound(AudioManager.ResourcesExpArwardPath);
                break;
            case ExploreItemType.Door:
                _ShowDoor();
                _PlayNormalOpenDoorEffect();
                int layerForGuide = 0;
                if (CaveRushUtils.CheckNeedToGuide(out layerForGuide))
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(),layerForGuide);
                }
                AudioManager.PlaySound(AudioManager.CaveRushRuKou);
                break;
            case ExploreItemType.ThiefWithDoor:
                int configValue = CaveRushUtils.GetItemConfigValue(saveInfo);
                m_ThiefData = CaveRushUtils.GetThiefConfigBattleInfo(configValue);
                m_ThiefData.CurHP = m_ThiefData.MaxHP;
                _UpdateThiefUI(m_ThiefData);
                _ShowThiefUI(true, m_ThiefData.CurHP);
                if (!CaveRushUtils.m_HasGuideToNextLayer)
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GUIDE_TO_NEXT_LAYER.ToString(), int.MinValue);
                }
                _PlayNormalOpenDoorEffect();
                AudioManager.PlaySound(AudioManager.CaveRushPoBi);
                break;
            default:
                PG.PGDebug.Log(string.Format("枚举{0}没有定义", saveInfo.ExploreItemType));
                break;
        }
    }

    #region 回调

    /// <summary>
    /// Exploring is refused while the elite boss still has HP. Otherwise the explore request goes
    /// out with this cell's index.
    /// </summary>
    private void _ExploreDoorCallback(int pathIndex)
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP > 0)
        {
            HudTips.Instance.PlayTip("请先打败精英BOSS");
            return;
        }
        CaveRushReqUtils.Instance.ReqCaveRushExploreDoor(pathIndex);
    }

    /// <summary>
    /// 前往下一层
    /// </summary>
    private void _GotoNextLayerCallback()
    {
        // Scans every path on the current layer, not just this cell. Any living thief that is
        // either real or guarding a door blocks the move, while a fake-player thief on a plain
        // thief path does not block it.
        for (int i = 0,count = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList.Count; i < count; i++)
        {
            var pathData = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList[i];
            if ((pathData.ExploreItemType == (int)ExploreItemType.Thief && !pathData.IsFakePlayer) ||
                 pathData.ExploreItemType == (int)ExploreItemType.ThiefWithDoor)
            {
                if (pathData.CurHP > 0)
                {
                    HudTips.Instance.PlayTip("必须先打败盗墓贼才能进入下一层");
                    return;
                }
            }
        }
        // The false argument goes with the pre-descent hint broadcast; the actual move to the next
        // layer happens wherever that message is handled.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER.ToString(), false);
    }

    private void _OpenBoxCallback(int pathIndex)
    {
        CaveRushReqUtils.Instance.ReqCaveRushOpenBox(pathIndex);
    }

    private void _ClickThiefCallback()
    {
        // Tapping before any thief data has been built does nothing.
        if (m_ThiefData == null)
        {
            return;
        }
        // Sends the thief's stats together with this cell's path index so the listener knows which
        // cell was clicked.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CLICK_ENEMY.ToString(), m_ThiefData, m_ExploreSaveData.PathIndex);
    }

    #endregion

    /// <summary>
    ///   当宝箱被打开的时候
    /// </summary>
    public void OnBoxOpened()
    {
        m_BoxClosedObj.SetActive(false);
        m_BoxParticleObj.SetActive(false);
        m_BoxOpennedObj.SetActive(true);
    }

    #region 展示路界面

    // 一开始的时候，路是被盖住的
    private void _ShowUnexploredUI()
    {
        m_ClosedPathObj.SetActive(true);

        m_EmptyPathObj.SetActive(false);
        m_OpenPathObj.SetActive(false);

        m_ResultRootObj.SetActive(false);
        m_TreasureRootObj.SetActive(false);
        m_EnemyRootObj.SetActive(false);
    }

    private void _ShowEmptyUI()
    {
        m_ResultRootObj.SetActive(false);
        m_EmptyPathObj.SetActive(true);
    }

    private void _ShowHPVialUI()
    {
        m_ResultRootObj.SetActive(false);
        m_EmptyPathObj.SetActive(true);
    }

    /// <summary>
    /// A door-guarding thief stands on the open path, while a plain thief stands on the empty path.
    /// The enemy root shows only while HP is above zero, and the treasure root is hidden so only
    /// the enemy can appear under the result root.
    /// </summary>
    private void _ShowThiefUI(bool hasDoor,long curHP)
    {
        m_OpenPathObj.SetActive(hasDoor);
        m_EnemyRootObj.SetActive(curHP != 0);
        m_EmptyPathObj.SetActive(!hasDoor);
        
        m_TreasureRootObj.SetActive(false);
        m_ResultRootObj.SetActive(true);
    }

    private void _ShowTrapUI()
    {
        m_ResultRootObj.SetActive(false);
        m_EmptyPathObj.SetActive(true);
    }

    private void _ShowTreasureUI()
    {
        // Starts with the opened box hidden; callers then set the closed box, opened box and
        // particles for the actual chest state.
        m_BoxOpennedObj.SetActive(false);
        m_EmptyPathObj.SetActive(true);
        m_ResultRootObj.SetActive(true);
        m_TreasureRootObj.SetActive(true);
    }

    private void _ShowDoor()
    {
        m_EmptyPathObj.SetActive(false);
        m_ResultRootObj.SetActive(false);
        m_OpenPathObj.SetActive(true);
    }

    #endregion

    #region 更新敌人UI
    private void _UpdateEnemy()
    {
    }

    #endregion

    public void Invoke_OpenDoor()
    {
    }
    
    /// <summary>
    /// The opened-box position serves as this cell's anchor for guides as well as for the shared
    /// effects.
    /// </summary>
    public Vector3 GetGuidePos()
    {
        return m_BoxOpennedObj.transform.position;
    }
}
