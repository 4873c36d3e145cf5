/*
 * Declares the shared GameStateTrigger instances used as named events, one static readonly field
 * each, built once when the class is first touched. Comments group the fields into general, menu,
 * single-player, tournament, swing-mode and tournament-wide triggers. Each trigger carries a name
 * string that in most fields equals the field name, but several differ, so logs or lookups keyed
 * on that string see the string and not the field name.
 */
using Braravex.Core;

namespace Braravex.SUG
{
    public static class SUGGameStateTriggers
	{
        public static readonly GameStateTrigger ON_DEBUGGING_SHORTCUT = new GameStateTrigger("ON_DEBUGGING_SHORTCUT");
        public static readonly GameStateTrigger ON_GOTO_SWING_RECORDER = new GameStateTrigger("ON_GOTO_SWING_RECORDER");

        // MENUS
        public static readonly GameStateTrigger ON_APP_INITIALIZED = new GameStateTrigger("ON_APP_INITIALIZED");
        /// <summary>
        /// The name string here is ON_MENU, not the field name.
        /// </summary>
        public static readonly GameStateTrigger ON_BURGER_MENU = new GameStateTrigger("ON_MENU");
        public static readonly GameStateTrigger ON_PROCEED = new GameStateTrigger("ON_PROCEED");
        public static readonly GameStateTrigger ON_RESTART = new GameStateTrigger("ON_RESTART");
        public static readonly GameStateTrigger ON_PLAY = new GameStateTrigger("ON_PLAY");
        public static readonly GameStateTrigger ON_SHOW_TUTORIAL = new GameStateTrigger("ON_SHOW_TUTORIAL");
        public static readonly GameStateTrigger ON_GOTO_MAIN_MENU = new GameStateTrigger("ON_GOTO_MAIN_MENU");
        /// <summary>
        /// Shares the name string ON_GOTO_MAIN_MENU with the field above, so anything that tells
        /// triggers apart by name sees these two as one, while code holding the field instances
        /// still has two separate objects.
        /// </summary>
        public static readonly GameStateTrigger ON_GOTO_PARENT_MENU = new GameStateTrigger("ON_GOTO_MAIN_MENU");
        public static readonly GameStateTrigger ON_GOTO_CREATE_USER = new GameStateTrigger("ON_GOTO_CREATE_USER");
        public static readonly GameStateTrigger ON_GOTO_TERMS = new GameStateTrigger("ON_GOTO_TERMS");
        public static readonly GameStateTrigger ON_GOTO_SETTINGS = new GameStateTrigger("ON_GOTO_SETTINGS");
        public static readonly GameStateTrigger ON_GOTO_RULES = new GameStateTrigger("ON_GOTO_RULES");

        // SINGLE
        public static readonly GameStateTrigger ON_GOTO_DRIVING_RANGE = new GameStateTrigger("ON_GOTO_DRIVING_RANGE");
		public static readonly GameStateTrigger ON_GOTO_STATS = new GameStateTrigger("ON_GOTO_STATS");

        // TOURNAMENT
        public static readonly GameStateTrigger ON_GOTO_TOURNAMENT_LIST = new GameStateTrigger("ON_GOTO_TOURNAMENT_LIST");
		public static readonly GameStateTrigger ON_GOTO_TOURNAMENT_INFO_TOO_EARLY = new GameStateTrigger("ON_GOTO_TOURNAMENT_INFO_TOO_EARLY");
		public static readonly GameStateTrigger ON_GOTO_TOURNAMENT_INFO = new GameStateTrigger("ON_GOTO_TOURNAMENT_INFO");
		public static readonly GameStateTrigger ON_GOTO_TOURNAMENT_INFO_TOO_LATE = new GameStateTrigger("ON_GOTO_TOURNAMENT_INFO_TOO_LATE");

		// SWING MODE
		public static readonly GameStateTrigger ON_GOTO_SWING_MODE = new GameStateTrigger("ON_GOTO_SWING_MODE");
        public static readonly GameStateTrigger ON_SWING_COMPLETE = new GameStateTrigger("ON_SWING_COMPLETE");
        public static readonly GameStateTrigger ON_REPLAY_FINISHED = new GameStateTrigger("ON_REPLAY_FINISHED");
        public static readonly GameStateTrigger ON_REPLAY_FINISHED_HOLE_COMPLETED = new GameStateTrigger("ON_REPLAY_FINISHED_HOLE_COMPLETED");
        /// <summary>
        /// The string is ON_REPLAY_FINISHED_TOURNAMENT_COMPLETED, which is what logs show for
        /// ON_MODE_COMPLETED.
        /// </summary>
        public static readonly GameStateTrigger ON_MODE_COMPLETED = new GameStateTrigger("ON_REPLAY_FINISHED_TOURNAMENT_COMPLETED");

        // TOURNAMENT GLOBAL
		public static readonly GameStateTrigger ON_TOURNAMENT_TIMEFRAME_ELAPSED = new GameStateTrigger("ON_TOURNAMENT_TIMEFRAME_ELAPSED");
    }
}
