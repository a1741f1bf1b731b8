/*
 * A second-level settings panel using only the base show and hide behaviour.
 */
using UnityEngine;

public class YouXiGongGaoPanel : SystemSecondPanelBase
{
}
