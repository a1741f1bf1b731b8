/*
 * A tab button for one bond type. It shows its active or inactive look depending on which type id
 * is selected. It lights a red point while that type has a completed bond whose reward the user
 * hasn't collected. Init must run before UpdateRedPoint, because Init builds the cached list of
 * that type's bonds.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class XiaYuanButton: MonoBehaviour
{
#region Variable
    public GameObject Actived;
    public GameObject DeActived;

    public UILabel ActivedLbl ;
    public UILabel DeActivedLbl ;

    public UI2DSprite RedPoint;

    [SerializeField]
    private int id = -1;

    private List<CharacterBandData> curDatas;

    private List<int> dataIds = new List<int>();

    #endregion

    #region Public Method

    public void Init(string _str, int _id)
    {
        id = _id;
        ActivedLbl.text = _str;
        DeActivedLbl.text = _str;
        // The bond list is built only on the first Init; a later Init with a different id keeps
        // the earlier list.
        if (null == curDatas)
        {
            curDatas = new List<CharacterBandData>();
            for (int i = 0; i < DataManager.CharacterBundData.Count; ++i)
            {
                if (id == DataManager.CharacterBundData[i].BandType)
                {
                    curDatas.Add(DataManager.CharacterBundData[i]);
                }
            }
        }
    }
    

    public void SetState(int _id)
    {
        // Every button receives the same selected id, so only a button whose own id matches shows
        // its active child.
        if (id == _id)
        {
            Actived.SetActive(true);
            DeActived.SetActive(false);
        }
        else
        {
            Actived.SetActive(false);
            DeActived.SetActive(true);
        }
    }

    public void UpdateRedPoint()
    {
        // Works in two passes: it collects the ids of bonds whose collection is finished, then
        // shows the red point for the first one missing from the user's received list. For
        // example, finished {3,7} with received {3} lights it because of 7.
        dataIds.Clear();
        for (int i = 0; i < curDatas.Count; ++i)
        {
            if (curDatas[i].IsCollectFinish())
            {
                dataIds.Add(curDatas[i].ID);
            }
        }

        for (int i = 0; i < dataIds.Count; ++i)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Contains(dataIds[i]))
            {
                this.RedPoint.enabled = true;
                return;
            }
        }

        this.RedPoint.enabled = false;

    }


    #endregion

}
