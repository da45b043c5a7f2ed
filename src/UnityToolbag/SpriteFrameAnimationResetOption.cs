/*
 * Whether sprite frame animation resets: never, only if new, or always.
 */
namespace UnityToolbag
{
	public enum SpriteFrameAnimationResetOption
	{
		DontReset,
		ResetIfNew,
		ResetAlways
    }
}
