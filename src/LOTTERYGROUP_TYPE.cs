using System.Runtime.CompilerServices;

/// <summary>
/// Starts at 1, so a default of 0 matches no period.
/// </summary>
public enum LOTTERYGROUP_TYPE
{
	EVERYDAY = 1,	/**< 天 */
	EVERYWEEK = 2,	/**< 周 */
	EVERYMONTH = 3,//月
}
