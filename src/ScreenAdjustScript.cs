/*
 * Scales this UI element once, at Start, by Common.GetScreenAdjustValue. With a Widget, it scales
 * the width, and also the height when CalHeight is set. Without one, it scales the transform's x
 * and z, and also y when CalHeight is set.
 */
using UnityEngine;

public class ScreenAdjustScript : MonoBehaviour
{
    public UIWidget Widget;
    private int _oldWidth;
    private int _oldHeight;
    public bool CalHeight = false;
    private Vector3 _oldLocalScale;

    void Start()
    {
        if (Widget != null)
        {
            _oldWidth = Widget.width;
            _oldHeight = Widget.height;
        }

        float _value = Common.GetScreenAdjustValue();
        if (Widget != null)
        {
            // The int cast truncates; for example, width 333 with factor 1.5 gives 499.5, which
            // becomes 499.
            Widget.width = (int)(_oldWidth * _value);
            if (CalHeight)
                Widget.height = (int)(_oldHeight * _value);
        }
        else
        {
            _oldLocalScale = transform.localScale;
            if (CalHeight)
                transform.localScale = new Vector3(_value * _oldLocalScale.x, _value * _oldLocalScale.y,
                    _value * _oldLocalScale.z);
            else
                transform.localScale = new Vector3(_value * _oldLocalScale.x, _oldLocalScale.y,
                    _value * _oldLocalScale.z);
        }
    }
}
