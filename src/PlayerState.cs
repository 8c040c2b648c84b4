/// <summary>
/// What the rider is doing; PlayerAnimation picks its clip from it.
/// </summary>
public enum PlayerState
{
	Running,
	OnHill,
	MegaRamp,
	Halfpipe,
	BoostHelicopter,
	BoostHelicopterStart,
	Flying,
	DeathRocket,
	Grinding
}
