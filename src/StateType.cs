public enum StateType
{
    AINothing = 0,                      //空（同AIBehaviorNothing）
    /// <summary>
    /// The values are not in declaration order: 9 is AIBehaviorTalkPaoPao further down, and the 20x
    /// ids sit apart.
    /// </summary>
    AIBehaviorNothing = 0,              //空：什么也不做
    AIBehaviorWait = 1,                 //等待：等待一定时间，什么也不做
    AIBehaviorPatrol = 2,               //徘徊：朝一个随机方向移动
    AIBehaviorFindOpponent = 3,         //寻找对手或主角： 朝对手移动
    AIBehaviorUseSkill = 4,             //使用技能攻击对手：寻找敌人，并使用技能，然后退回
    AIBehaviorLeaveOpponent = 5,        //远离对手：朝一个远离对手方向移动
    AIBehaviorHit = 6,                  //播放击飞动作状态
    AIBehaviorRunToCenter = 7,          //朝中心移动
    AIBehaviorCommitSuicide = 8,        //自杀
    /// <summary>
    /// 9 is skipped here and used by AIBehaviorTalkPaoPao below.
    /// </summary>
    AIBehaviorMoveToBornPos = 10,       //移动到出生位置
    AIBehaviorFollowerRole = 11,        //跟随主角
    AIBehaviorPlayAnim = 12,            //播放动作
    AIBehaviorAddBuff = 13,             //添加BUFF
    AIBehaviorSetPos = 14,              //设置位置
    AIBehaviorMove = 15,                //移动
    AIBehaviorCameraMove = 16,          //镜头移动
    AIBehaviorCareraReset = 17,         //镜头重置
    AIBehaviorRealive = 18,             //复活
    AIBehaviorAround = 19,              //围绕
    AIBehaviorUseWuXue = 20,              //使用武学
    AIBehaviorChangeCharacter = 21,     //切换角色
    AIBehaviorDestoryCharacter = 22,    //销毁角色
    AIBehaviorSummonCharacter = 23,    //召唤角色
    AIBehaviorHitBack = 24,             //击退        
    AIBehaviorStandTest = 25,           //站立测试      
    AIBehaviorCloseTarget = 26,         //靠近目标
    AIBehaviorTimerEvent = 27,          //事件定时器
    /// <summary>
    /// Declared out of order, this fills the gap at 9.
    /// </summary>
    AIBehaviorTalkPaoPao = 9,           //喊话（播放泡泡台词）
    /// <summary>
    /// The 20x ids leave 202 and 203 unassigned.
    /// </summary>
    AIBehaviorSetFace = 201,             //设定朝向
    AIBehaviorSetTarget = 204,       //设置目标
    AIBehaviorExcessive = 205,      //空操作
    AIBehaviorModifyVar = 206,      //修改数值

}
