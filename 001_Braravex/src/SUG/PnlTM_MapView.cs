/*
 * Tournament map screen that reacts to tournament events by switching between the ball pickup
 * state and swing mode. Init subscribes to the tournament system for the whole panel lifetime,
 * while the shared map panel's swing button is subscribed only between Show and Hide. Each state
 * handler sets three things together: whether swing input is enabled on the shared map panel,
 * whether the club distance preview line is visible, and which GPS marker type is drawn. Pressing
 * swing asks the tournament system to enter swing mode.
 */
using Braravex.SUG.Map;
using Braravex.SUG.TM;
using Braravex.Unity.Engine.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
    public class PnlTM_MapView : Braravex.Core.UI.UIPanel
    {
        PnlMapShared pnlMapShared;

        // [Initialization Groups]
        public override void Init()
        {
            base.Init();
            // The map UI itself lives on a shared panel fetched from the UI system, and this panel
            // only drives it.
            pnlMapShared = Main.GetSystem<Braravex.Core.UI.UISystem>().GetPanel<PnlMapShared>();

            Button btnForceTimeoutTournament = FindComponent<Button>("BtnForceTimeout");
            // Lets the timeframe-elapsed state trigger be fired by hand from the map.
            btnForceTimeoutTournament.onClick.AddListener(HandleOnTournamentTimeframeElapsed);



            TournamentModeControlSystem tournamentModeControlSystem = Main.GetSystem<TournamentModeControlSystem>();

            tournamentModeControlSystem.OnBallPickedUp += HandleOnBallPickedUp;
            tournamentModeControlSystem.OnEnterTournament += HandleOnEnterTournament;
            tournamentModeControlSystem.OnSwingSuccessful += HandleOnSwingSuccessful;
            tournamentModeControlSystem.OnEnterSwingMode += HandleOnEnterSwingMode;
            tournamentModeControlSystem.OnSetTargetHole += HandleOnSetTargetHole;
        }

        // [External Input Handling]
        public override void Show()
        {
            base.Show();

            // Subscribed on Show and removed on Hide, so swing presses are handled only while this
            // panel is visible.
            pnlMapShared.OnBtnSwingPressed += HandleOnBtnSwingPressed;

            AssemblyCSharp.ParseViewVisitObject.ViewVisited("Tournament Mode Map");
        }

        public override void Hide()
        {
            base.Hide();

            pnlMapShared.OnBtnSwingPressed -= HandleOnBtnSwingPressed;

        }

        // [PER FRAME UPDATING]
        public override void UpdateView()
        {
            base.UpdateView();
        }


        private void HandleOnSetTargetHole(TM.HoleData hole)
        {
        }

        private void HandleOnBallPickedUp()
        {
            GPSPositionMarkerDrawerSystem markerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            markerSystem.UpdateMarkerType(MarkerType.GPS_MARKER_BALL);
        }

        private void HandleOnEnterTournament()
        {
            Debug.Log("HandleOnEnterTournament@PnlTM_MapView");


            // Tournament mode always starts by picking up a ball.
            pnlMapShared.EnableSwingInput(false);
            // Hides the distance preview and uses the plain GPS marker, the same state
            // HandleOnSwingSuccessful restores after each swing.
            Main.GetSystem<ClubDistancePreviewLineDrawerSystem>().Hide();

            GPSPositionMarkerDrawerSystem markerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            markerSystem.UpdateMarkerType(MarkerType.GPS_MARKER);
        }

        private void HandleOnSwingSuccessful()
        {
            pnlMapShared.EnableSwingInput(false);
            Main.GetSystem<ClubDistancePreviewLineDrawerSystem>().Hide();

            GPSPositionMarkerDrawerSystem markerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            markerSystem.UpdateMarkerType(MarkerType.GPS_MARKER);
        }


        private void HandleOnEnterSwingMode()
        {
            // The opposite of the pickup state: swing input is turned on, the preview line is
            // shown and the ball marker type is used.
            pnlMapShared.EnableSwingInput(true);
            Main.GetSystem<ClubDistancePreviewLineDrawerSystem>().Show();

            GPSPositionMarkerDrawerSystem markerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            markerSystem.UpdateMarkerType(MarkerType.GPS_MARKER_BALL);
        }

        private void HandleOnTournamentTimeframeElapsed()
        {
            Main.GetSystem<Braravex.Core.GameStateSystem>().Fire(SUGGameStateTriggers.ON_TOURNAMENT_TIMEFRAME_ELAPSED);
        }

        private void HandleOnBtnSwingPressed()
        {
            var system = Main.GetSystem<TournamentModeControlSystem>();
            system.EnterSwingMode();
        }
    }
}
