/*
 * Shows one accessory's awakening screen and runs the awaken action. SetData stores the accessory
 * and calls UpdateUI, which reloads the latest save data and fills the icons, star text, material
 * slots, stat labels and cost labels. It also caches _CurAwakeData and _NextAwakeData, which
 * AccessoryAwake and SetLabelValue read later. AccessoryAwake checks materials, bag item 4350 and
 * silver, plays the effect matching the material count, sends the request and locks Collider2D.
 * OnAwakeFxEndSuccess then unlocks it, plays the stat animations, refreshes the UI and opens the
 * up-star panel whenever a whole star is reached.
 */
using Broadcast;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq.Expressions;
using Newtonsoft.Json;

public class AccessoryJueXingPanel : MonoBehaviour
{
    /// <summary>
    /// Save record of the shown accessory; UpdateUI and AccessoryAwake replace it by InstanceID
    /// from the proxy dictionary, so only its InstanceID has to stay valid between calls.
    /// </summary>
    private AccessorySavaInfo _AccessoryData;
    /// <summary>
    /// Awake table row for the current AwakeLevel; its AccessoryConsume, AwakeStoneConsume and
    /// CoinConsume drive both the cost display and the checks in AccessoryAwake.
    /// </summary>
    private AccessoryAwakeData _CurAwakeData;
    /// <summary>
    /// Row after the current one, or null when the accessory is at its max StarGrade; SetLabelValue
    /// shows "--" for next values when this is null.
    /// </summary>
    private AccessoryAwakeData _NextAwakeData;
    /// <summary>
    /// Disabled while an awaken request and its effect are running, and re-enabled in
    /// OnAwakeFxEndSuccess.
    /// </summary>
    public BoxCollider2D Collider2D;
    public Transform AccessoryRoot;
    public Transform CaiLiaoRoot;
    public UILabel StarLevel;
    public UILabel AwakeXiaoGuoLabel;
    public UILabel CurDescLabel;
    public UILabel NextDescLabel;

    public UI2DSprite AwakePropertyIcon1;
    public UI2DSprite AwakePropertyIcon2;
    public UILabel AwakePropertyLabel1;
    public UILabel AwakePropertyLabel1Next;
    public UILabel AwakePropertyLabel2;
    public UILabel AwakePropertyLabel2Next;

    public UILabel AwakeStoneCost;
    public UILabel SliverCost;

    /// <summary>
    /// Only one of Path2, Path3 and Path4 is active at a time, chosen by how many materials the
    /// current row consumes.
    /// </summary>
    public GameObject Path2;
    public GameObject Path3;
    public GameObject Path4;

    /// <summary>
    /// Indexed by material count in AccessoryAwake: entry 0 for two materials, 1 for three, 2 for
    /// four.
    /// </summary>
    [SerializeField]
    public List<GameObject> FxList;

    /// <summary>
    /// Entry 0 and entry 1 are played by OnAwakeFxEndSuccess according to GetFxRule.
    /// </summary>
    [SerializeField]
    public List<Animation> AniList;
    public ParticleSystem FxIcon;
    public RedPoint RedPointJueXing;
    public AccessoryUpStarPanel _AccessoryUpStarPanel;


    /// <summary>
    /// Hides any leftover effect before the UI is refilled, so reopening the panel does not show
    /// effects from an earlier awaken.
    /// </summary>
    public void SetData(AccessorySavaInfo _data)
    {
        _AccessoryData = _data;
        HideFx();
        UpdateUI();
    }

    public void Init()
    {
        for (int i = 0; i < AniList.Count; i++)
        {
            AniList[i].gameObject.SetActive(false);
        }
    }

    private void HideFx()
    {
        FxIcon.gameObject.SetActive(false);
        for (int i = 0; i < FxList.Count; i++)
        {
            FxList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the whole panel from fresh data; both child roots are cleared first, so calling it
    /// repeatedly does not stack item copies.
    /// </summary>
    public void UpdateUI()
    {
        _AccessoryData = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        AccessoryRoot.DestroyAllChild();
        CaiLiaoRoot.DestroyAllChild();
        AccessoryItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        item.transform.parent = AccessoryRoot;
        item.m_alignment = AlignMentType.OnlyPicAndNum;
        item.transform.localScale = Vector3.one * 1.5f;
        item.transform.localPosition = Vector3.zero;
        item.Collider2D.enabled = false;
        // The refine level passed to the item is computed from CurExp and the accessory id rather
        // than stored on the save record.
        item.Init(_AccessoryData, ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID), false, true);

        // AwakeLevel packs star and grade as tens and units: 23 shows as "2星3品".
        StarLevel.text = _AccessoryData.AwakeLevel / 10 + "星" + _AccessoryData.AwakeLevel % 10 + "品";

        RedPointManager.Instance.SetRedPoint(RedPointJueXing, RedPointType.饰品_可觉醒, _AccessoryData.InstanceID, 0, 0, 0);
        _CurAwakeData = DataManager.GetAccessoryAwakeDataByStar(_AccessoryData.AwakeLevel);

        // Consumption string is '|'-separated entries, each "id;count"; the entry count selects
        // the path graphic here and the effect in AccessoryAwake.
        string[] AccessoryConsume = _CurAwakeData.AccessoryConsume.Split('|');

        // Counts other than 2, 3 or 4 leave the path objects as they were.
        switch (AccessoryConsume.Length)
        {
            case 2:
                Path2.SetActive(true);
                Path3.SetActive(false);
                Path4.SetActive(false);
                break;
            case 3:
                Path2.SetActive(false);
                Path3.SetActive(true);
                Path4.SetActive(false);
                break;
            case 4:
                Path2.SetActive(false);
                Path3.SetActive(false);
                Path4.SetActive(true);
                break;
        }

        // Two separate step counters, one for slots placed left of centre and one for slots placed
        // right.
        int offecsetX = 0;
        int offsetX_F = 0;

        for (int i = 0; i < AccessoryConsume.Length; i++)
        {
            string[] _consumes = AccessoryConsume[i].Split(';');
            AccessoryItem materialItem = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            materialItem.transform.parent = CaiLiaoRoot;
            materialItem.m_alignment = AlignMentType.OnlyPicAndNum;
            materialItem.transform.localScale = Vector3.one * 1.1f;

            // With an even count, even indexes go left and odd indexes go right, each side
            // stepping outward by 94: for four materials, x is -47, 47, -141, 141.
            if (AccessoryConsume.Length % 2 == 0)
            {
                if ((i + 1) % 2 != 0)
                {
                    materialItem.transform.localPosition = new Vector3(-47 * (offecsetX + 1), 0, 0);
                    offecsetX = offecsetX + 2;
                }
                else
                {
                    materialItem.transform.localPosition = new Vector3(47 * (offsetX_F + 1), 0, 0);
                    offsetX_F = offsetX_F + 2;
                }
            }
            else
            {
                // With an odd count, index 0 is centred, index 1 goes to -100 and every later
                // index to 100, so the layout fits three materials.
                if (i == 0)
                {
                    materialItem.transform.localPosition = new Vector3(0, 0, 0);
                }
                else if (i == 1)
                {
                    materialItem.transform.localPosition = new Vector3(-100, 0, 0);
                }
                else
                {
                    materialItem.transform.localPosition = new Vector3(100, 0, 0);
                }

            }

            // Owned amount comes from the fragment dictionary keyed by material id; a missing key
            // is shown as zero owned.
            if (ProxyAccessoryUser.Instance.GetAccessoryFragmentData().ContainsKey(int.Parse(_consumes[0])))
            {
                materialItem.Init2(int.Parse(_consumes[0]), ProxyAccessoryUser.Instance.GetAccessoryFragmentData()[int.Parse(_consumes[0])], int.Parse(_consumes[1]), true);
            }
            else
            {
                materialItem.Init2(int.Parse(_consumes[0]), 0, int.Parse(_consumes[1]), true);
            }
        }

        CurDescLabel.text = "当前品阶：" + _AccessoryData.AwakeLevel / 10 + "星" + _AccessoryData.AwakeLevel % 10 + "品";

        // At or above the accessory's StarGrade there is no next row, so the next label shows "--"
        // and _NextAwakeData is cleared.
        if (_AccessoryData.AwakeLevel >= DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).StarGrade)
        {
            NextDescLabel.text = "--";
            _NextAwakeData = null;
        }
        else
        {
            _NextAwakeData = DataManager.GetAccessoryAwakeDataById(_CurAwakeData.Id + 1);
            NextDescLabel.text = "下一品阶：" + _NextAwakeData.StarGrade / 10 + "星" + _NextAwakeData.StarGrade % 10 + "品";
        }


        // Rounds up to the next whole star: AwakeLevel 23 gives (33 / 10) * 10 = 30, whose
        // AwakeDescribe is the bonus for reaching 3 stars.
        AccessoryAwakeData _nextstarAwakeData = DataManager.GetAccessoryAwakeDataByStar((_AccessoryData.AwakeLevel + 10) / 10 * 10);
        if (_nextstarAwakeData == null || string.IsNullOrEmpty(_nextstarAwakeData.AwakeDescribe))
        {
            AwakeXiaoGuoLabel.text = " ";
        }
        else if (_AccessoryData.AwakeLevel / 10 >= DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).StarGrade / 10)
        {
            AwakeXiaoGuoLabel.text = " ";
        }
        else
        {
            AwakeXiaoGuoLabel.text = "达到" + (_AccessoryData.AwakeLevel / 10 + 1) + "星" + _nextstarAwakeData.AwakeDescribe;
        }

        AccessoryData _data = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        // Each case names the stat the accessory lacks, and the two remaining stats fill the two
        // icon-and-label pairs; with no next row, 0 is passed for the next values.
        switch (CheckAwakeDetail(_data))
        {
            case RefineDetail.NoneAtacck:
                GameObject defenseIcon = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;
                GameObject lifeIcon = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;

                if (_NextAwakeData != null)
                    SetLabelValue(defenseIcon, lifeIcon, _data.AwakeDefenceAddRate, _CurAwakeData.DefenceAdd, _NextAwakeData.DefenceAdd, _data.AwakelHealthAddRate, _CurAwakeData.HealthAdd, _NextAwakeData.HealthAdd);
                else
                    SetLabelValue(defenseIcon, lifeIcon, _data.AwakeDefenceAddRate, _CurAwakeData.DefenceAdd, 0, _data.AwakelHealthAddRate, _CurAwakeData.HealthAdd, 0);

                break;

            case RefineDetail.NoneDefanse:
                GameObject attackIcon = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject lifeIcon1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/lifeIcon") as GameObject;

                if (_NextAwakeData != null)
                    SetLabelValue(attackIcon, lifeIcon1, _data.AwakeAttackAddRate, _CurAwakeData.AttackAdd, _NextAwakeData.AttackAdd, _data.AwakelHealthAddRate, _CurAwakeData.HealthAdd, _NextAwakeData.HealthAdd);
                else
                    SetLabelValue(attackIcon, lifeIcon1, _data.AwakeAttackAddRate, _CurAwakeData.AttackAdd, 0, _data.AwakelHealthAddRate, _CurAwakeData.HealthAdd, 0);
                break;

            case RefineDetail.NoneLife:
                GameObject attackIcon1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/attackIcon") as GameObject;
                GameObject defenseIcon1 = GameRunningData.Instance.Load("Textures/Hud/$HudIcon/defanseIcon") as GameObject;

                if (_NextAwakeData != null)
                    SetLabelValue(attackIcon1, defenseIcon1, _data.AwakeAttackAddRate, _CurAwakeData.AttackAdd, _NextAwakeData.AttackAdd, _data.AwakeDefenceAddRate, _CurAwakeData.DefenceAdd, _NextAwakeData.DefenceAdd);
                else
                    SetLabelValue(attackIcon1, defenseIcon1, _data.AwakeAttackAddRate, _CurAwakeData.AttackAdd, 0, _data.AwakeDefenceAddRate, _CurAwakeData.DefenceAdd, 0);
                break;
        }

        // Labels use colour-prefix markup closed by "[-]"; red marks a shortfall and brown the
        // normal case.
        string red_color = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        string brown_color = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);

        // Bag entry 4350 is compared with AwakeStoneConsume; owned 3 against a cost of 5 shows the
        // 3 in red, followed by "/5" in brown.
        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4350))
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4350] < _CurAwakeData.AwakeStoneConsume)
            {
                AwakeStoneCost.text = string.Format("{3}{0}{1}[-]/{2}[-]",
                    red_color, ProxyUser.Instance.RecLogin.UserInfo.Bag[4350], _CurAwakeData.AwakeStoneConsume, brown_color);
            }
            else
            {
                AwakeStoneCost.text = string.Format("{0}{1}/{2}[-]", brown_color,
                   ProxyUser.Instance.RecLogin.UserInfo.Bag[4350], _CurAwakeData.AwakeStoneConsume);
            }
        }
        else
        {
            // With no 4350 entry in the bag, the owned amount is shown as a red 0.
            AwakeStoneCost.text = string.Format("{0}{3}{1}[-]/{2}[-]", brown_color,
                  0, _CurAwakeData.AwakeStoneConsume, red_color);
        }

        // Silver shows only the cost, turning red when it exceeds the player's silver.
        if (_CurAwakeData.CoinConsume > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            SliverCost.text = string.Format("{0}{1}[-]",
                    red_color, _CurAwakeData.CoinConsume);
        }
        else
        {
            SliverCost.text = string.Format("{0}{1}[-]",
                   brown_color, _CurAwakeData.CoinConsume);
        }
    }

    /// <summary>
    /// Each shown value is rate times the table add, truncated to int: rate 1.5 with add 7 gives
    /// 10. A zero rate shows "--" for both current and next, and a null _NextAwakeData shows "--"
    /// for next.
    /// </summary>
    private void SetLabelValue(GameObject sprite1, GameObject sprite2, float attackRate, int CurAttack, int NextAttack, float defanseRate, int CurDefanse, int NextHealth)
    {
        AccessoryData _data = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);

        AwakePropertyIcon1.sprite2D = sprite1.GetComponent<UI2DSprite>().sprite2D;
        AwakePropertyIcon2.sprite2D = sprite2.GetComponent<UI2DSprite>().sprite2D;

        if (attackRate == 0)
        {
            AwakePropertyLabel1.text = "--";
            AwakePropertyLabel1Next.text = "--";
        }
        else
        {
            AwakePropertyLabel1.text = ((int)(attackRate * CurAttack)).ToString();
            if (_NextAwakeData != null)
            {
                AwakePropertyLabel1Next.text = ((int)(attackRate * NextAttack)).ToString();
            }
            else
            {
                AwakePropertyLabel1Next.text = "--";
            }
        }

        if (defanseRate == 0)
        {
            AwakePropertyLabel2.text = "--";
            AwakePropertyLabel2Next.text = "--";
        }
        else
        {
            AwakePropertyLabel2.text = ((int)(defanseRate * CurDefanse)).ToString();

            if (_NextAwakeData != null)
            {
                AwakePropertyLabel2Next.text = ((int)(defanseRate * NextHealth)).ToString();
            }
            else
            {
                AwakePropertyLabel2Next.text = "--";
            }
        }

    }

    /// <summary>
    /// Checks run in this order, and the first shortfall stops the action: max level, then each
    /// material, then bag item 4350, then silver. A missing material or item opens the get-path HUD
    /// for that id, while missing silver only shows a tip. Relies on _CurAwakeData from the last
    /// UpdateUI.
    /// </summary>
    public void AccessoryAwake()
    {
        // Reloads the save record, so the max-level check uses the current AwakeLevel rather than
        // the one shown when the panel was filled.
        _AccessoryData = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        if (_AccessoryData.AwakeLevel >= DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).StarGrade)
        {
            HudTips.Instance.PlayTip("当前饰品已觉醒到最大等级");
            return;
        }

        string[] _cosumeData = _CurAwakeData.AccessoryConsume.Split('|');

        for (int i = 0; i < _cosumeData.Length; i++)
        {
            string[] _ItemConsume = _cosumeData[i].Split(';');
            if (ProxyAccessoryUser.Instance.GetAccessoryFragmentData().ContainsKey(int.Parse(_ItemConsume[0])))
            {
                if (ProxyAccessoryUser.Instance.GetAccessoryFragmentData()[int.Parse(_ItemConsume[0])] < int.Parse(_ItemConsume[1]))
                {
                    HudGoodsGetPath _hudpath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
                    _hudpath.SetData(int.Parse(_ItemConsume[0]), 0, HudType.HudAccessory);
                    return;
                }
            }
            else
            {
                HudGoodsGetPath _hudpath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
                _hudpath.SetData(int.Parse(_ItemConsume[0]), 0, HudType.HudAccessory);
                return;
            }
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4350))
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4350] < _CurAwakeData.AwakeStoneConsume)
            {
                HudGoodsGetPath _hudpath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
                _hudpath.SetData(4350, 0, HudType.HudAccessory);
                return;
            }
        }
        else
        {
            HudGoodsGetPath _hudpath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
            _hudpath.SetData(4350, 0, HudType.HudAccessory);
            return;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < _CurAwakeData.CoinConsume)
        {
            HudTips.Instance.PlayTip("当前银币不足");
            return;
        }


        // Effect is chosen by material count to match the active path graphic; its end is expected
        // to lead to OnAwakeFxEndSuccess.
        switch (_cosumeData.Length)
        {
            case 2:
                FxList[0].SetActive(true);
                break;
            case 3:
                FxList[1].SetActive(true);
                break;
            case 4:
                FxList[2].SetActive(true);
                break;
        }

        ProxyAccessoryUser.Instance.AwakeAccessory(_AccessoryData.InstanceID);

        AudioManager.PlaySound(AudioManager.AccessoryAwakeProcess);

        // Blocks further presses until OnAwakeFxEndSuccess re-enables the collider.
        Collider2D.enabled = false;
    }

    /// <summary>
    /// Runs after the awaken effect: it swaps the path effects for the icon particle, unlocks
    /// input, plays stat animations and refreshes from the updated save record.
    /// </summary>
    public void OnAwakeFxEndSuccess()
    {
        FxIcon.gameObject.SetActive(true);
        FxIcon.Play(true);

        for (int i = 0; i < FxList.Count; i++)
        {
            FxList[i].gameObject.SetActive(false);
        }


        AccessoryData _data = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);

        Collider2D.enabled = true;

        switch (GetFxRule(_data))
        {
            case 0:
                AniList[0].gameObject.SetActive(true);
                AniList[0].Play();
                break;
            case 1:
                AniList[1].gameObject.SetActive(true);
                AniList[1].Play();
                break;
            case 2:
                AniList[0].gameObject.SetActive(true);
                AniList[0].Play();
                AniList[1].gameObject.SetActive(true);
                AniList[1].Play();
                break;
        }

        // UpdateUI must run before the check below, because it replaces _AccessoryData with the
        // record that holds the new AwakeLevel.
        UpdateUI();

        // A units digit of 0 means a new whole star was just reached, for example 29 to 30, which
        // opens the up-star panel with its own sound.
        if (_AccessoryData.AwakeLevel % 10 == 0)
        {
            _AccessoryUpStarPanel.gameObject.SetActive(true);
            _AccessoryUpStarPanel.SetData(_AccessoryData);
            AudioManager.PlaySound(AudioManager.AccessoryAwakeUp);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.AccessoryAwake);
        }

    }

    public void OnAwakeSuccess(int _id)
    {

    }

    /// <summary>
    /// Returns 1 when attack and defence rates are both zero, 0 when health is zero and exactly one
    /// of attack or defence is zero, and 2 in every other case. OnAwakeFxEndSuccess plays
    /// AniList[0] for 0, AniList[1] for 1 and both for 2.
    /// </summary>
    private int GetFxRule(AccessoryData _data)
    {
        if (_data.AwakeAttackAddRate == 0)
        {
            if (_data.AwakeDefenceAddRate == 0)
            {
                return 1;
            }
            else
            if (_data.AwakelHealthAddRate == 0)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }
        else
        if (_data.AwakeDefenceAddRate == 0)
        {
            if (_data.AwakeAttackAddRate == 0)
            {
                return 1;
            }
            else
            if (_data.AwakelHealthAddRate == 0)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }
        else
        {
            if (_data.AwakelHealthAddRate == 0)
            {
                if (_data.AwakeAttackAddRate == 0)
                {
                    return 1;
                }
                else
                if (_data.AwakeDefenceAddRate == 0)
                {
                    return 0;
                }
                else
                {
                    return 2;
                }
            }
        }

        return 2;
    }


    /// <summary>
    /// Only the first zero rate found is reported, checking attack and then defence; if neither is
    /// zero, health is assumed to be the missing stat.
    /// </summary>
    private RefineDetail CheckAwakeDetail(AccessoryData _data)
    {
        if (_data.AwakeAttackAddRate == 0)
        {
            return RefineDetail.NoneAtacck;
        }
        else
      if (_data.AwakeDefenceAddRate == 0)
        {
            return RefineDetail.NoneDefanse;
        }
        else
        {
            return RefineDetail.NoneLife;
        }
    }
}
