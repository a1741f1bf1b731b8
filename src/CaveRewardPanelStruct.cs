/*
 * Carries an item list, a title index, a fly-effect flag and a close callback together.
 */
using UnityEngine;
using System.Collections.Generic;


public struct CaveRewardPanelStruct
{
    public List<NewItemStruct> itemsList;

    public int titleIndex;
    public bool hasFlyEffect;
    public System.Action closeCallback;
}
