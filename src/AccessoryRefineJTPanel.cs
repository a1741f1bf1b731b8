/*
 * Shows the refine-mastery tier reached by the equipped accessories and the tier after it. SetData
 * takes the equipped list, finds the current level, and fills the current and next attack,
 * defence, health and bonus labels plus the target refine level. It then sorts the list by
 * accessory type and lays out one bar per accessory, each told the target level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AccessoryRefineJTPanel : MonoBehaviour {

    /// <summary>
    /// Level from GetCurRefineGongMinLevel over the equipped list; 0 and the static max value are
    /// handled as special cases.
    /// </summary>
    private int CurLevel;

    public Transform ItemRoot;

    public UILabel Title;
    public UILabel CurLabel;
    public UILabel NextLabel;
    public UILabel Tip;

    public UILabel CurAttackLabel;
    public UILabel NextAttackLabel;
    public UILabel CurDefanseLabel;
    public UILabel NextDefanseLabel;
    public UILabel CurHealthLabel;
    public UILabel NextHealthLabel;
    public UILabel CurZengLabel;
    public UILabel NextZengLabel;

    private const string defaultAttrStr = "--";

    public void SetData()
    {
        List<AccessorySavaInfo> _List = ProxyAccessoryUser.Instance.GetEquipAccessorysData();

        CurLevel = ProxyAccessoryUser.Instance.GetCurRefineGongMinLevel(_List);

        int _tempLevel = 0;
        MartialData _curData = null;
        MartialData _nextData = null;
        // At level 0 every current value shows "0", and the next tier is the row after the level-0
        // row.
        if (CurLevel == 0)
        {
            _nextData = DataManager.GetMartialDataById(DataManager.GetMartialDataByLevel(CurLevel, MartialType.JingLian).Id + 1);
            SetString("0", "0", "0", _nextData.AttackAdd.ToString(), _nextData.DefenceAdd.ToString(), _nextData.HealthAdd.ToString(), "0", _nextData.DamageAdd.ToString());
            NextLabel.text = "精炼精通" + _nextData.Id + "级";
            Tip.text = "(全部装备精炼到" + _nextData.MartislGrade + "级)";
            _tempLevel = _nextData.MartislGrade;
        }
        else
        {
            _curData = DataManager.GetMartialDataByLevel(CurLevel, MartialType.JingLian);
            //最大等级
            if (CurLevel == (int)Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_ZDLDAMAGEMODIFYFACTOR))
            {
                SetString(_curData.AttackAdd.ToString(), _curData.DefenceAdd.ToString(), _curData.HealthAdd.ToString(), defaultAttrStr, defaultAttrStr, defaultAttrStr, _curData.DamageAdd.ToString(), defaultAttrStr);
                NextLabel.text = defaultAttrStr;
                Tip.text = " ";
                _tempLevel = CurLevel;
            }
            else
            {
                _nextData = DataManager.GetMartialDataById(DataManager.GetMartialDataByLevel(CurLevel, MartialType.JingLian).Id + 1);
                SetString(_curData.AttackAdd.ToString(), _curData.DefenceAdd.ToString(), _curData.HealthAdd.ToString(), _nextData.AttackAdd.ToString(), _nextData.DefenceAdd.ToString(), _nextData.HealthAdd.ToString(), _curData.DamageAdd.ToString(), _nextData.DamageAdd.ToString());
                NextLabel.text = "精炼精通" + _nextData.Id + "级";
                Tip.text = "(全部装备精炼到" + _nextData.MartislGrade + "级)";
                _tempLevel = _nextData.MartislGrade;
            }

        }

        // Title and current label both use the row id for CurLevel, not CurLevel itself.
        Title.text = "精炼精通" + DataManager.GetMartialDataByLevel(CurLevel, MartialType.JingLian).Id + "级";

        CurLabel.text = "精炼精通" + DataManager.GetMartialDataByLevel(CurLevel, MartialType.JingLian).Id.ToString() + "级";

        // Sorts the list in place before the bars are created, so bar order follows accessory
        // type.
        OrderInfoList(_List);

        ItemRoot.DestroyAllChild();
        for (int i = 0; i < _List.Count; i++)
        {
            AccessoryBarItem AlreadyPic = UnityEngine.Object.Instantiate(PrefabLoader.Instance.AccessoryBarPrefab);
            AlreadyPic.transform.parent = ItemRoot;
            // Three columns 215.5 apart and rows 86 apart; i = 4 lands at (215.5, -86).
            AlreadyPic.transform.localPosition = new Vector3((i % 3) * 215.5f, -(i / 3) * 86, 0);
            AlreadyPic.transform.localScale = Vector3.one * 1f;
            AlreadyPic.InitRefine(_List[i], _tempLevel);

        }
    }

    private void SetString(string curAtk, string curDfs, string curHth, string nextAtk, string nextDfs, string nextHth, string curZeng, string nextZeng)
    {
        CurAttackLabel.text = curAtk;
        CurDefanseLabel.text = curDfs;
        CurHealthLabel.text = curHth;

        NextAttackLabel.text = nextAtk;
        NextDefanseLabel.text = nextDfs;
        NextHealthLabel.text = nextHth;

        // The bonus values get a "%" suffix, except the "--" placeholder.
        CurZengLabel.text = curZeng.Equals(defaultAttrStr) ? defaultAttrStr : curZeng + "%";
        NextZengLabel.text = nextZeng.Equals(defaultAttrStr) ? defaultAttrStr : nextZeng + "%";
    }

  
    /// <summary>
    /// In-place selection sort by AccessoryType, ascending. For each i, it scans j from i and swaps
    /// whenever a smaller type appears, updating T1 so the smallest type ends at i. Equal types can
    /// change order.
    /// </summary>
    private void OrderInfoList(List<AccessorySavaInfo> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            AccessoryType T1 = DataManager.GetAccessoryDataById(_list[i].AccessoryID).AccessoryType;
            for (int j = i; j < _list.Count; j++)
            {
                AccessoryType T2 = DataManager.GetAccessoryDataById(_list[j].AccessoryID).AccessoryType;

                if (T1 > T2)
                {
                    AccessorySavaInfo _temp = _list[i];
                    _list[i] = _list[j];
                    _list[j] = _temp;
                    T1 = T2;
                }

            }
        }
    }

}
