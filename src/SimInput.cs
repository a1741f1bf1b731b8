/*
 * Lets code override Unity input axes. A stored non-zero value for an axis name takes precedence
 * over Input.GetAxis, and the store is shared by all callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string name)
    {
        if (axes.ContainsKey(name))
        {
            float value = axes[name];
            // Storing 0 does not force the axis to zero; it falls back to the real input.
            if (value != 0)
            {
                return value;
            }
        }
        return Input.GetAxis(name);
    }

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }
}
