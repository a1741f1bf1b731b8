/*
 * The UPDATE/UPLOAD members reuse 1002 to 1004, aliasing the three members above, so ToString on
 * those values may return either name.
 */
using System.Runtime.CompilerServices;

public enum LoadDataType
{
	EXCHANGE_HEADE = 1001,	/**< 兑换功能 */
	VIP_LEVEL = 1002,		/**< vip等级对应的功能 */
	XIAKE_IDLE = 1003,		/**< 侠客唯一的服务端配置 */
	CAVERUSH_LEVEL = 1004,	/**< 剑冢的等级 */
	UPDATE_VIP_LV = 1002,
	UPLOAD_XI_AKE_IDLE = 1003,
	UPLOAD_CAVE_RUSH = 1004,
}
