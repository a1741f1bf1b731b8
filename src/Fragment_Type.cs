/// <summary>
/// Three fragment kinds valued 0, 1 and 2.
/// </summary>
public enum Fragment_Type
{
	Hero = 0,
	Weapon = 1,
	Mech = 2
}
