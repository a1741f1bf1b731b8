/*
 * Plays back a precomputed sweep fight between a hero card and an enemy card, then acts on the
 * outcome. A MopBattle arrives by broadcast, and Init sets both cards and HP bars. Once the
 * entrance effect finishes, Update steps through mopBattleDataList one entry per m_StepTime,
 * shaking the camera and tweening the struck side's bar. A win opens the reward panel and resumes
 * exploring. A loss may show the enemy's remaining HP, then swaps in the next hero or ends the
 * run. AddListener must run before any of this can start.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class CaveRushMopVSPanel : MonoBehaviour
{
    /// <summary>
    /// Set by Init and read later by Update and the result coroutines, which see whichever battle
    /// was last passed in.
    /// </summary>
    MopBattle m_MopBattle;

    public CaveRushBottomPanel m_CaveRushBottomPanel;

    public Card m_XiaKeCard;
    public Card m_EnemyCard;

    public UI2DSprite m_XiaKeHPSprite;
    public UI2DSprite m_EnemyHPSprite;
    public UI2DSpriteAnimation m_HitAnim;
    public GameObject m_BattleUIRoot;
    public PanelEffect m_PanelEffect;

    public GameObject m_BattleResultRoot;
    public GameObject m_SucceedObj;
    public GameObject m_FailedObj;

    public GameObject m_EnemyResultInfoRoot;
    public Card m_EnemyResultCard;
    public UILabel m_EnemyResultHPValueLbl;
    public UILabel m_EnemyResultZDLLbl;
    public UILabel m_EnemyResultNameLbl;
    public UI2DSprite m_EnemyResultHPResultSprite;

    public float m_CameraShakeDuration = 0.15f;
    public float m_HPTweenDuration = 0.3f;

    public float m_StepTime = 0.8f;//每次攻击停顿时间
    public float m_DelayShowEnemyInfoTime = 0.3f;//失败停顿时间
    public float m_DelayShowRewardsTime = 0.5f;//决斗胜利 停顿时间
    public float m_DelayContinueMopWhenSucceed = 1f;//vs胜利展示界面 停顿时间
    /// <summary>
    /// How long the enemy HP summary stays up before the failure flow continues; used only when the
    /// opponent is not a fake player.
    /// </summary>
    public float m_ShowEnenyInfoDuration = 1f;
    /// <summary>
    /// Wait before continuing after a loss to a fake player; used in place of
    /// m_ShowEnenyInfoDuration because no summary is shown.
    /// </summary>
    public float m_FakeFailedContinueDelayTime = 1f;

    private GameObject m_CachedGameObject;

    public GameObject CachedGameObject
    {
        get
        {
            return m_CachedGameObject ?? (m_CachedGameObject = this.gameObject);
        }
    }

    /// <summary>
    /// HP bars span m_MinHPWidth to m_MinHPWidth + m_DeltaHPWidth pixels, so an empty bar is 24
    /// wide and a full one is 244.
    /// </summary>
    private int m_DeltaHPWidth = 220;
    private int m_MinHPWidth = 24;

    /// <summary>
    /// The panel only reacts to these two broadcasts, so no battle can be shown before this runs;
    /// ReleaseListener removes the same handlers.
    /// </summary>
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<MopBattle>(MSG_HUD.CAVE_RUSH_SHOW_MOP_BATTLE_UI.ToString(), _OnShowMopBattleUI);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString(), _OnCaveRushCompleted);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<MopBattle>(MSG_HUD.CAVE_RUSH_SHOW_MOP_BATTLE_UI.ToString(), _OnShowMopBattleUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CAVE_RUSH_MOP_COMPLETED.ToString(), _OnCaveRushCompleted);
    }

    /// <summary>
    /// Resets the panel to its fighting layout and draws both cards at their starting HP without
    /// tweening, hiding the level and step labels on both.
    /// </summary>
    public void Init(MopBattle mopBattle)
    {
        m_HitAnim.gameObject.SetActive(false);
        m_BattleUIRoot.SetActive(true);
        m_BattleResultRoot.SetActive(false);

        m_MopBattle = mopBattle;

        CaveRushXiaKeData xiaKeData = CaveRushUtils.GetXiaKeDataByID(mopBattle.xiaKeID);
        CardInfo xiaKeCardInfo = xiaKeData.m_CardInfo;
        m_XiaKeCard.Init(DataManager.CharacterData.Object(xiaKeCardInfo.CardId), xiaKeCardInfo.CardStar,
            xiaKeCardInfo.WeaponId, xiaKeCardInfo.SkinId, 0);
        _UpdateHPSprite(m_XiaKeHPSprite, m_MopBattle.xiaKeOriginHPValue, m_MopBattle.xiaKeMaxHPValue, false);
        m_XiaKeCard.CardLevelSprite.gameObject.SetActive(false);
        m_XiaKeCard.CardStepLvLbl.gameObject.SetActive(false);

        // The enemy card is always built at star 1 with no weapon or skin.
        m_EnemyCard.Init(DataManager.CharacterData.Object(mopBattle.enemyID), 1, 0, 0, 0);
        _UpdateHPSprite(m_EnemyHPSprite, m_MopBattle.enemyOriginHPValue, m_MopBattle.enemyMaxHPValue, false);
        m_EnemyCard.CardLevelSprite.gameObject.SetActive(false);
        m_EnemyCard.CardStepLvLbl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps curHP/maxHP onto the bar width: 50 of 200 HP gives 24 + round(0.25 * 220) = 79 pixels.
    /// With needTween the width animates from its current value over m_HPTweenDuration; otherwise
    /// it snaps.
    /// </summary>
    private void _UpdateHPSprite(UI2DSprite hpSprite, long curHP, long maxHP, bool needTween = true)
    {
        int lastWidth = hpSprite.width;
        int newWidth = m_MinHPWidth + Mathf.RoundToInt((curHP * 1f / maxHP) * m_DeltaHPWidth);
        if (needTween)
        {
            DOTween.To(() => lastWidth, (width) =>
            {
                hpSprite.width = width;
            }, newWidth, m_HPTweenDuration);
        }
        else
        {
            hpSprite.width = newWidth;
        }
    }

    /// <summary>
    /// Entry point from the show-battle broadcast. A null or empty battle list closes the panel
    /// instead. Otherwise the fight loop is armed only in the entrance effect's callback, so no
    /// hits play while the panel is still animating in.
    /// </summary>
    private void _OnShowMopBattleUI(MopBattle mopBattle)
    {
        if (mopBattle == null || mopBattle.mopBattleDataList == null || mopBattle.mopBattleDataList.Count == 0)
        {
            ClosePanel();
            return;
        }

        Init(mopBattle);
        OpenPanel();

        m_PanelEffect.Do(0f, false, () =>
        {
            m_StartMopFight = true;
            // The first hit lands one m_StepTime after the effect ends.
            m_FightTime = Time.time + m_StepTime;
            m_FightCount = 0;
        });
    }

    private void _OnCaveRushCompleted()
    {
        //扫荡完奖励,弹出领取奖励提示面板
        Dictionary<int, int> packageDic = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.PackageDic;
        m_CaveRushBottomPanel.m_CaveRushConfirmPanel.Init(string.Empty,
            "恭喜通关",
            "[634037]您已经探索完该区域并获得了以下物品[-]",
            packageDic, m_CaveRushBottomPanel.NormalBack, null, null, "确定", string.Empty,
            ConfirmPanel.BtnPosType.Confirm_Center, null, true, true);
    }

    private float m_FightTime;
    private int m_FightCount;
    private bool m_StartMopFight = false;
    /// <summary>
    /// Drives the fight as a timed loop: each tick past m_FightTime plays entry m_FightCount. With
    /// two entries, ticks one and two play hits. Tick three finds m_FightCount = 3 &gt; 2 and shows
    /// the result, so the banner appears one full step after the last hit.
    /// </summary>
    void Update()
    {
        if (!m_StartMopFight)
        {
            return;
        }
        if (m_FightTime < Time.time)
        {
            if (m_FightCount < m_MopBattle.mopBattleDataList.Count)
            {
                MopBattleData battleData = m_MopBattle.mopBattleDataList[m_FightCount];
                _ShowBattleUI(battleData);
            }
         
            m_FightTime = Time.time + m_StepTime;
            m_FightCount++;

            // Strictly greater, which gives the last hit its own step before the result replaces
            // the fight view.
            if(m_FightCount > m_MopBattle.mopBattleDataList.Count)
            {
                m_StartMopFight = false;
                m_HitAnim.gameObject.SetActive(false);

                // On a win the follow-up coroutine runs on another MonoBehaviour.
                // WaitFor_ContinueMopWhenSucceed calls ClosePanel and then keeps waiting, and a
                // coroutine on this deactivated object would stop there.
                if(m_MopBattle.isSucceed)
                {
                    _ShowBattleResultUI(true);
                    Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_SUCCEED.ToString(), m_MopBattle.pathIndex);
                    
                    //自动继续扫荡
                    CaveRushMopUtils.Instance.TestGlobalMonoBehaviour.StartCoroutine(WaitFor_ContinueMopWhenSucceed(m_DelayShowRewardsTime, m_DelayContinueMopWhenSucceed, m_MopBattle.isFakerPlayer));
                }
                else
                {
                    // The loss coroutines can run on this object because the panel is only closed
                    // after their last wait.
                    _ShowBattleResultUI(false);
                    //显示敌人状态
                    StartCoroutine(WaitFor_ShowEnemyInfoUI(m_DelayShowEnemyInfoTime));
                }
                
            }
        }
    }

    /// <summary>
    /// Replaces the fight and banner views with an enemy summary. Remaining HP comes from the last
    /// list entry that hit the enemy, scanning backward, and stays 0 if no entry did. With 30 of
    /// 120 HP left the label reads 25% and the bar uses the same ratio.
    /// </summary>
    private void ShowEnemyInfoUI()
    {
        //隐藏基础显示面板
        m_BattleUIRoot.SetActive(false);
        m_BattleResultRoot.SetActive(false);
        m_EnemyResultInfoRoot.SetActive(true);

        //显示敌人状态
        string enemyName = DataManager.CharacterData.Object(m_MopBattle.enemyID).Name;
        long maxHP = m_MopBattle.enemyMaxHPValue;
        int zdl = m_MopBattle.enemyZDLValue;
        long surviveHP = 0;
        for(int i = m_MopBattle.mopBattleDataList.Count - 1; i >= 0; i--)
        {
            if(m_MopBattle.mopBattleDataList[i].m_MopBeatRoleType == MopBeatRole.Enemy)
            {
                surviveHP = m_MopBattle.mopBattleDataList[i].m_CurHP;
                break;
            }
        }
        int percent = Mathf.RoundToInt((surviveHP * 1f / maxHP) * 100);
        m_EnemyResultCard.Init(DataManager.CharacterData.Object(m_MopBattle.enemyID), 1, 0, 0, 0);
        m_EnemyResultCard.CardLevelSprite.gameObject.SetActive(false);
        m_EnemyResultCard.CardStepLvLbl.gameObject.SetActive(false);
        m_EnemyResultNameLbl.text = enemyName;
        m_EnemyResultHPValueLbl.text = string.Format("{0}%", percent);
        m_EnemyResultZDLLbl.text = zdl.ToString();
        _UpdateHPSprite(m_EnemyResultHPResultSprite, surviveHP, maxHP, false);
    }

    /// <summary>
    /// After waitTime, shows the enemy summary unless the opponent is a fake player. It then waits
    /// m_ShowEnenyInfoDuration, or m_FakeFailedContinueDelayTime for a fake player, before the
    /// failure flow.
    /// </summary>
    private IEnumerator WaitFor_ShowEnemyInfoUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        //对手是假玩家时不显示界面 直接继续
        if(!m_MopBattle.isFakerPlayer)
        {
            //显示界面后 再继续
            ShowEnemyInfoUI();
        }       

        float continueDelayTime = m_MopBattle.isFakerPlayer ? m_FakeFailedContinueDelayTime : m_ShowEnenyInfoDuration;
        StartCoroutine(WaitFor_ContinueMopWhenFailed(continueDelayTime));
    }

    /// <summary>
    /// Decides how a lost fight continues. If GetNextMopXiaKe returns 0, the panel closes, the
    /// game-over panel is requested and mopping ends. Otherwise the next hero is put into battle
    /// after the refresh broadcast. Outside mopping that is all. During mopping, the change's
    /// callback either retries this path's fight or, against a fake player, resumes exploring.
    /// </summary>
    private IEnumerator WaitFor_ContinueMopWhenFailed(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        int nextXiaKeID = CaveRushMopUtils.Instance.GetNextMopXiaKe();
        if (nextXiaKeID == 0)
        {
            ClosePanel();

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_OPEN_GAME_OVER_PANEL.ToString());
            CaveRushMopUtils.Instance.EndMopping(); 
            yield break;
        }
        else
        {
            List<int> xiaKeIDList = new List<int>();
            xiaKeIDList.Add(nextXiaKeID);

            //刷新状态
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CAVE_RUSH_REFRESH_WHEN_MOP_FAILED.ToString(), m_MopBattle.pathIndex);
            ClosePanel();

            //非扫荡状态下更换出战
            if (!CaveRushMopUtils.Instance.IsMopping)
            {
                CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(xiaKeIDList);
                yield break;
            }

            //如果不是假玩家 则直接应战
            if (!m_MopBattle.isFakerPlayer)
            {
                CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(xiaKeIDList, () =>
                {
                    _ContinueMopWhenFailed(nextXiaKeID);
                });
            }
            else
            {
                CaveRushReqUtils.Instance.ReqCaveRushChangeOnBattleXiaKe(xiaKeIDList, () =>
                {
                    CaveRushMopUtils.Instance.ContinueExplore();
                });

                HudTips.Instance.PlayTip(string.Format("一阵刀光剑影后，你已体力不支，[A12828]{0}[-]早已不见", m_MopBattle.FakePlayerName));
            }            
        }
    }

    /// <summary>
    /// Retries the fight on the same path with the new hero only when ReqCaveRushUseMopCoin returns
    /// true; otherwise the panel just closes.
    /// </summary>
    private void _ContinueMopWhenFailed(int nextXiaKeID)
    {
        //查看是否药物足够
        if (CaveRushReqUtils.Instance.ReqCaveRushUseMopCoin())
        {
            CaveRushReqUtils.Instance.ReqCaveRushMopBattle(m_MopBattle.pathIndex, nextXiaKeID);
        }
        else
        {
            ClosePanel();
        }
    }

    /// <summary>
    /// Closes the panel after delayRewards and broadcasts the reward panel with the stored mop
    /// rewards, adding a tip for fake players. After delayContinue it resumes exploring only if
    /// mopping is still active, so a stop during the wait ends the chain.
    /// </summary>
    private IEnumerator WaitFor_ContinueMopWhenSucceed(float delayRewards, float delayContinue, bool isFakePlayer = false)
    {
        yield return new WaitForSeconds(delayRewards);
        ClosePanel();

        List<NewItemStruct> itemList = CaveRushReqUtils.Instance.m_MopRewardsList;
        CaveRewardPanelStruct panelStruct = new CaveRewardPanelStruct()
        {
            itemsList = itemList,
            titleIndex = 0,
            hasFlyEffect = true,
            closeCallback = null,
        };

        Broadcast.BroadcastMsg.Instance.Broadcast<CaveRewardPanelStruct>(MSG_HUD.CAVE_RUSH_OPEN_CAVE_REWARD_PANEL.ToString(), panelStruct);

        if (isFakePlayer)
            HudTips.Instance.PlayTip(string.Format("你已经击退玩家[A12828]{0}[-]并获得额外奖励", m_MopBattle.FakePlayerName));

        yield return new WaitForSeconds(delayContinue);
        if (CaveRushMopUtils.Instance.IsMopping)
        {
            CaveRushMopUtils.Instance.ContinueExplore();
        }
    }

    /// <summary>
    /// Switches to the result view and shows only the matching banner, which starts at 2.7 times
    /// size and shrinks to normal over 0.16 seconds.
    /// </summary>
    private void _ShowBattleResultUI(bool isSucceed)
    {
        m_BattleUIRoot.SetActive(false);
        m_BattleResultRoot.SetActive(true);

        GameObject subObj = isSucceed ? m_SucceedObj : m_FailedObj;
        m_SucceedObj.SetActive(isSucceed);
        m_FailedObj.SetActive(!isSucceed);

        subObj.transform.localScale = new Vector3(2.7f,2.7f,2.7f);
        subObj.transform.DOScale(Vector3.one, 0.16f);

        //扫荡完成音效
        AudioManager.PlaySound(AudioManager.MopCompletePath, 0.1f);
    }

    /// <summary>
    /// Plays one step. Every step shakes the UI camera; then the hit effect moves onto whichever
    /// card m_MopBeatRoleType names, and that side's bar tweens to m_CurHP. Only hits on the hero
    /// broadcast the red flash.
    /// </summary>
    private void _ShowBattleUI(MopBattleData battleData)
    {
        //扫荡碰撞屏幕震动
        UICamera.mainCamera.DOShakePosition(m_CameraShakeDuration, strength: 10, vibrato: 10, randomness: 90f);
        //侠客被攻击
        if(battleData.m_MopBeatRoleType == MopBeatRole.XiaKe)
        {
            if(!m_HitAnim.gameObject.activeSelf)
            {
                m_HitAnim.gameObject.SetActive(true);
            }
            m_HitAnim.transform.position = m_XiaKeCard.transform.position;
            m_HitAnim.Play();

            //扫荡碰撞音效
            AudioManager.PlaySound(AudioManager.CaveRushSaoDanDa_2, 0.1f);

            _UpdateHPSprite(m_XiaKeHPSprite, battleData.m_CurHP, m_MopBattle.xiaKeMaxHPValue);

            //扫荡碰撞屏幕闪烁
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CAVE_RUSH_PLAY_FLASH_RED.ToString(), 1);
        }
        else
        {
            //打击敌人
            if (!m_HitAnim.gameObject.activeSelf)
            {
                m_HitAnim.gameObject.SetActive(true);
            }
            m_HitAnim.transform.position = m_EnemyCard.transform.position;
            m_HitAnim.Play();

            //扫荡碰撞音效
            AudioManager.PlaySound(AudioManager.CaveRushSaoDanDa_1, 0.1f);

            _UpdateHPSprite(m_EnemyHPSprite, battleData.m_CurHP, m_MopBattle.enemyMaxHPValue);
        }
    }

    /// <summary>
    /// Activates the panel and restores the fighting layout, hiding the hit effect, result banner
    /// and enemy summary that a previous battle may have left on.
    /// </summary>
    public void OpenPanel()
    {
        CachedGameObject.SetActive(true);

        m_HitAnim.gameObject.SetActive(false);
        m_BattleResultRoot.SetActive(false);
        m_EnemyResultInfoRoot.SetActive(false);
        m_BattleUIRoot.SetActive(true);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Generic delayed call: waits waitTime, then runs delayAction if it is not null.
    /// </summary>
    public IEnumerator WaitTime_Do(float waitTime, Action delayAction)
    {
        yield return new WaitForSeconds(waitTime);

        if (delayAction != null)
        {
            delayAction();
        }
    }
}
