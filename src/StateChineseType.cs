/// <summary>
/// Chinese labels for AI states, each set from a StateType member, so a cast in either direction
/// keeps the number; every distinct StateType value has exactly one label, plus 无 at 207, one past
/// StateType's highest value of 206. The members are not listed in numeric order; for example,
/// 行为_喊话泡泡 is 9 but sits near the end. The values cover 0 to 27, then 201 and 204 to 207. Casting
/// 207 to StateType gives an unnamed value.
/// </summary>
public enum StateChineseType
{
    行为_空 = StateType.AIBehaviorNothing,                                         //0
    行为_等待 = StateType.AIBehaviorWait,                                        //1
    行为_徘徊 = StateType.AIBehaviorPatrol,                                       //2
    行为_寻找对手或主角 = StateType.AIBehaviorFindOpponent,                          //3
    行为_使用技能攻击对手 = StateType.AIBehaviorUseSkill,                            //4
    行为_远离对手 = StateType.AIBehaviorLeaveOpponent,   //5
    击飞状态 = StateType.AIBehaviorHit,
    行为_朝中心移 = StateType.AIBehaviorRunToCenter,
    行为_自杀 = StateType.AIBehaviorCommitSuicide,
    行为_移动到出生位置 = StateType.AIBehaviorMoveToBornPos,
    行为_跟随主角 = StateType.AIBehaviorFollowerRole,
    行为_播放动作 = StateType.AIBehaviorPlayAnim,
    行为_设置位置 = StateType.AIBehaviorSetPos,
    行为_移动 = StateType.AIBehaviorMove,
    行为_镜头移动 = StateType.AIBehaviorCameraMove,
    行为_镜头重置 = StateType.AIBehaviorCareraReset,
    行为_复活 = StateType.AIBehaviorRealive,
    行为_围绕 = StateType.AIBehaviorAround,
    行为_使用武学 = StateType.AIBehaviorUseWuXue,
    行为_切换角色 = StateType.AIBehaviorChangeCharacter,
    行为_销毁角色 = StateType.AIBehaviorDestoryCharacter,
    行为_召唤角色 = StateType.AIBehaviorSummonCharacter,
    行为_靠近目标 = StateType.AIBehaviorCloseTarget,
    击退状态 = StateType.AIBehaviorHitBack,
    站立测试 = StateType.AIBehaviorStandTest,
    事件_计时器 = StateType.AIBehaviorTimerEvent, 
    行为_设定朝向 = StateType.AIBehaviorSetFace,
    行为_喊话泡泡 = StateType.AIBehaviorTalkPaoPao,
    行为_添加BUFF = StateType.AIBehaviorAddBuff,
	行为_设置目标 = StateType.AIBehaviorSetTarget,
	行为_空操作 = StateType.AIBehaviorExcessive,
	行为_修改变量 = StateType.AIBehaviorModifyVar,
	无 = 207,
	
}
