/*
 * Sets up the meal stamina slots. Init pairs each config entry with the item at the same list
 * position and fills the stamina description. SetData then marks each slot claimed when its Index
 * is in the user's received list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

public class LoveGetTiLiPanel : MonoBehaviour
{
    public List<LoveGetTiLiInfo> LoveGetTiLiInfos;
    public List<LoveGetTiLiItem> LoveGetTiLiItems;
    public UILabel AddTiLiDescriptLbl;
   
    public void Init(LoveRightPanel manager)
    {
        // Loops over the config entries, so LoveGetTiLiItems must hold at least that many items.
        for (int i = 0; i < LoveGetTiLiInfos.Count; i++)
        {
            LoveGetTiLiItems[i].Init(LoveGetTiLiInfos[i], i);
        }
        // The bracketed hex codes are NGUI colour tags, each closed by [-].
        AddTiLiDescriptLbl.text = "[634037]每份小吃[-][8D2828]体力+" + Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_VALUE) + "[-]";
        SetData();
    }

    public void SetData()
    {
        for (int i = 0; i < LoveGetTiLiItems.Count; i++)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Contains(LoveGetTiLiItems[i].Index))
            {
                LoveGetTiLiItems[i].SetData(true);
            }
            else
            {
                LoveGetTiLiItems[i].SetData(false);
            }
        }
    }
}


[System.Serializable]
public class LoveGetTiLiInfo
{
    public string ChineseName;
}
