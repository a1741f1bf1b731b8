/*
 * Shows an accessory beside the version it will evolve into, with the material and money costs and
 * the attack, defence and life gains, and runs the evolution when confirmed. SetData loads the
 * saved record and its revolution entry, then UpdateUI rebuilds the display from those cached
 * fields. Invoke_JingJie checks eligibility, material count and money in that order, stopping at
 * the first failure, before asking the proxy to evolve and showing FxList. OnAwakeFxEndSuccess
 * swaps FxList for FxIcon, and the panel hides itself once FxIcon's duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccessoryJingJiePanel : MonoBehaviour
{
    public Transform AccessoryRoot;
    public Transform CaiLiaoRoot1;
    public Transform CaiLiaoRoot2;
    public PanelEffect PanelEffect;
    public UILabel AtacckLabal;
    public UILabel DenfanseLabal;
    public UILabel LifeLabal;
    public UILabel SliverCost;
    public GameObject Path2;
    [SerializeField]
    public GameObject FxList;
    public ParticleSystem FxIcon;
    /// <summary>
    /// _curId is the dictionary key given to SetData and later passed to AccessoryJingJie, while
    /// the next two fields hold its record and revolution entry.
    /// </summary>
    int _curId;
    AccessorySavaInfo _AccessoryData;
    AccessroyRevolution _AccessroyRevolutionData;
    public void SetData(int _id)
    {
        PanelEffect.Do(0, false, null, true, false);
        // Hiding FxList here keeps an effect left on from an earlier evolution from showing when
        // the panel opens again.
        FxList.gameObject.SetActive(false);
        _curId = _id;
        // The indexer throws KeyNotFoundException if the id is not in AccessorysDic, so callers
        // must pass an existing key.
        _AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        _AccessroyRevolutionData = DataManager.GetAccessroyRevolutionByAssociatedId(_AccessoryData.AccessoryID);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Clearing the roots first makes repeated calls replace the three items instead of
        // stacking more.
        TransformExtension.DestroyAllChild(AccessoryRoot);
        TransformExtension.DestroyAllChild(CaiLiaoRoot1);
        TransformExtension.DestroyAllChild(CaiLiaoRoot2);

        AccessoryItem item = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        item.transform.parent = CaiLiaoRoot1;
        item.m_alignment = AlignMentType.AccessoryJingJieItem;
        item.transform.localScale = Vector3.one * 1.5f;
        item.transform.localPosition = Vector3.zero;
        item.Collider2D.enabled = false;
        item.Init(_AccessoryData, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID));

        // The preview record copies awake level, experience and the three potentials and swaps
        // only the accessory ID for the revolution ID, so the refine level recomputed below can
        // differ for the same experience.
        AccessorySavaInfo Newinfo = new AccessorySavaInfo();
        Newinfo.AwakeLevel = _AccessoryData.AwakeLevel;
        Newinfo.CurExp = _AccessoryData.CurExp;
        Newinfo.AccessoryID = _AccessroyRevolutionData.ID;
        Newinfo.AttackPotential = _AccessoryData.AttackPotential;
        Newinfo.DefensePotential = _AccessoryData.DefensePotential;
        Newinfo.HpPotential = _AccessoryData.HpPotential;
        AccessoryItem evolvedItem = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        evolvedItem.transform.parent = AccessoryRoot;
        evolvedItem.m_alignment = AlignMentType.AccessoryJingJieItem;
        evolvedItem.transform.localScale = Vector3.one * 1.8f;
        evolvedItem.transform.localPosition = Vector3.zero;
        evolvedItem.Collider2D.enabled = false;
        evolvedItem.Init(Newinfo, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)Newinfo.CurExp, Newinfo.AccessoryID));

        // EvolveResource is read as "itemId;count". Fewer than two parts or non-numeric text makes
        // the indexing or int.Parse throw.
        string[] strs = _AccessroyRevolutionData.EvolveResource.Split(';');

        AccessoryItem materialItem = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        materialItem.transform.parent = CaiLiaoRoot2;
        materialItem.m_alignment = AlignMentType.OnlyPicAndNum;
        materialItem.transform.localScale = Vector3.one * 1.5f;
        materialItem.transform.localPosition = Vector3.zero;
        materialItem.Init2(int.Parse(strs[0]), Common.GetItemNumber(int.Parse(strs[0])), int.Parse(strs[1]));

        SliverCost.text = _AccessroyRevolutionData.CostMoney.ToString();

        AccessoryData ed = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        AccessoryAwakeData aad = DataManager.GetAccessoryAwakeDataByStar(_AccessoryData.AwakeLevel);
        int lv = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID);
        // Each stat is base + (int)(level add * level rate * (1 + refine add)) + potential *
        // (int)ratio + (int)(awake rate * awake add). For example, base 100 with add 10, rate 2
        // and refine 0.5 gives 30, potential 3 with ratio 5 gives 15, and awake 4 * 2.5 gives 10,
        // for a total of 155. Each cast truncates its own part.
        int AttackBefore = ed.BasicsAttack + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lv).AttackAdd * ed.LevelAttackAddRate * (1f + aad.AccessoryRefineAdd)) + (_AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI)) + (int)((float)ed.AwakeAttackAddRate * aad.AttackAdd);
        int DefenceBefore = ed.BasicsDefence + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lv).DefenceAdd * ed.LevelDefenceAddRate * (1f + aad.AccessoryRefineAdd)) + (_AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI)) + (int)((float)ed.AwakeDefenceAddRate * aad.DefenceAdd);
        int LifeBefore = ed.BasicsHealth + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lv).HealthAdd * ed.LevelHealthAddRate * (1f + aad.AccessoryRefineAdd)) + (_AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI)) + (int)((float)ed.AwakelHealthAddRate * aad.HealthAdd);

        AccessoryData ef = DataManager.GetAccessoryDataById(Newinfo.AccessoryID);
        AccessoryAwakeData aaf = DataManager.GetAccessoryAwakeDataByStar(Newinfo.AwakeLevel);
        int lf = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)Newinfo.CurExp, Newinfo.AccessoryID);
        // The same formula runs on the evolved record, so the shown gains come only from the new
        // accessory ID and its refine level.
        int AttackAfter = ef.BasicsAttack + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lf).AttackAdd * ef.LevelAttackAddRate * (1f + aaf.AccessoryRefineAdd)) + (Newinfo.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI)) + (int)((float)ef.AwakeAttackAddRate * aaf.AttackAdd);
        int DefenceAfter = ef.BasicsDefence + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lf).DefenceAdd * ef.LevelDefenceAddRate * (1f + aaf.AccessoryRefineAdd)) + (Newinfo.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI)) + (int)((float)ef.AwakeDefenceAddRate * aaf.DefenceAdd);
        int LifeAfter = ef.BasicsHealth + (int)(DataManager.GetAccessoryUpgradeDataByLevel(lf).HealthAdd * ef.LevelHealthAddRate * (1f + aaf.AccessoryRefineAdd)) + (Newinfo.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI)) + (int)((float)ef.AwakelHealthAddRate * aaf.HealthAdd);

        AtacckLabal.text = "+" + (AttackAfter - AttackBefore).ToString();
        DenfanseLabal.text = "+" + (DefenceAfter - DefenceBefore).ToString();
        LifeLabal.text = "+" + (LifeAfter - LifeBefore).ToString();
    }

    public void Invoke_JingJie()
    {

        // The first failing check returns before anything is sent to the proxy.
        if (!Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(_AccessoryData.AccessoryID))
        {
            return;
        }

        string[] strs = _AccessroyRevolutionData.EvolveResource.Split(';');
        if (Common.GetItemNumber(int.Parse(strs[0])) < int.Parse(strs[1]))
        {
            // Too little material opens HudGoodsGetPath for the material item ID instead of
            // evolving.
            HudGoodsGetPath hud = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
            hud.SetData(int.Parse(strs[0]), 0, HudType.HudAccessory);
            return;
        }
        // Item number 2 is compared with CostMoney, and a lower count shows a tip and stops.
        if (Common.GetItemNumber(2) < _AccessroyRevolutionData.CostMoney)
        {
            HudTips.Instance.PlayTip("银币不足");
            return;
        }

        // The stored key, not the accessory ID, goes to the proxy. FxList stays on until
        // OnAwakeFxEndSuccess hides it.
        Singleton<ProxyAccessoryUser>.Instance.AccessoryJingJie(_curId);
        FxList.SetActive(true);
    }

    public void OnAwakeFxEndSuccess()
    {
        FxIcon.gameObject.SetActive(true);
        FxIcon.Play(true);
        FxList.SetActive(false);
        // Closing waits for FxIcon's full duration so the icon effect can finish first.
        StartCoroutine(Wait(FxIcon.duration));
    }

    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        Invoke_Close();
    }

    public void Invoke_Close()
    {
        // Deactivating the GameObject also stops coroutines running on this component.
        gameObject.SetActive(false);
    }
}
