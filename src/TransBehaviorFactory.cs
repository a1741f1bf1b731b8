/*
 * Maps a TransBehaviorType to a new transform behavior and initializes it, which also creates its
 * attack behavior. Unmatched types return null without Init.
 */
using UnityEngine;

/// <summary>
/// 技能转换表现行为生成器
/// </summary>
public class TransBehaviorFactory
{
  public TransBehaviorFactory()
  {

  }

  public static TransBehaviorBase CreateTransBehavior(TransBehaviorType type, SkillCompController skillCompCtrl)
  {
    TransBehaviorBase res = null;

    if(type == TransBehaviorType.Normal)
    {
      res = new TransBehaviorNormal();
    }

    if (type == TransBehaviorType.InstantMove)
    {
      res = new TransBehaviorInstantMove();
    }
    if (type == TransBehaviorType.MissingAppear)
    {
      res = new TransBehaviorMissingAppear();
    }

    if(res != null)
    {
      res.Init(skillCompCtrl);
    }

    return res;
  }
}
