/*
 * Play direction values; Reverse and Forward are opposite signs, Toggle zero.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse		= -1,
		Toggle		= 0,
		Forward		= 1,
	}
}
