/*
 * Runs the start-up handshake for a tournament. On entry it shows the loading overlay and sends
 * three requests in a fixed chain: enter the tournament, fetch friends, then fetch the player's
 * own tournament record. Each handler starts the next request only on success. On failure it logs
 * the response and schedules the same request again after RETRY_DELAY, so a failed step never
 * restarts earlier ones, and no retry limit is kept. The last success raises OnInitialized and
 * fires ON_INITIALIZATION_SUCCESSFUL. On exit the overlay is hidden and the four polling services
 * are resumed for the tournament.
 */
using Braravex.SUG.Networking;
using System;
using UnityEngine;

namespace Braravex.SUG.TM.StateMachine
{
    public class Initializing : TMState
    {
        /// <summary>
        /// Delay handed to SlaveMB.Self.ExecuteDelayed before a failed request is repeated; all
        /// three steps use the same value.
        /// </summary>
        private const float RETRY_DELAY = 5f;

        /// <summary>
        /// Raised on each successful final step, just before ON_INITIALIZATION_SUCCESSFUL is fired.
        /// </summary>
        public event System.Action<TournamentPlayerResponse> OnInitialized;

        public override string Name                { get { return "Initializing"; } }

        /// <summary>
        /// False here, as in Standby, while TMState defaults it to true.
        /// </summary>
        public override bool IsActiveState         { get { return false; } }
        public override bool CanSwing              { get { return false; } }
        public override bool HasBall               { get { return false; } }
        public override bool CanSelectTargetHole   { get { return false; } }
        public override bool SnapGPSToBallPosition { get { return false; } }
        public override bool SnapGPSToPlayerPosition { get { return false; } }

        private SUGDataProvider dataProvider;
        private TournamentPlayerResponse tournamentPlayerResponse;

        public Initializing ( ) { }

        public override void Enter ( )
        {
            base.Enter ( );
            Debug.Log ( "Enter@Initializing" );

            Main.GetSystem<Braravex.SUG.UI.LoadingOverlayDisplaySystem> ( ).Show ( null );

            // Kept in a field because the delayed retries reuse it, so it must be set before
            // RequestEnterTournament runs.
            dataProvider = Main.GetSystem<SUGDataProvider> ( );
            RequestEnterTournament ( );
        }

        public override void Tick ( ) { }

        public override void Exit ( )
        {
            base.Exit ( );
            Main.GetSystem<Braravex.SUG.UI.LoadingOverlayDisplaySystem> ( ).Hide ( );
            // Every service is resumed with the tournament id before any is asked to poll
            // instantly, so the immediate polls run for this tournament; Standby.Enter stops these
            // same four services.
            Main.GetSystem<Braravex.SUG.Networking.SendPositionPollingService> ( ).Resume ( Data.TournamentId );
            Main.GetSystem<Networking.TournamentPlayerPollingService> ( ).Resume ( Data.TournamentId );
            Main.GetSystem<WorldDataPollingService> ( ).Resume ( Data.TournamentId );
            Main.GetSystem<Braravex.SUG.Networking.TournamentSwingsPollingService> ( ).Resume ( Data.TournamentId );

            Main.GetSystem<Braravex.SUG.Networking.SendPositionPollingService> ( ).PollInstantly ( null );
            Main.GetSystem<Networking.TournamentPlayerPollingService> ( ).PollInstantly ( null );
            Main.GetSystem<WorldDataPollingService> ( ).PollInstantly ( null );
            Main.GetSystem<Braravex.SUG.Networking.TournamentSwingsPollingService> ( ).PollInstantly ( null );
        }

        void RequestEnterTournament ( )
        {
            // The tournament id is read again from Data on every attempt, so a retry uses the
            // value current at that time.
            int tournamentId = Data.TournamentId;
            dataProvider.Request<SimpleResponse> (
                new EnterTournament ( tournamentId ),
                HandleEnterTournamentResponse,
                null
            );
        }

        void HandleEnterTournamentResponse ( SimpleResponse response )
        {
            // Success moves on to the friends request; the three response types expose their
            // status through differently named members, Response, R and r.
            if ( response.Response == Response.SUCCESS )
            {
                RequestGetFriends ( );
            }
            else
            {
                LogResponse ( response );
                SlaveMB.Self.ExecuteDelayed ( RequestEnterTournament, RETRY_DELAY );
            }
        }

        void RequestGetFriends ( )
        {
            dataProvider.Request<GetFriendsResponse> (
                new GetFriends ( ),
                HandleGetFriendsResponse,
                null
            );
        }

        void HandleGetFriendsResponse ( GetFriendsResponse response )
        {
            if ( response.R == Response.SUCCESS )
            {
                RequestGetTournamentPlayer ( );
            }
            else
            {
                LogResponse ( response );
                SlaveMB.Self.ExecuteDelayed ( RequestGetFriends, RETRY_DELAY );
            }
        }

        void RequestGetTournamentPlayer(  )
        {
            int tournamentId = Data.TournamentId;
            dataProvider.Request<TournamentPlayerResponse> ( 
                new GetTournamentPlayerSelf ( tournamentId ),
                HandleGetTournamentPlayerResponse,
                null
            );
        }

        void HandleGetTournamentPlayerResponse( TournamentPlayerResponse response )
        {
            // The response is stored and the machine advanced only on success; a failure leaves
            // tournamentPlayerResponse unchanged.
            if ( response.r == Response.SUCCESS )
            {
                tournamentPlayerResponse = response;
                if ( OnInitialized != null )
                {
                    OnInitialized ( tournamentPlayerResponse );
                }
                Fire ( TMTrigger.ON_INITIALIZATION_SUCCESSFUL );
            }
            else
            {
                LogResponse ( response );
                SlaveMB.Self.ExecuteDelayed ( RequestGetTournamentPlayer, RETRY_DELAY );
            }
        }

        void LogResponse ( System.Object response )
        {
            Debug.Log ( "LogResponse@Initializing: repsonse=" + response.ToString() );
        }
    }
}
