/*
 * Lets the player pick one fast-quench option from three toggles and passes the matching
 * FastQuenchType to the detail quench panel stored by SetData, which must run before SelectOk.
 */
using UnityEngine;

/// <summary>
/// 饰品快速洗练选择界面
/// </summary>
public class AccessoryFastQuenchPanel : MonoBehaviour 
{
    public UIToggle Putong;
    public UIToggle Jingliang;
    public UIToggle Xiyou;

    private AccessoryDetailQuenchPanel _manager;
    /// <summary>
    /// 界面初始化
    /// </summary>
    public void SetData(AccessoryDetailQuenchPanel _managerPanel)
    {
        _manager = _managerPanel;
    }

    /// <summary>
    /// //关闭界面
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void SelectOk()
    {
        // The toggles are checked in the order Putong, Jingliang, Xiyou, so the first one that is
        // on wins. With none on, FastQuenchType.none is sent.
        FastQuenchType result = FastQuenchType.none;
        if (Putong.value)
        {
            result = FastQuenchType.attack;
        }else if(Jingliang.value)
        {
            result = FastQuenchType.defanse;
        }
        else if (Xiyou.value)
        {
            result = FastQuenchType.health;
        }
        _manager.FastQuenchGo(result);
        gameObject.SetActive(false);
    }
}
