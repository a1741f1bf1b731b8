public enum RoleEffect_Type
{
	//流血
	Blood = 0,
	//中毒
	
	Poison = 1,
	//眩晕
	
	Vertigo = 2,
	//霸体
	
	BaTi = 3,
}
