/*
 * Pops up a panel listing the rewards in a ShakeTimeRewardsData, centred in a row, with a button
 * whose handler runs a caller-supplied action and closes the panel. OpenShowAwardsPanel stores the
 * data and action, scales the top part in from zero over 0.2 s, and fills the slots through
 * SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 摇摇树升级板对象
/// </summary>
public class ShakeTreeUpdatePanel : MonoBehaviour
{

    [SerializeField]
    private Transform gridRoot;
    [SerializeField]
    private List<ShakeTreeAwardsItem> awardItems;

    //data
    private ShakeTimeRewardsData data;
    private int itemId;
    private int itemNum;

    //背景top
    public GameObject Offset;
    //背景bottom
    public GameObject Mask;

    private Action buttonClick;

    private float offset = 84;

    public void OpenShowAwardsPanel(ShakeTimeRewardsData _data, Action _action)
    {
        data = _data;
        gameObject.SetActive(true);
        Offset.transform.localScale = Vector3.zero;
        Offset.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        buttonClick = _action;
        SetData();
    }

    public void CloseShowAwardsPanel()
    {
        gameObject.SetActive(false);
    }

    public void SetData()
    {
        // Slots sit 84 apart, and the root shifts left by half the row width. Example: 3 rewards
        // place slots at 0, 84 and 168 under a root at -84, which puts them at -84, 0 and 84.
        gridRoot.localPosition = new Vector3((data.BoxRewardArray.Length - 1) * -42, 0, 0);
        for (int i = 0; i < awardItems.Count; i++)
        {
            if (i < data.BoxRewardArray.Length)
            {
                // Each entry is "id;count"; slots beyond the entry count are hidden.
                string[] rewardArray = data.BoxRewardArray[i].Split(';');
                itemId = int.Parse(rewardArray[0]);
                itemNum = int.Parse(rewardArray[1]);

                awardItems[i].gameObject.SetActive(true);
                awardItems[i].gameObject.transform.localScale = Vector3.one;
                awardItems[i].gameObject.transform.localPosition = new Vector3(i * offset, 0, 0);
                awardItems[i].SetData(itemId, itemNum);
            }
            else
            {
                awardItems[i].gameObject.SetActive(false);
            }
        }

    }

    public void GetClick()
    {
        // The action runs before the panel closes.
        buttonClick();
        CloseShowAwardsPanel();
    }

}
