/*
 * Shows the boss of the current cave rush layer. Init reads the layer config and the saved boss
 * HP, then fills the card, name, power label and HP bar. It then plays an intro of an animation, a
 * sound and a camera shake before revealing the boss. CaveRushMopUtils' m_IsBossShow is cleared at
 * Init and set true one second after the shake ends, marking the end of the intro. Clicking the
 * boss broadcasts its data.
 */
using UnityEngine;
using System.Collections;
using Broadcast;
using DG.Tweening;

public class CaveRushBossPanel : MonoBehaviour
{
    #region Private_Fields
    private CaveRushEnemyData m_BossData;
    #endregion

    #region UI_Components
    public UILabel m_NameLbl;
    public UILabel m_ZDLLbl;
    public UI2DSprite m_BossHPSprite;
    public Transform m_BossPosTrans;
    public HeroCard m_BossCard;

    public Transform m_BossShowAnimRoot;
    public GameObject m_BossRoot;
    public Animator m_QiangDiAnim;

    public float m_CameraShakeDuration = 1.3f;
    public float m_CamShakeStrength = 12f;
    public int m_CamShakeVibrato = 15;

    public Card BossCard;
    #endregion

    #region CommMethod
    public void TestAnim()
    {
        m_BossShowAnimRoot.gameObject.SetActive(true);
        // The intro animation state starts one frame after its root is activated, played from
        // normalized time 0.
        StartCoroutine(WaitFrame_Do(1, () =>
        {
            m_QiangDiAnim.Play("qiangdilaixi", 0, 0f);
        }));

        AudioManager.PlaySound(AudioManager.CaveRushQiangDi, 0.1f, 1f);

        UICamera.mainCamera.DOShakePosition(m_CameraShakeDuration, m_CamShakeStrength, m_CamShakeVibrato,
            90f, true).OnComplete(() =>
            {
                m_BossShowAnimRoot.gameObject.SetActive(false);
                m_BossRoot.SetActive(true);

                // The delayed flag is only scheduled while the panel is active in the hierarchy,
                // since a coroutine cannot start on an inactive object. If the panel was closed
                // during the shake, m_IsBossShow stays false.
                if (CachedGameObject.activeInHierarchy)
                {
                    StartCoroutine(WaitFor_DelayAction(1f, () =>
                    {
                        Singleton<CaveRushMopUtils>.Instance.m_IsBossShow = true;
                    }));
                }
            });
    }
    #endregion

    #region CommMethod
    IEnumerator WaitFor_DelayAction(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Yields frameCount times before running the action; with 1 the action runs on the next frame.
    /// </summary>
    IEnumerator WaitFrame_Do(int frameCount, System.Action action)
    {
        while (frameCount-- > 0)
        {
            yield return null;
        }

        if (action != null)
        {
            action();
        }
    }

    #endregion

    #region Cached_Components
    GameObject m_CachedGameObject;
    #endregion

    #region Public_Fields
    public GameObject CachedGameObject
    {
        get { return m_CachedGameObject ?? (m_CachedGameObject = gameObject); }
    }
    #endregion

    #region Init
    public void Init1()
    {
    }

    public void Init()
    {
        CaveRushData data = DataManager.CaveRushData.GetObject((int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer);

        int bossWaveID = data.BossWaveID;

        // If the layer has no boss wave, or the boss is already at 0 HP, the panel is hidden and
        // the intro is skipped.
        if (bossWaveID == 0 || ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP == 0)
        {
            ClosePanel();
            return;
        }

        m_BossData = CaveRushUtils.GetBossConfigBattleInfo(-1);
        m_BossData.CurHP = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP;

        m_BossCard.Init(false);
        _UpdateUI();

        OpenPanel();

        // The boss stays hidden until the intro's camera shake completes.
        m_BossRoot.SetActive(false);

        TestAnim();

        Singleton<CaveRushMopUtils>.Instance.m_IsBossShow = false;
    }

    private void _UpdateUI()
    {
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = m_BossData.m_CharacterID;
        cardInfo.CardStar = 0;
        cardInfo.WeaponId = 0;
        cardInfo.SkinId = 0;

        m_BossCard.UpdateUI(cardInfo, false,
          57,
          "UI", false, true, false, false);

        CharacterData charaData = DataManager.CharacterData.GetObject(m_BossData.m_CharacterID);
        m_NameLbl.text = Common.GetNameByIp(charaData.Name);

        m_ZDLLbl.text = m_BossData.m_RecZDL.ToString();

        if(BossCard != null)
        {
            BossCard.Init(charaData, 1, 0, 0, 0);
            BossCard.CardLevelSprite.gameObject.SetActive(false);
            BossCard.CardStepLvLbl.gameObject.SetActive(false);
        }

        _UpdateBossHP();
    }

    int m_MinHPWidth = 24;
    int m_DeltaHPWidth = 125;
    /// <summary>
    /// Bar width is 24 plus the HP fraction of 125, rounded: 400 of 1000 HP gives 24 + 50 = 74,
    /// full HP gives 149 and zero HP gives the minimum of 24. The float cast keeps the division
    /// from truncating.
    /// </summary>
    public void _UpdateBossHP()
    {
        int width = m_MinHPWidth + Mathf.RoundToInt((float)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP / m_BossData.MaxHP * m_DeltaHPWidth);
        
        m_BossHPSprite.width = width;
    }

    public void OpenPanel()
    {
        CachedGameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }
    #endregion

    #region Invoke_Methods
    public void Invoke_ClickBoss()
    {
        BroadcastMsg.Instance.Broadcast<CaveRushEnemyData, int>(MSG_HUD.CAVE_RUSH_CLICK_ENEMY.ToString(), m_BossData, -1);
    }
    #endregion
}
