/// <summary>
/// Player movement states, from running and flying to grinding, plus Dead and NONE.
/// </summary>
public enum PlayerState
{
	Dead,
	Running,
	Flying,
	Halfpipe,
	OnHill,
	MegaRamp,
	DeathRocket,
	BoostHelicopter,
	BoostHelicopterStart,
	Grinding,
	Idle,
	NONE
}
