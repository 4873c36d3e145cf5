/*
 * Lists player states from INIT to END; INIT, value zero, is the default.
 */
namespace Braravex.SUG.TM.Networking
{
	public enum ServerPlayerState
	{
		INIT,
		FIRST_HOLE,
		SWING,
		COLLECT_BALL,
		END
	}
}
