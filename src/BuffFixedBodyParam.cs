/*
 * Parameters for the fixed-body buff. Init marks them as not a gain buff, and ToString adds
 * nothing to the base string.
 */
using UnityEngine;

public class BuffFixedBodyParam : BuffParamBase
{
    public BuffFixedBodyParam()
    {

    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = false;
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
