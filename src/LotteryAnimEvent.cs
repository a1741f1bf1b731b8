/*
 * Handles the end of the item-showing animation. When isAutoBroad is set, it broadcasts the
 * single-draw or ten-draw end message. The ten-draw path first refreshes the panel effect on
 * MyAnimCtrl.
 */
using UnityEngine;

using PG;

/// <summary>
/// 用来响应 广播事件 的组件
/// </summary>
public class LotteryAnimEvent : MonoBehaviour {
    public LotteryKaiXiangZiAnim MyAnimCtrl;
    public bool isAutoBroad = true;
    
    public void broadShowItemEnd_One()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_SHOW_ITEM_END_ONE.ToString());
    }

    void broadShowItemEnd_Ten()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_SHOW_ITEM_END_TEN.ToString());
    }

	/// <summary>
	/// 物品展示，十连播放完毕
	/// </summary>
	public void OnShowItemEndForLotteryTen()
	{
		PGDebug.LogError("展示物品动画结束");
		MyAnimCtrl.UpdatePanelEffect();
		
		// The effect refresh above runs even when broadcasting is off.
		if (isAutoBroad)
		{
			this.broadShowItemEnd_Ten();
		}
		
	}
	
	/// <summary>
	/// 物品展示，单抽播放完毕
	/// </summary>
	public void OnShowItemEndForLotteryOne()
	{
        if (isAutoBroad)
        {
            this.broadShowItemEnd_One();
        }
	}
}
