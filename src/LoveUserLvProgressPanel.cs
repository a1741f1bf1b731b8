/*
 * Drives a level progress bar for the player's experience. Init fills the level-to-experience
 * table and must run before UpdateUI, which animates the bar to the current experience.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Love经验滑动条
/// </summary>
public class LoveUserLvProgressPanel : MonoBehaviour
{
    public SliderProgress SliderProgress;//滑动管理器  

    public UILabel LvLbl;
    public UISlider ExpSlider;
    public UILabel ExpLbl;

    public void Init()
    {
        Dictionary<int, int> levelExps = new Dictionary<int, int>();
        // Dictionary.Add throws on a repeated key, so each Id in UserLevelData must be distinct.
        for (int i = 0; i < DataManager.UserLevelData.Count; i++)
        {
            levelExps.Add(DataManager.UserLevelData[i].Id, DataManager.UserLevelData[i].Exp);
        }
        this.SliderProgress.Init(ProxyUser.Instance.RecLogin.UserInfo.Exp, ExpSlider, ExpLbl, LvLbl, "玩家等级Lv", levelExps, true);

        this.SliderProgress.SetValueColor("[634037]", "[634037]");

        UpdateUI();
    }

    public void UpdateUI()
    {
        this.SliderProgress.Play(ProxyUser.Instance.RecLogin.UserInfo.Exp, null);
    }
}
