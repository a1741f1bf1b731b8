using UnityEngine;

/// <summary>
/// 一般技能转换表现行为
/// </summary>
public class TransBehaviorNormal : TransBehaviorBase
{
  /// <summary>
  /// Adds nothing, so it only uses the base timing and attack flow.
  /// </summary>
  public TransBehaviorNormal()
  {

  }
}
