/*
 * Shows or hides a Panel object according to a HudLoadingMaskState value kept on this HUD. Init
 * resets the state to Loading, and ChangeLoadingMaskState stores a new state and then calls
 * UpdateUI to apply it.
 */
using UnityEngine;

public class HudLoadingMask : HudBase {

    public GameObject Panel;
    public HudLoadingMaskState HudLoadingMaskState;

    static private HudLoadingMask _instance;
    static public HudLoadingMask Instance
    {
        get
        {
            // Every read calls OpenHud again and overwrites _instance, so the static field is
            // refreshed on each access. The "as" cast gives null if the returned HUD is not a
            // HudLoadingMask.
            _instance = HudManager.Instance.OpenHud(HudType.HudLoadingMask ) as HudLoadingMask;
            return _instance;            
        }
    }  

    public override void Init()
    {
        base.Init();
        // Because Init forces Loading, Panel starts hidden whenever this HUD is initialized.
        ChangeLoadingMaskState(HudLoadingMaskState.Loading);
    }

    public override void End()
    {        
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
    }    

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void UpdateUI()
    {
        // Panel is hidden only for Loading. Logo and Normal both show it.
        if (HudLoadingMaskState == HudLoadingMaskState.Loading)
        {
            Panel.SetActive(false);
        }
        else
        {
            Panel.SetActive(true);
        }
    }

    // Changes the state of the loading mask.
    public void ChangeLoadingMaskState(HudLoadingMaskState hudLoadingMaskState)
    {
        HudLoadingMaskState = hudLoadingMaskState;

        UpdateUI();
    }
}
public enum HudLoadingMaskState
{
	/// <summary>
	/// Logo和Loading界面为背景.
	/// </summary>
	Loading,
	/// <summary>
	/// 保留最后一张Loading界面为背景,Loading完游戏渐显界面内容.
	/// </summary>
	Logo,
	/// <summary>
	/// 无背景图正常状态.
	/// </summary>
	Normal
}
