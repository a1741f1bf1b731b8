using System.Runtime.CompilerServices;

/// <summary>
/// Members after None are numbered in order: Passed is 1 and TodayMax is 4.
/// </summary>
public enum JdState
{
	None = 0, 		//都没有
	Passed,			//完成本次劫镜任务的视野
	UnPassed,		//没进去
	HisMax,			//同上，不过是本次进入最高，并不是扫荡时间最长
	TodayMax,		//今日最高（同上）
}
