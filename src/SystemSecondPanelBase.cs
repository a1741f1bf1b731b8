/*
 * Default behaviour for a system second-level panel: it stores its owning SystemSecondPanels and
 * shows or hides its own GameObject.
 */
using UnityEngine;

public class SystemSecondPanelBase : MonoBehaviour
{
    protected SystemSecondPanels _manager;

    public virtual void Init(SystemSecondPanels manager)
    {
        _manager = manager;
    }

    public virtual void OpenPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// True tells SystemSecondPanels.Invoke_Close that the panel is fully closed, so it can return
    /// to the main settings view.
    /// </summary>
    public virtual bool ClosePanel()
    {
        gameObject.SetActive(false);
        return true;
    }

    public virtual void OnServerControlSuccess()
    {
    }
}
