/*
 * Three refine-detail values, numbered 0 to 2 by declaration order.
 */
using UnityEngine;

public enum RefineDetail
{
    NoneAtacck,
    NoneDefanse,
    NoneLife
};
