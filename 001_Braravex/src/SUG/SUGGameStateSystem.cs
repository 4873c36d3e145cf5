/*
 * Builds the app's screen-flow state machine on top of GameStateSystem, with the main menu as
 * root. InitializeStateMachine declares every screen and the triggers that move between them. Some
 * startup routes are fixed from saved progress flags when the machine is built, while tutorial and
 * last-state guards are evaluated each time a trigger fires. FireInitialTrigger then moves out of
 * INITIALIZING to the splash screen when that trigger is permitted, and PostInitialize routes the
 * Android back button into the ON_BACK trigger. Leaving the user-creation screen by back
 * additionally raises OnBackFromRootCreateUser.
 */
using System;
using Braravex;
using Braravex.Core;
using UnityEngine;

namespace Braravex.SUG
{
    public class SUGGameStateSystem : GameStateSystem
    {
        public SUGGameStateSystem() : base(true) { }

        /// <summary>
        /// Raised after the base back handling, only when back is pressed on S_0_3_CREATE_USER and
        /// a handler is attached.
        /// </summary>
        public event Action OnBackFromRootCreateUser;

        private static readonly GameState EDITOR_STARTING_STATE = SUGGameStates.S_4_6_TM_STATS_GLOBAL;
        private const bool USE_EDITOR_OVERRIDE = false;

        protected override GameState ROOT_STATE
        {
            get { return SUGGameStates.S_1_0_MAIN_MENU; }
        }

        public override void PostInitialize()
        {
            // The base setup runs first; the back-button hook is optional, so with no
            // AndroidButtonEventDispatcher registered, no back presses are forwarded from here.
            base.PostInitialize();
            AndroidButtonEventDispatcher dispatcher;
            if ( Main.TryGetSystem(out dispatcher) )
            {
                dispatcher.OnBack += delegate
                {
                    // Each dispatcher back event becomes the generic ON_BACK trigger, so the
                    // per-state ON_BACK permits below decide where it leads.
                    Fire(GameStateSystem.ON_BACK);
                };
            }
        }

        protected override void InitializeStateMachine()
        {
            base.InitializeStateMachine();

            // The swing recorder is a side screen whose only exit configured here is
            // ON_GOTO_PARENT_MENU to the main menu.
            stateMachine.Configure( SUGGameStates.SWING_RECORDER )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_1_0_MAIN_MENU );

            // Both flags are read once, while the machine is being built; the splash and
            // language-selection routes chosen from them are not re-evaluated if the flags change
            // later. Only an empty language string counts as unselected; a null value compares as
            // selected.
            bool hasSelectedLanguage = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.currentLanguage != string.Empty;
            bool hasCompletedIntroTutorial = Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedIntroTutorial;

            //Startups
            stateMachine.Configure( GameStateSystem.INITIALIZING )
                .Permit( SUGGameStateTriggers.ON_APP_INITIALIZED, SUGGameStates.S_0_4_SPLASH_SCREEN );

            // Exactly one splash route is installed. Example: a language already chosen but the
            // intro unfinished gives splash -> intro slides -> login on successive ON_PROCEED
            // triggers.
            if ( !hasSelectedLanguage )
            {
                stateMachine.Configure( SUGGameStates.S_0_4_SPLASH_SCREEN )
                    .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_0_LANGUAGE_SELECTION );
            }
            else if ( !hasCompletedIntroTutorial )
            {
                stateMachine.Configure( SUGGameStates.S_0_4_SPLASH_SCREEN )
                    .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_1_INTRO_SLIDES );
            }
            else
            {
                stateMachine.Configure( SUGGameStates.S_0_4_SPLASH_SCREEN )
                    .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_2_LOGIN );
            }

            //Initial Language Selection -> Intro Slides
            if ( !hasCompletedIntroTutorial )
            {
                // Reached only when no language was saved; it skips the intro slides if the intro
                // tutorial is already complete.
                stateMachine.Configure( SUGGameStates.S_0_0_LANGUAGE_SELECTION )
                    .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_1_INTRO_SLIDES );
            }
            else
            {
                stateMachine.Configure( SUGGameStates.S_0_0_LANGUAGE_SELECTION )
                    .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_2_LOGIN );
            }


            stateMachine.Configure( SUGGameStates.S_0_1_INTRO_SLIDES )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_0_2_LOGIN );

            //Login-Random-Create User-Terms
            stateMachine.Configure( SUGGameStates.S_0_2_LOGIN )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_CREATE_USER, SUGGameStates.S_0_3_CREATE_USER );

            // User creation either finishes at the main menu or opens the participation terms,
            // whose ON_BACK returns here.
            stateMachine.Configure( SUGGameStates.S_0_3_CREATE_USER )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_TERMS, SUGGameStates.S_0_5_PARTICIPATION_TERMS );

            stateMachine.Configure( SUGGameStates.S_0_5_PARTICIPATION_TERMS )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_0_3_CREATE_USER );

            //Main Menu

            stateMachine.Configure( SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_RULES, SUGGameStates.S_1_3_RULES )
                .Permit( SUGGameStateTriggers.ON_GOTO_SETTINGS, SUGGameStates.S_1_2_SETTINGS )
                .Permit( SUGGameStateTriggers.ON_GOTO_TOURNAMENT_LIST, SUGGameStates.S_3_0_TM_TOURNAMENT_LIST )
                .Permit( SUGGameStateTriggers.ON_GOTO_SWING_RECORDER, SUGGameStates.SWING_RECORDER )
                .Permit( SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO, SUGGameStates.S_3_2_TM_TOURNAMENT_INFO );

            // Configuring the same state again adds to its existing permits. The two guards on
            // ON_GOTO_DRIVING_RANGE are exact opposites and read the saved flag at fire time, so
            // first-time players see the driving-range tutorial and returning players go straight
            // to its menu.
            stateMachine.Configure( SUGGameStates.S_1_0_MAIN_MENU )
                .PermitIf( SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE, SUGGameStates.S_2_0_DR_TUTORIAL, () =>
                {
                    return !Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedDrivingRangeTutorial;
                } )
                .PermitIf( SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE, SUGGameStates.S_2_1_DR_MENU, () =>
                {
                    return Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedDrivingRangeTutorial;
                } );

            // Settings gets no outgoing transitions of its own here.
            stateMachine.Configure( SUGGameStates.S_1_2_SETTINGS );
            stateMachine.Configure( SUGGameStates.S_1_3_RULES )
                .Permit( SUGGameStateTriggers.ON_SHOW_TUTORIAL, SUGGameStates.S_2_0_DR_TUTORIAL );

            // The tutorial's ON_PROCEED target depends on LastState: tournament info -> tournament
            // map, main menu or driving-range menu -> driving-range menu, rules -> main menu. From
            // any other previous state no guard passes and no transition is available. Example: on
            // tournament info with the tournament tutorial unfinished, ON_PLAY enters the
            // tutorial, and ON_PROCEED then lands on S_4_0_TM_MAP.
            stateMachine.Configure( SUGGameStates.S_2_0_DR_TUTORIAL )
                .PermitIf( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_4_0_TM_MAP, () =>
                {
                    return LastState == SUGGameStates.S_3_2_TM_TOURNAMENT_INFO;
                } )
                .PermitIf( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_2_1_DR_MENU, () =>
                {
                    return LastState == SUGGameStates.S_1_0_MAIN_MENU;
                } )
                .PermitIf( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_1_0_MAIN_MENU, () =>
                {
                    return LastState == SUGGameStates.S_1_3_RULES;
                } )
                .PermitIf( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_2_1_DR_MENU, () =>
                {
                    return LastState == SUGGameStates.S_2_1_DR_MENU;
                } );

            // Driving-range hub; its ON_SHOW_TUTORIAL pairs with the tutorial's LastState ==
            // S_2_1_DR_MENU guard to come back here.
            stateMachine.Configure( SUGGameStates.S_2_1_DR_MENU )
                .Permit( SUGGameStateTriggers.ON_PLAY, SUGGameStates.S_2_2_DR_DIFFICULTY )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_2_6_DR_STATS_OVERALL )
                .Permit( SUGGameStateTriggers.ON_SHOW_TUTORIAL, SUGGameStates.S_2_0_DR_TUTORIAL )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU );

            // Choosing a difficulty proceeds to the map; back returns to the driving-range menu.
            stateMachine.Configure( SUGGameStates.S_2_2_DR_DIFFICULTY )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_2_3_DR_MAP )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_2_1_DR_MENU );

            // The driving-range play loop is map -> swing mode -> replay -> map, repeated until
            // the replay fires ON_MODE_COMPLETED and moves on to the current-session stats.
            stateMachine.Configure( SUGGameStates.S_2_3_DR_MAP )
                .Permit( SUGGameStateTriggers.ON_GOTO_SWING_MODE, SUGGameStates.S_2_3_1_DR_SWING_MODE )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_2_6_DR_STATS_OVERALL )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_8_DR_MENU_INGAME )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_2_8_DR_MENU_INGAME );

            stateMachine.Configure( SUGGameStates.S_2_3_1_DR_SWING_MODE )
                .Permit( SUGGameStateTriggers.ON_SWING_COMPLETE, SUGGameStates.S_2_3_2_DR_REPLAY )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_8_DR_MENU_INGAME );

            // ON_BACK is explicitly ignored here, so a back press during the replay is accepted
            // without any transition.
            stateMachine.Configure( SUGGameStates.S_2_3_2_DR_REPLAY )
                .Permit( SUGGameStateTriggers.ON_REPLAY_FINISHED, SUGGameStates.S_2_3_DR_MAP )
                .Permit( SUGGameStateTriggers.ON_MODE_COMPLETED, SUGGameStates.S_2_4_DR_STATS_CURRENT )
                .Ignore( GameStateSystem.ON_BACK );

            stateMachine.Configure( SUGGameStates.S_2_4_DR_STATS_CURRENT )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_2_1_DR_MENU )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_8_DR_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_PLAY, SUGGameStates.S_2_2_DR_DIFFICULTY )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_2_6_DR_STATS_OVERALL );

            stateMachine.Configure( SUGGameStates.S_2_6_DR_STATS_OVERALL )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU );

            // Both resuming (ON_PROCEED) and back return to the map; only ON_GOTO_PARENT_MENU
            // leaves for the driving-range menu.
            stateMachine.Configure( SUGGameStates.S_2_8_DR_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_2_3_DR_MAP )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_2_1_DR_MENU )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_2_3_DR_MAP );

            // Firing ON_BURGER_MENU again leads to the main menu, not to the screen the menu was
            // opened from; no ON_BACK route is configured here.
            stateMachine.Configure( SUGGameStates.S_2_9_PAUSE_MENU )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_SETTINGS, SUGGameStates.S_1_2_SETTINGS )
                .Permit( SUGGameStateTriggers.ON_GOTO_RULES, SUGGameStates.S_1_3_RULES );

            // The list reaches one of three info screens through separate triggers, so the caller
            // decides whether a tournament is early, open or late before firing.
            stateMachine.Configure( SUGGameStates.S_3_0_TM_TOURNAMENT_LIST )
                .Permit( SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO, SUGGameStates.S_3_2_TM_TOURNAMENT_INFO )
                .Permit( SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO_TOO_EARLY, SUGGameStates.S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY )
                .Permit( SUGGameStateTriggers.ON_GOTO_TOURNAMENT_INFO_TOO_LATE, SUGGameStates.S_3_4_TM_TOURNAMENT_INFO_TOO_LATE )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU );

            stateMachine.Configure( SUGGameStates.S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_3_0_TM_TOURNAMENT_LIST )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE, SUGGameStates.S_2_1_DR_MENU );

            // ON_PLAY is guarded by the saved tournament-tutorial flag, read at fire time: if
            // unfinished it goes through the driving-range tutorial screen, and if finished
            // straight to the tournament map.
            stateMachine.Configure( SUGGameStates.S_3_2_TM_TOURNAMENT_INFO )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_3_0_TM_TOURNAMENT_LIST )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU )
                .PermitIf( SUGGameStateTriggers.ON_PLAY, SUGGameStates.S_2_0_DR_TUTORIAL, () =>
                {
                    return !Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedTournamentTutorial;
                } )
                .PermitIf( SUGGameStateTriggers.ON_PLAY, SUGGameStates.S_4_0_TM_MAP, () =>
                {
                    return Main.GetSystem<SUGPersistentDataSystem>().GetData().hasCompletedTournamentTutorial;
                } );

            stateMachine.Configure( SUGGameStates.S_3_4_TM_TOURNAMENT_INFO_TOO_LATE )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_3_0_TM_TOURNAMENT_LIST )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_2_9_PAUSE_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_4_6_TM_STATS_GLOBAL );

            // In-tournament menu, entered by ON_BURGER_MENU from the map, the hole-completed
            // screen and the tournament-completed screen.
            stateMachine.Configure( SUGGameStates.S_3_5_TM_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_4_0_TM_MAP )
                .Permit( SUGGameStateTriggers.ON_GOTO_SETTINGS, SUGGameStates.S_1_2_SETTINGS )
                .Permit( SUGGameStateTriggers.ON_GOTO_RULES, SUGGameStates.S_1_3_RULES )
                .Permit( SUGGameStateTriggers.ON_GOTO_MAIN_MENU, SUGGameStates.S_1_0_MAIN_MENU );

            // Besides swinging, the tournament map can be left when the tournament timeframe
            // elapses or when the mode is completed.
            stateMachine.Configure( SUGGameStates.S_4_0_TM_MAP )
                .Permit( SUGGameStateTriggers.ON_GOTO_SWING_MODE, SUGGameStates.S_4_2_TM_SWING_MODE )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_3_5_TM_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_4_6_TM_STATS_GLOBAL )
                .Permit( SUGGameStateTriggers.ON_TOURNAMENT_TIMEFRAME_ELAPSED, SUGGameStates.S_4_0_6_TOURNAMENT_ENDED )
                .Permit( SUGGameStateTriggers.ON_MODE_COMPLETED, SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED );

            stateMachine.Configure( SUGGameStates.S_4_0_6_TOURNAMENT_ENDED )
                .Permit( SUGGameStateTriggers.ON_GOTO_PARENT_MENU, SUGGameStates.S_1_0_MAIN_MENU )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_4_6_TM_STATS_GLOBAL );

            stateMachine.Configure( SUGGameStates.S_4_2_TM_SWING_MODE )
                .Permit( SUGGameStateTriggers.ON_SWING_COMPLETE, SUGGameStates.S_4_3_TM_REPLAY )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_4_0_TM_MAP );

            // After a replay the caller chooses one of three triggers: continue on the map, show
            // the hole result, or show the tournament result.
            stateMachine.Configure( SUGGameStates.S_4_3_TM_REPLAY )
                .Permit( SUGGameStateTriggers.ON_REPLAY_FINISHED, SUGGameStates.S_4_0_TM_MAP )
                .Permit( SUGGameStateTriggers.ON_REPLAY_FINISHED_HOLE_COMPLETED, SUGGameStates.S_4_4_TM_HOLE_COMPLETED )
                .Permit( SUGGameStateTriggers.ON_MODE_COMPLETED, SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED );

            stateMachine.Configure( SUGGameStates.S_4_4_TM_HOLE_COMPLETED )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_3_5_TM_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_4_0_TM_MAP );

            stateMachine.Configure( SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED )
                .Permit( SUGGameStateTriggers.ON_BURGER_MENU, SUGGameStates.S_3_5_TM_MENU_INGAME )
                .Permit( SUGGameStateTriggers.ON_GOTO_STATS, SUGGameStates.S_4_6_TM_STATS_GLOBAL )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_4_0_TM_MAP );

            // ON_BACK returns to the tournament map even when the stats were opened from the
            // too-late or ended screens.
            stateMachine.Configure( SUGGameStates.S_4_6_TM_STATS_GLOBAL )
                .Permit( GameStateSystem.ON_BACK, SUGGameStates.S_4_0_TM_MAP )
                .Permit( SUGGameStateTriggers.ON_PROCEED, SUGGameStates.S_1_0_MAIN_MENU );
        }

        protected override void FireInitialTrigger()
        {
            base.FireInitialTrigger();
            // CanFire guards the trigger, so if the current state does not permit
            // ON_APP_INITIALIZED the call is skipped instead of fired; FlushStack runs either way.
            if ( CanFire( SUGGameStateTriggers.ON_APP_INITIALIZED ) )
                Fire( SUGGameStateTriggers.ON_APP_INITIALIZED );

            FlushStack();
        }

        protected override void OnBackPressed( GameState state )
        {
            base.OnBackPressed( state );
            if ( state == SUGGameStates.S_0_3_CREATE_USER && OnBackFromRootCreateUser != null )
                OnBackFromRootCreateUser();
        }
    }
}
