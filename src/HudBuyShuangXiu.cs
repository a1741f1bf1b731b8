/*
 * Shows a dialog whose texts and button actions depend on a state number. Init picks that number
 * from the player's gold, and UpdateUI switches the children to match it.
 */
using PG;
using UnityEngine;

public class HudBuyShuangXiu : HudBase
{
    private int flag;
    public override void Init()
    {
        base.Init();
        // The check is strictly greater than 100. For example, exactly 100 gold gives flag 1 and
        // 101 gives flag 2.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold > 100)
        {
            flag = 2;
        }
        else
        {
            flag = 1;
        }
        UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public UILabel TimeLeft;//计时
    public Transform RightButtonTextRoot;
    public Transform TextRoot;
    public GameObject BuyShuangXiuTextRoot;
    public UILabel CostGoldBuyTiLi;

    private void UpdateUI()
    {
        // Passes the flag as a string, such as "2", to select children under both text roots.
        TextRoot.SetChildActive(flag.ToString());
        RightButtonTextRoot.SetChildActive(flag.ToString());
        // The text root is hidden only when the flag is 5.
        BuyShuangXiuTextRoot.SetActive(flag != 5);
    }

    public void OnLeftButtonClick()
    {
        // Cases 1 to 4 on the left button only write a log line; no purchase is made here.
        switch (flag)
        {
            case 1:
                PG.PGDebug.Log("金砖不够买");
                break;
            case 2:
                PG.PGDebug.Log("金砖够买");
                break;
            case 3:
                PG.PGDebug.Log("白银VIP");
                break;
            case 4:
                PG.PGDebug.Log("黄金VIP");
                break;
            default:
                break;
        }
    }

    public void OnRightButtonClick()
    {
        switch (flag)
        {
            case 1:
                PG.PGDebug.Log("购买白银VIP");
                break;
            case 2:
                PG.PGDebug.Log("购买白银VIP");
                break;
            case 3:
                PG.PGDebug.Log("购买黄金VIP");
                break;
            case 4:
                // Only flag 4 on the right button does anything beyond logging: it closes the
                // dialog.
                Invoke_Close();
                break;
            default:
                break;
        }
    }
}
