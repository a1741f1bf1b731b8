/*
 * Base component for a state GUI control: Init shows a value then places it, and subclasses
 * override the empty hooks.
 */
using UnityEngine;
public class StateGUIControlBase : MonoBehaviour
{
    public StateGUIControlBase()
    {
        
    }
    public virtual void Init(string value, Vector2 position)
    {
        UpdateUI(value);
        // The Vector2 converts implicitly to a Vector3 with z set to 0.
        SetPosition(position);
    }

    public virtual void UpdateUI(string valuee)
    {

    }
    public virtual string GUI()
    {
        return string.Empty;
    }

    public virtual void SetPosition(Vector3 position)
    {
        transform.localPosition = position;
    }

    public virtual void SetDescript(string value)
    {

    }
}
