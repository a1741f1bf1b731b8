/*
 * 碎片和材料道具的类
 * */

using UnityEngine;

/// <summary>
/// Adds no members of its own; all its behaviour is inherited from ItemBase.
/// </summary>
public class HeroFragment : ItemBase 
{
}
