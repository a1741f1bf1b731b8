/*
 * Negative ids that cannot collide with ItemType's non-negative values. Their magnitudes sit just
 * above ItemType bases, e.g. -401 beside EquipMaterials = 400.
 */
using System.Runtime.CompilerServices;

public enum ItemIdSpecialType
{
	RandomB2CCard = -102,
	Random2S2A2B2CCard = -101,
	RandomEquipMaterial = -401,
	RandomWuGongMaterial = -701,
	RandomExchangeMaterial = -1301,
	RandomCardStepMaterial = -1401,
}
