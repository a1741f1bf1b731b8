/*
 * Bottom bar of the level-ready screen. Init must run first because every method reads
 * _manager.LevelData; it shows the stamina cost and hides the sweep button for elite levels. The
 * Invoke methods allow sweeping and starting only when level progress, bag space and stamina
 * permit.
 */
using UnityEngine;

public class NormalLevelBottomPanel : MonoBehaviour
{

    private HudLevelReady _manager;

    public GameObject MopRoot;
    public TiLi_Display TiLi_Display;

    public void Init(HudLevelReady manager)
    {
        _manager = manager;
        MopRoot.SetActive(true);

        TiLi_Display.UpdateConsumeTiLi(_manager.LevelData.CostTiLi);
        UpdateUI();
    }

    public void AddListener()
    {
        TiLi_Display.AddListener();
    }
    public void ReleaseListener()
    {
        TiLi_Display.ReleaseListener();
    }

    public void UpdateUI()
    {
        if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            MopRoot.SetActive(false);
        }
    }

    public void Invoke_Mop()
    {
        // A level with no stage record must be the next adventure level, and even then the
        // three-star check below still stops the sweep.
        if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_manager.LevelData.Id))
        {
            if (ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel) != _manager.LevelData.Id)
            {
                HudTips.Instance.PlayTip("前置关卡未通关", 1.0f);
                return;
            }
        }
        if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_manager.LevelData.Id)
            || ProxyUser.Instance.RecLogin.UserInfo.StageDic[_manager.LevelData.Id].StarCount < 3)
        {
            HudTips.Instance.PlayTip("关卡三星通关才能扫荡", 1.0f);
            return;
        }

        if (ProxyBag.Instance.CheckBagFull())
        {
            return;
        }

        HudMopping hudMopping = HudManager.Instance.OpenHud(HudType.HudMopping) as HudMopping;
        hudMopping.SetData(0,0, _manager.LevelData);
    }
    public void Invoke_Go()
    {
        if (ProxyBag.Instance.CheckBagFull())
        {
            return;
        }
        // UseTiLi receives Invoke_Go itself as a callback, and a false result stops the start.
        if(!TiLi_Display.UseTiLi(Invoke_Go))
        {
            return;
        }
        _manager.Invoke_Go();
    }
    public void OpenBattleReadyRightPanel()
    {
        // When any appointed characters are set, the lineup cannot be changed.
        if (_manager.AppointCharacters != null)
        {
            if (_manager.AppointCharacters.Count > 0)
            {
                HudTips.Instance.PlayTip("特定角色出战,无法更换");
                return;
            }
        }
        _manager.OpenBattleReadyRightPanel();
    }
}
