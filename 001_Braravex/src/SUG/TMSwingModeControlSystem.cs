/*
 * Coordinates tournament swing mode. StartSwingMode stores the start position and bearing and
 * starts offset calculation and sliding recording. EvaluateSwing scores a recorded swing locally
 * and then sends it to the server, and EndSwingMode stops recording and offset calculation.
 * EvaluateSwing relies on an earlier StartSwingMode call for startPoint and startBearing, and
 * EndSwingMode does not clear them.
 */
using Braravex.SUG.Networking;
using Braravex.SUG.TM.Networking;
using Braravex.Engine.Map;
using Braravex.Extensions;
using System;
using UnityEngine;
using Braravex.SUG.TM;
using Braravex.SUG.TM.StateMachine;

namespace Braravex.SUG
{
    public class TMSwingModeControlSystem : ISystem
    {
        public event Action<SwingEvaluationData> OnSwingEvaluated;

        GeoPoint startPoint;
        double startBearing;

        public void Tick ( ) { }
        public void PostInitialize ( ) { }
        public void Reset ( ) { }

        public void StartSwingMode ( GeoPoint startPosition, double targetBearing )
        {
            this.startPoint = startPosition;
            this.startBearing = targetBearing;

            Main.GetSystem<SwingModeOffsetCalculationSystem> ( ).Start ( startBearing );
            Main.GetSystem<SwingRecorderSystem> ( ).StartSlidingRecording ( );
            // The game-state trigger fires only after offset calculation and recording have
            // started.
            Main.GetSystem<Core.GameStateSystem> ( ).Fire ( SUGGameStateTriggers.ON_GOTO_SWING_MODE );
        }

        public void EvaluateSwing ( RawSwing swing, Action<SwingResult> onComplete, Action<Exception> onError )
        {
            if ( startPoint == null ) { throw new Exception ( "startPoint not defined yet." ); }

            // The face direction is a quarter turn from the target bearing, to the left for
            // left-handed players. Bearing 45 gives 135 right-handed, or -45 left-handed before
            // Wrap is applied with bounds 0 and 360.
            double offset = Main.GetSystem<SUGPersistentDataSystem> ( ).GetData ( ).PlayerSettings.isLeftHanded ? -90f : 90f;
            double targetHoleFaceDirection = (startBearing + offset).Wrap ( 0d, 360d );

            Club club = Main.GetSystem<ClubSelectorSystem> ( ).ActiveClub;
            SwingEvaluationSystem evaluationSystem = Main.GetSystem<SwingEvaluationSystem> ( );
            SwingEvaluationData data = evaluationSystem.EvaluateSwing ( swing, club, targetHoleFaceDirection, startPoint );
            // Listeners get the local evaluation before the server request is made, however that
            // request later ends.
            if ( OnSwingEvaluated != null ) { OnSwingEvaluated ( data ); }

            int tournamentId = Main.GetSystem<TournamentModeControlSystem>().CurrentTournament.TournamentId;

            // Send swing
            Main.GetSystem<SUGDataProvider> ( ).Request<SendSwingResponse> (
                new SendSwing ( tournamentId, (float) targetHoleFaceDirection, club, swing ),
                ( SendSwingResponse response ) => { HandleSendSwingResponse ( response, onComplete ); },
                ( Exception e ) => { onError ( e ); HandleSendSwingException ( e ); }
            );
        }

        void HandleSendSwingResponse ( SendSwingResponse response, Action<SwingResult> onComplete )
        {
            // A null response is ignored; on a non-success status the loading overlay is hidden
            // and onComplete is never called.
            if ( response != null )
            {
                if ( response.Response == Response.SUCCESS )
                {
                    onComplete ( response.SwingResult );
                }
                else
                {
                    Main.GetSystem<UI.LoadingOverlayDisplaySystem>().Hide();
                }
            }
        }

        /// <summary>
        /// Runs after the caller's onError and only logs the message.
        /// </summary>
        void HandleSendSwingException ( Exception exception )
        {
            Debug.LogError ( "Unable to send swing data: " + exception.Message );
        }

        public void EndSwingMode ( )
        {
            Main.GetSystem<SwingRecorderSystem> ( ).StopSlidingRecording ( );
            Main.GetSystem<SwingModeOffsetCalculationSystem> ( ).End ( );
        }
    }
}
