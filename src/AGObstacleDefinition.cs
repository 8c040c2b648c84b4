/// <summary>
/// What an obstacle does to the rider; PlayerAnimation.PlayDeathAnim picks the death clip from
/// its AnimationType.
/// </summary>
public class AGObstacleDefinition
{
	public enum AnimationType
	{
		DEFAULT,
		HIT_LARGE,
		HIT_DUCK,
		HIT_JUMP,
		HIT_MOVING,
		HIT_BANANA,
		SWIM
	}
}
