/*
 * Shows the unlock condition for a locked lover and hides itself once that lover is unlocked.
 */
using UnityEngine;

public class LoveUnlockTip : MonoBehaviour
{
    public UILabel Tips;

    public void UpdateUI(int loveId)
    {
        if (!Common.UnlockLover(loveId))
        {
            this.gameObject.SetActive(true);

            LoveData data = DataManager.LoveData.GetObject(loveId);

            // Element 0 holds the id of the lover whose bond level gates this one, and element 1
            // holds the level needed. For 黄蓉, or an array shorter than two, the tip stays visible
            // with its earlier text.
            int[] ss = data.UnlockLikingValueArr;
            if (loveId == (int)LoveIndex.黄蓉 || ss == null || ss.Length < 2)
            {
                return;
            }

            int loveId1 = ss[0];
            LoveData data1 = DataManager.LoveData.GetObject(loveId1);

            // Example: the array {3, 5} gives the name of lover 3 followed by ≥5, then the player
            // level line.
            Tips.text = string.Empty;
            Tips.text += "攻略条件: ";
            if (data1 != null)
            {
                Tips.text += string.Format("[fee11b]{0}定情≥{1}级\n",
                data1.Name,
                ss[1]
                );
            }

            if (data != null)
            {
                Tips.text += string.Format("                      玩家等级≥{0}级[-]",
                    data.UnlockUserLv);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
