/*
 * Declares the shared GameState instances, one static readonly field per screen or mode, each
 * built from a name string and two boolean flags. Comments and numeric prefixes group them: 0 for
 * first-run screens, 1 for the main menu and its pages, 2 for the single-player driving range, 3
 * and 4 for tournaments, with SWING_RECORDER standing apart. The flags do not follow the groups:
 * the first is set on the language, intro, login, splash and main menu states and on both replay
 * states; the second is set on the splash, the tutorial, both swing modes, both replays, both
 * in-game menus, the pause menu and the tournament's hole-completed and tournament-completed
 * states.
 */
using Braravex.Core;

namespace Braravex.SUG
{
    public static class SUGGameStates
    {
		public static readonly GameState SWING_RECORDER = new GameState("SWING_RECORDER", false, false);

		// MENUS
        public static readonly GameState S_0_0_LANGUAGE_SELECTION = new GameState("S_0_0_LANGUAGE_SELECTION", true, false);
        public static readonly GameState S_0_1_INTRO_SLIDES = new GameState("S_0_1_INTRO_SLIDES", true, false);
		public static readonly GameState S_0_2_LOGIN = new GameState("S_0_2_LOGIN", true, false);
		public static readonly GameState S_0_3_CREATE_USER= new GameState("S_0_3_CREATE_USER", false, false);
		/// <summary>
		/// Only this splash screen and the two replay states have both flags set.
		/// </summary>
		public static readonly GameState S_0_4_SPLASH_SCREEN = new GameState("S_0_4_SPLASH_SCREEN", true, true);
		public static readonly GameState S_0_5_PARTICIPATION_TERMS = new GameState("S_0_5_PARTICIPATION_TERMS", false, false);
		public static readonly GameState S_1_0_MAIN_MENU = new GameState("S_1_0_MAIN_MENU", true, false);
		public static readonly GameState S_1_2_SETTINGS = new GameState("S_1_2_SETTINGS", false, false);
        public static readonly GameState S_1_3_RULES = new GameState("S_1_3_RULES", false, false);

		// SINGLE
		public static readonly GameState S_2_0_DR_TUTORIAL = new GameState("S_2_0_TUTORIAL", false, true);
		public static readonly GameState S_2_1_DR_MENU = new GameState("S_2_1_DR_MENU", false, false);
		public static readonly GameState S_2_2_DR_DIFFICULTY = new GameState("S_2_2_DR_DIFFICULTY", false, false);
		public static readonly GameState S_2_3_DR_MAP = new GameState("S_2_3_DR_MAP", false, false);
		public static readonly GameState S_2_3_1_DR_SWING_MODE = new GameState("S_2_3_1_DR_SWING_MODE", false, true);
		public static readonly GameState S_2_3_2_DR_REPLAY = new GameState("S_2_3_2_DR_REPLAY", true, true);
		/// <summary>
		/// Field and name string differ here and in the next field: S_2_4_DR_STATS_SELF and
		/// S_2_6_DR_HIGHSCORES_LOCAL are what logs or name lookups see.
		/// </summary>
		public static readonly GameState S_2_4_DR_STATS_CURRENT = new GameState("S_2_4_DR_STATS_SELF", false, false);
		public static readonly GameState S_2_6_DR_STATS_OVERALL = new GameState("S_2_6_DR_HIGHSCORES_LOCAL", false, false);
		public static readonly GameState S_2_8_DR_MENU_INGAME = new GameState("S_2_8_DR_MENU_INGAME", false, true);
        public static readonly GameState S_2_9_PAUSE_MENU = new GameState("S_2_9_PAUSE_MENU", false, true);

        // TOURNAMENT
        public static readonly GameState S_3_0_TM_TOURNAMENT_LIST = new GameState("S_3_0_TM_TOURNAMENT_LIST", false, false);
		public static readonly GameState S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY = new GameState("S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY", false, false);
		public static readonly GameState S_3_2_TM_TOURNAMENT_INFO = new GameState("S_3_2_TM_TOURNAMENT_INFO", false, false);
		public static readonly GameState S_3_4_TM_TOURNAMENT_INFO_TOO_LATE = new GameState("S_3_4_TM_TOURNAMENT_INFO_TOO_LATE", false, false);
		public static readonly GameState S_3_5_TM_MENU_INGAME = new GameState("S_3_5_TM_MENU_INGAME", false, true);
		public static readonly GameState S_4_0_TM_MAP = new GameState("S_4_0_TM_MAP", false, false);
		public static readonly GameState S_4_0_6_TOURNAMENT_ENDED = new GameState("S_4_0_6_TOURNAMENT_ENDED", false, false);
		public static readonly GameState S_4_2_TM_SWING_MODE = new GameState("S_4_2_TM_SWING_MODE", false, true);
		public static readonly GameState S_4_3_TM_REPLAY = new GameState("S_4_3_TM_REPLAY", true, true);
		public static readonly GameState S_4_4_TM_HOLE_COMPLETED = new GameState("S_4_4_TM_HOLE_COMPLETED", false, true);
        public static readonly GameState S_4_5_TM_TOURNAMENT_COMPLETED = new GameState("S_4_5_TM_TOURNAMENT_COMPLETED", false, true);
        public static readonly GameState S_4_6_TM_STATS_GLOBAL = new GameState("S_4_6_TM_STATS_GLOBAL", false, false);
    }

}
