using System.Runtime.CompilerServices;

/// <summary>
/// The values are explicit, and 0 means no draw.
/// </summary>
public enum LOTTERYDRAW_TYPE
{
	NONE = 0,			/**< 无 */
	HERO = 1,			/**< 侠客 */
	Weapon = 2,			/**< 兵器 */
}
