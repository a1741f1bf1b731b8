/*
 * Init picks the QianDaoData record whose Id equals the server month, 1 to 12; with no match,
 * _qianDaoData keeps its previous value, which is null on the first call.
 */
using UnityEngine;
using DG.Tweening;

public class QianDaoPanel : MonoBehaviour
{
    private int _monthId;

    private QianDaoData _qianDaoData;

    public void Init()
    {
        _monthId = ServerTime.Instance.GetTime().Month;

        for (int i = 0; i < DataManager.QianDaoData.Count; i++)                                                                                            
        {
            if (DataManager.QianDaoData[i].Id == _monthId)
            {
                _qianDaoData = DataManager.QianDaoData[i];
                break;
            }
        }

    }

    public void UpdateUI()
    {

    }
}
