/*
 * Lists two item kinds; EXTRA_BALL, being first, is the enum's default value.
 */
namespace Braravex.SUG.Networking
{
	public enum ItemType
	{
		EXTRA_BALL,
		SMART
	}
}
