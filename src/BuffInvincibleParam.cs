/*
 * Parameters for the invincibility buff. Init marks it as a gain buff, and ToString adds nothing
 * to the base string.
 */
using UnityEngine;

public class BuffInvincibleParam : BuffParamBase
{
    public BuffInvincibleParam()
    {

    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = true;
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
