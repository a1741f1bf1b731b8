/*
 * Rules popup that plays its panel effect and shows itself when opened, and simply hides when
 * closed. m_PanelEffect is called without a null check, so it must be assigned.
 */
using UnityEngine;

/// <summary>
/// 奇遇入口小面板说明界面类
/// </summary>
public class CaveRushInstructionPanel : MonoBehaviour
{
    private GameObject m_CachedGameObject;
    public PanelEffect m_PanelEffect;

    public GameObject CachedGameObject
    {
        get
        {
            if (m_CachedGameObject == null)
            {
                m_CachedGameObject = gameObject;
            }

            return m_CachedGameObject;
        }
    }

    #region 界面交互

    public void Invoke_OpenRulePanel()
    {
        m_PanelEffect.Do(0, false, null, true, false);
        this.CachedGameObject.SetActive(true);
    }

    public void Invoke_CloseRulePanel()
    {
        this.CachedGameObject.SetActive(false);
    }

    #endregion
}
