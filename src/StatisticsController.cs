/*
 * Keeps per-skill damage and healing totals for a character and forwards energy changes to the
 * current fight mode. Init clears the totals and resets energy to zero through the same path as
 * any other energy change.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticsController
{
    private CharacterBase _character;
    private int _curEnerge;
    private Dictionary<int,Statistics> _statisticsDatas = new Dictionary<int, Statistics>();
    public StatisticsController()
    {
    }
    public int CurEnerge
    {
        get { return _curEnerge; }
        set { _curEnerge = value; }
    }
    public void Init(CharacterBase character)
    {
        _character = character;
        _statisticsDatas.Clear();
        SetEnergePoint(0);
    }
    public void SetEnergePoint(int value)
    {
        // In play mode, with the guide on and no entry 0 in the user's stage dictionary, the
        // change is dropped unless the fight guide allows adding energy; outside play mode this
        // check is skipped.
        if (Application.isPlaying)
        {
            if (ConfigManager.Instance.GuideOpen)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(0))
                {
                    if (!FightGuide.Instance.m_CanAddEnergyPoint)
                    {
                        return;
                    }
                }
            }
        }
        if (FightManager.Instance.CurFightMode != null)
            FightManager.Instance.CurFightMode.SetEnergePoint(_character, value);
    }
    public void OnEndSkill()
    {

    }

    public void HandleStatistics(int skillId, int damage)
    {
        // A skill's entry is created on its first value, even a zero.
        if (!_statisticsDatas.ContainsKey(skillId))
        {
            _statisticsDatas.Add(skillId, new Statistics());
        }

        // Positive values count as healing; zero and negatives go to Damage, so Damage is kept as
        // a negative sum.
        if (damage > 0)
        {
            _statisticsDatas[skillId].AddHealth += damage;
        }
        else
        {
            _statisticsDatas[skillId].Damage += damage;
        }
    }

    public int GetAllDamage()
    {
        int curDamage = 0;
        foreach (var stat in _statisticsDatas)
        {
            curDamage += stat.Value.Damage;
        }

        // Entries of -50 and -20 sum to -70, and 70 is returned.
        return Mathf.Abs(curDamage);
    }


}


public class Statistics
{
    public int Damage;
    public int AddHealth;
}
