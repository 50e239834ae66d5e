/*
 * Disable after reverse play, after forward play, or never; values mirror Direction.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
