/// <summary>
/// Room player states in order: Idle 0, Waiting 1, Ready 2, Playing 3, GameOver 4.
/// </summary>
public enum RoomUserState
{
	Idle = 0,
	Waiting,
	Ready,
	Playing,
	GameOver,
};
