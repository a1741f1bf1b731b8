/*
 * A tab button: InitData sets its label, callbacks added with SetAdditionClick all run in order on
 * each click, and the red point can be switched on or off or bound to a type and id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 标签按钮：名字、对应的内容节点、红点；点击时依次执行加入的回调
/// </summary>
public class TabBtn : MonoBehaviour
{
    public UILabel NameLbl;
    public Transform contentRoot;
    public RedPoint m_RedPoint;

    private List<Callback> _additionClicks = new List<Callback>();

    public void InitData(string tabName)
    {
        NameLbl.text = tabName;
    }

    /// <summary>
    /// 加一个点击回调
    /// </summary>
    public void SetAdditionClick(Callback click)
    {
        if (click != null)
        {
            _additionClicks.Add(click);
        }
    }

    public void OnClick()
    {
        // The list is copied first, so a callback that adds another one does not disturb this
        // loop; the new callback runs from the next click.
        Callback[] clicks = _additionClicks.ToArray();
        for (int i = 0; i < clicks.Length; i++)
        {
            clicks[i]();
        }
    }

    public void SetRedPointActiveSelf(bool active)
    {
        m_RedPoint.gameObject.SetActive(active);
    }

    public void SetActiveRedPoint<T>(RedPointType type, T id)
    {
        m_RedPoint.RedPointType = type;
        m_RedPoint.SetId(System.Convert.ToInt32(id));
    }
}
