/// <summary>
/// 击退状态：同击飞状态，受击结束后再判断转移。
/// </summary>
public class AIBehaviorHitBack : AIBehaviorHit
{
}
