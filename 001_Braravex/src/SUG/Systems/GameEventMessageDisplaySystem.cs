/*
 * Translates tournament events into info panel requests. PostInitialize subscribes a handler to
 * each TournamentModeControlSystem event it uses. Each handler shows or hides a compact bar, an
 * extended bar or a fullscreen popup through InfoPanelDisplaySystem. Fixed entries come from
 * InfoTopDataType and InfoFullscreenPopupType, while hole selection and hole completion build
 * fresh data with button callbacks. Those callbacks call back into the tournament system or the
 * social share system when pressed.
 */
using Braravex.Unity.Engine.Localization;
using Braravex.SOLBEVAN;

namespace Braravex.SUG.Systems
{
    /// <summary>
    ///     The system responsible for the UI information logic
    /// </summary>
    public class GameEventMessageDisplaySystem : ISystem
    {
        private InfoPanelDisplaySystem displaySystem;

        private static readonly bool DEBUG_MODE = false;

        /// <summary>
        /// Relies on InfoPanelDisplaySystem and TournamentModeControlSystem already being
        /// registered with Main.
        /// </summary>
        public void PostInitialize()
        {
            displaySystem = Main.GetSystem<InfoPanelDisplaySystem>();

            TM.TournamentModeControlSystem tournamentSystem = Main.GetSystem<TM.TournamentModeControlSystem>();

            tournamentSystem.OnStartTournament += HandleOnStartTournament;
            tournamentSystem.OnStartingHoleReached += HandleOnStartingHoleReached;
            tournamentSystem.OnRetrySwing += HandleOnRetrySwing;
            tournamentSystem.OnBallOutOfPlayZone += HandleOnBallOutOfPlayZone;
            tournamentSystem.OnBallPickedUp += HandleOnBallPickedUp;
            tournamentSystem.OnClubCollected += HandleOnClubCollected;
            tournamentSystem.OnSmartSpotted += HandleOnSmartSpotted;
            tournamentSystem.OnSwingsConsumed += HandleOnSwingsConsumed;
            tournamentSystem.OnTournamentTimeOut += HandleOnTournamentTimeOut;
            tournamentSystem.OnHoleInOne += HandleOnHoleInOne;
            tournamentSystem.OnHoleCompleted += HandleOnHoleCompleted;
            tournamentSystem.OnSwingSuccessful += HandleOnSwingSuccessful;
            tournamentSystem.OnSelectedTargetHole += HandleOnSelectedTargetHole;
            tournamentSystem.OnSetTargetHole += HandleOnSetTargetHole;
            tournamentSystem.OnEnterCollectBall += HandleOnEnterCollectBall;
            tournamentSystem.OnEnterCollectPowerups += HandleOnEnterCollectPowerups;
            tournamentSystem.OnEnterSelectTargetHole += HandleOnEnterSelectTargetHole;
            tournamentSystem.OnFinalHoleSelectedFailure += HandleSelectFinalHoleFailure;
        }

        private void HandleOnEnterCollectPowerups()
        {
            displaySystem.TryShowInfoTopCompact(InfoTopDataType.COMPACT_COLLECT_POWERUPS);
        }


        private void HandleOnStartTournament()
        {
            displaySystem.TryShowInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_STARTING_LOCATION);
        }

        private void HandleOnStartingHoleReached()
        {
            // Hides pass the same InfoTopDataType entry as the matching show, since the display
            // system only hides the item it currently holds.
            displaySystem.TryHideInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_STARTING_LOCATION);
        }

        private void HandleOnSwingSuccessful()
        {

        }

        private void HandleOnSelectedTargetHole(TM.HoleData hole)
        {
            // Built fresh on each selection, so TryShowInfoTopExtended never treats it as already
            // shown; it replaces the bar unless the current data has a higher priority.
            InfoTopExtendedData data = new InfoTopExtendedData(
                5000,
                EventType.INFO,
                hole.Name,
                SOLBEVANLoc._4_0_BTN_TG_LOCK,
                "Zielloch_440x440", false);

            // The target hole prompt is removed before the extended bar with the lock button
            // appears.
            displaySystem.TryHideInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_TARGET_HOLE);
            displaySystem.TryShowInfoTopExtended(data, () =>
            {
                // The tournament system is looked up when the button is pressed rather than
                // captured here.
                Main.GetSystem<TM.TournamentModeControlSystem>().SetTargetHole(hole);
            });
        }

        private void HandleOnSetTargetHole(TM.HoleData hole)
        {
            // The unconditional hide is used because the data built on selection is not kept, so
            // there is no instance to pass to TryHideInfoTopExtended.
            displaySystem.HideInfoTopExtended();
        }

        private void HandleOnEnterCollectBall()
        {
            displaySystem.TryShowInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL);
        }

        private void HandleOnEnterSelectTargetHole()
        {
            displaySystem.TryShowInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_TARGET_HOLE);
        }

        private void HandleOnTournamentTimeOut()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.TOURNAMENT_TIME_OUT);
        }

        private void HandleOnSwingsConsumed()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.SWINGS_CONSUMED);
        }

        private void HandleOnSmartSpotted()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.SMART_SPOTTED);
        }

        private void HandleOnClubCollected()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.CLUB_COLLECTED);
        }

        private void HandleOnBallPickedUp()
        {
            displaySystem.TryHideInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL);
            // The go-to-ball prompt is cleared before the popup; each request is judged only
            // against its own slot.
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.SAFETY_FIRST);
        }

        private void HandleOnBallOutOfPlayZone()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.BALL_OUT_OF_PLAYZONE);
        }

        private void HandleOnRetrySwing()
        {
            // The main button passes false and the optional button passes true to
            // DecideResetBallAction.
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.RETRY_SWING, () =>
            {
                Main.GetSystem<TM.TournamentModeControlSystem>().DecideResetBallAction(false);
            }, () =>
            {
                Main.GetSystem<TM.TournamentModeControlSystem>().DecideResetBallAction(true);
            });

        }

        private void HandleOnHoleInOne()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.HOLE_IN_ONE);
        }

        private void HandleOnHoleCompleted(string holeName, int hitCount)
        {
            // The translated title receives the hole name and the translated body the hit count as
            // their first placeholder.
            string title = string.Format(SOLBEVANLoc._4_4_TITLE.GetTranslation(), holeName);
            string body = string.Format(SOLBEVANLoc._4_4_BODY.GetTranslation(), hitCount);

            var data = new BaseInfoFullscreenPopupData(
                1000,
                EventType.SUCCESS,
                title,
                body,
                "T_Icon_Eingelocht",
                "Swoosh_Seite_34",
                SOLBEVANLoc._BTN_OK,
                SOLBEVANLoc._BTN_SHARE);

            // null leaves the main button without a callback; only the optional button shares.
            displaySystem.TryShowInfoFullscreen(data, null, () =>
            {
                var shareText = (string)new LocalizationKey("GENERATED_Exportable/4_4_SHARE_BODY");
                // Remaining holes are read when the share button is pressed, not when the hole was
                // completed.
                var remainingHoles = Main.GetSystem<Braravex.SUG.TM.TournamentModeControlSystem>().NumHolesRemaining;
                // Placeholders {0}, {1} and {2} take hit count, hole name and remaining holes in
                // that order, e.g. 3, "Lake", 5.
                string formattedShareText = string.Format(shareText, hitCount, holeName, remainingHoles);

                onSocialShareTriggered(formattedShareText);
            });
        }

        private void onSocialShareTriggered(string message)
        {
            Main.GetSystem<SocialShareSystem>().ShareAll(message, OnShareComplete);
        }

        private void OnShareComplete()
        {
            // Runs as the completion callback passed to ShareAll and records the share under a
            // fixed label.
            AssemblyCSharp.ParseShareObject.SaveShare("Hole completed");
        }

        private void HandleSelectFinalHoleFailure()
        {
            displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.CANNOT_SELECT_FINAL_HOLE);
        }

        public void Reset()
        {

        }

        public void Tick()
        {

        }
    }
}
