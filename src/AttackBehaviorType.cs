/// <summary>
/// Colliderr keeps its spelling as written; references must use that exact name.
/// </summary>
public enum AttackBehaviorType
{
    None = 0,
    Bullet = 1,	// bullet = 飞行道具
    FixedLine = 2,	// fixedLine = 光线
    Colliderr = 3,	// collider
    Normal = 4,	// normal = 普通
	Lasting = 5, 
	AttackPoint= 6,
	Specify = 7,
}
