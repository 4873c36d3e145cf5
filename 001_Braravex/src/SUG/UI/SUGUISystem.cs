/*
 * Registers the game's UI panels with the base UISystem and binds each to the game states it
 * belongs to. Panels listed with several states are shared between the DR and TM flows. The DR-
 * and TM-prefixed panels each belong to one state, and some panels are passed no state at all.
 */
using Braravex.Core.UI;
using Braravex.SUG.UI;
using Braravex.SOLBEVAN;
using Braravex.SOLBEVAN.UI;

namespace Braravex.SUG.UI {

    public class SUGUISystem : UISystem {

        /// <summary>
        /// The logging flag goes straight to the base UISystem.
        /// </summary>
        public SUGUISystem(bool enableLogging) : base(enableLogging) {}

        protected override void InitializePrimaryPanels() {
            // The base registration runs first, so its panels are in place before these.
            base.InitializePrimaryPanels();

            LoadPanel<PnlSwingRecorder>(SUGGameStates.SWING_RECORDER);

            LoadPanel<PnlBackground>();
            LoadPanel<PnlDebugShowGameState>();
            LoadPanel<PnlDebugShowGPS>();
            LoadPanel<PnlDebugShowRuntimeContext>();
            LoadPanel<PnlFullscreenPopup>();
            LoadPanel<PnlInfo_Top_Compact>();
            LoadPanel<PnlInfo_Top_Extended>();
            LoadPanel<PnlLoadingOverlay>();

            // The menu bar spans the DR menu and difficulty states and the tournament list and
            // info states, including the too-early and too-late variants.
            LoadPanel<PnlMenuBar>(
                SUGGameStates.S_2_1_DR_MENU,
                SUGGameStates.S_2_2_DR_DIFFICULTY,
                SUGGameStates.S_3_0_TM_TOURNAMENT_LIST,
                SUGGameStates.S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY,
                SUGGameStates.S_3_4_TM_TOURNAMENT_INFO_TOO_LATE,
                SUGGameStates.S_3_2_TM_TOURNAMENT_INFO
            );

            LoadPanel<PnlTM_MapTopBar>(
                SUGGameStates.S_4_0_TM_MAP,
                SUGGameStates.S_4_4_TM_HOLE_COMPLETED,
                SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED
            );

            // One shared burger menu covers both in-game menus and the pause menu. Each of these
            // states also gets a mode-specific burger panel further down.
            LoadPanel<PnlBurgerMenuShared>(
                SUGGameStates.S_2_8_DR_MENU_INGAME,
                SUGGameStates.S_2_9_PAUSE_MENU,
                SUGGameStates.S_3_5_TM_MENU_INGAME
            );

            // The TM map state ends up with three panels: this shared map, PnlTM_MapTopBar and
            // PnlTM_MapView.
            LoadPanel<PnlMapShared>(
                SUGGameStates.S_2_3_DR_MAP,
                SUGGameStates.S_4_0_TM_MAP
            );

            // Each swing mode state combines this shared panel, the line renderer and its own
            // mode's swing panel.
            LoadPanel<PnlSwingShared>(
                SUGGameStates.S_2_3_1_DR_SWING_MODE,
                SUGGameStates.S_4_2_TM_SWING_MODE
            );

            // Of the swing panels, only the line renderer is also bound to the replay states.
            LoadPanel<PnlSwingLineRenderer>(
                SUGGameStates.S_2_3_1_DR_SWING_MODE,
                SUGGameStates.S_4_2_TM_SWING_MODE,
                SUGGameStates.S_2_3_2_DR_REPLAY,
                SUGGameStates.S_4_3_TM_REPLAY
            );

            LoadPanel<PnlReplayShared>(
                SUGGameStates.S_2_3_2_DR_REPLAY,
                SUGGameStates.S_4_3_TM_REPLAY
            );

            // From here on, each call binds one panel to exactly one state.
            LoadPanel<PnlLanguageSelection>(SUGGameStates.S_0_0_LANGUAGE_SELECTION);
            LoadPanel<PnlIntroSlides>(SUGGameStates.S_0_1_INTRO_SLIDES);
            LoadPanel<PnlLogin>(SUGGameStates.S_0_2_LOGIN);
            LoadPanel<PnlCreateUser>(SUGGameStates.S_0_3_CREATE_USER);
            LoadPanel<PnlSplashScreen>(SUGGameStates.S_0_4_SPLASH_SCREEN);

            LoadPanel<PnlMainMenu>(SUGGameStates.S_1_0_MAIN_MENU);
            LoadPanel<PnlTerms>(SUGGameStates.S_0_5_PARTICIPATION_TERMS);
            LoadPanel<PnlSettings>(SUGGameStates.S_1_2_SETTINGS);
            LoadPanel<PnlRules>(SUGGameStates.S_1_3_RULES);

            LoadPanel<PnlDR_Tutorial>(SUGGameStates.S_2_0_DR_TUTORIAL);
            LoadPanel<PnlDR_Menu>(SUGGameStates.S_2_1_DR_MENU);
            LoadPanel<PnlDR_Difficulty>(SUGGameStates.S_2_2_DR_DIFFICULTY);
            LoadPanel<PnlBurger_DRIngame>(SUGGameStates.S_2_8_DR_MENU_INGAME);
            LoadPanel<PnlDR_MapView>(SUGGameStates.S_2_3_DR_MAP);
            LoadPanel<PnlDR_SwingMode>(SUGGameStates.S_2_3_1_DR_SWING_MODE);
            LoadPanel<PnlDR_Replay>(SUGGameStates.S_2_3_2_DR_REPLAY);
            LoadPanel<PnlBurger_DR>(SUGGameStates.S_2_9_PAUSE_MENU);
            // The DR stats states, like the setup and main menu states above, are bound to no
            // shared panel.
            LoadPanel<PnlDR_StatsCurrent>(SUGGameStates.S_2_4_DR_STATS_CURRENT);
            LoadPanel<PnlDR_StatsOverall>(SUGGameStates.S_2_6_DR_STATS_OVERALL);

            LoadPanel<PnlTM_TournamentList>(SUGGameStates.S_3_0_TM_TOURNAMENT_LIST);
            LoadPanel<PnlTM_TournamentInfo_TooEarly>(SUGGameStates.S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY);
            LoadPanel<PnlTM_TournamentInfo_Active>(SUGGameStates.S_3_2_TM_TOURNAMENT_INFO);
            LoadPanel<PnlTM_TournamentInfo_TooLate>(SUGGameStates.S_3_4_TM_TOURNAMENT_INFO_TOO_LATE);
            LoadPanel<PnlBurger_TMIngame>(SUGGameStates.S_3_5_TM_MENU_INGAME);
            LoadPanel<PnlTM_MapView>(SUGGameStates.S_4_0_TM_MAP);
            // S_4_0_6_TOURNAMENT_ENDED and S_4_6_TM_STATS_GLOBAL appear only in their own calls,
            // so no shared panel from above is bound to them.
            LoadPanel<PnlTM_TournamentEnded>(SUGGameStates.S_4_0_6_TOURNAMENT_ENDED);
            LoadPanel<PnlTM_SwingMode>(SUGGameStates.S_4_2_TM_SWING_MODE);
            LoadPanel<PnlTM_Replay>(SUGGameStates.S_4_3_TM_REPLAY);
            LoadPanel<PnlTM_HoleCompleted>(SUGGameStates.S_4_4_TM_HOLE_COMPLETED);
            LoadPanel<PnlTM_TournamentCompleted>(SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED);
            LoadPanel<PnlTM_StatsGlobal>(SUGGameStates.S_4_6_TM_STATS_GLOBAL);
        }

    }

}
