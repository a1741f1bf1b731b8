/*
 * Builds the rule text for the love screen when the panel starts, and deactivates the panel on
 * close.
 */
using UnityEngine;

public class LoveRulePanel : MonoBehaviour
{
    void Start()
    {
        this.UpdateUI();
    }

    public void UpdateUI()
    {
        // The snack line takes seven values from static data. Three start/end hour pairs for the
        // free windows fill {0} to {5}, and the free amount fills {6}.
        string content = "[634037]修炼：提升角色的愉悦值，并获得经验银币等奖励，[ff0000]愉悦值每日会清零[-]。\n定情：可以提升角色的亲密度，亲密度等级提高可以获得额外的属性加成，并解锁新的角色。" +
            string.Format("小吃：每日[ff0000]{0}：00~{1}:00、{2}:00~{3}:00、{4}:00~{5}:00[-]都可以免费领取[ff0000]{6}体力[-]，错过时间可花费少量金砖补领。",
            Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_1),
           Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_1),
           Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_2),
           Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_2),
                Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_3),
           Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_3),
            Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE)
         );
    }

    /// <summary>
    /// Deactivates only this panel's own GameObject.
    /// </summary>
    public void Invoke_Close()
    {
        this.gameObject.SetActive(false);
    }
}
