/*
 * Plays the chest-opening reveal for a draw. A list of exactly one reward uses the single card,
 * while any other count fills the ten-card row in order and hides the cards that get no reward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽奖开箱动画：单抽显示一张，十连显示十张抽到的物品
/// </summary>
public class HudLotteryAnim : HudBase
{
    public GameObject SingleRoot;
    public LotteryKaiXiangZiAnim SingleCard;

    public GameObject TenRoot;
    public List<LotteryKaiXiangZiAnim> TenCards = new List<LotteryKaiXiangZiAnim>();

    public void SetData(List<LotteryRewardsStruct> rewards, LotteryType lotteryType)
    {
        // Any count other than 1, including 0, takes the ten-card path, and rewards beyond the
        // number of cards are not shown.
        bool single = rewards.Count == 1;
        SingleRoot.SetActive(single);
        TenRoot.SetActive(!single);

        if (single)
        {
            SingleCard.isFor10 = false;
            SingleCard.SetData(rewards[0]);
            SingleCard.OpenShowDetail();
            return;
        }

        for (int i = 0; i < TenCards.Count; i++)
        {
            if (i < rewards.Count)
            {
                TenCards[i].gameObject.SetActive(true);
                TenCards[i].isFor10 = true;
                TenCards[i].SetData(rewards[i]);
                // Only the cards in the ten-card row refresh their effect before opening.
                TenCards[i].UpdatePanelEffect();
                TenCards[i].OpenShowDetail();
            }
            else
            {
                TenCards[i].gameObject.SetActive(false);
            }
        }
    }
}
