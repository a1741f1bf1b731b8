/*
 * Refine tiers with fixed ids 4311 through 4314, running from green to orange.
 */
using UnityEngine;

public enum RefineType
{
    GreenRefine = 4311,
    BlueRefine = 4312,
    VioletRefine = 4313,
    OrangeRefine = 4314
};
