/*
 * Polls the local player's own tournament record and passes it on as events: position, ball
 * position, completed holes, swing count, running out of swings, and the parsed player state. The
 * same values are stored in fields that other systems can read. By default it starts polling at
 * PostInitialize, but Poll sends nothing while the controller has no current tournament. It also
 * acts as an ILocationProvider through CurrentLocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex;
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.TM.StateMachine;

namespace Braravex.SUG.TM.Networking
{
    public class TournamentPlayerPollingService : PollingService<TournamentPlayerResponse>, ILocationProvider
    {
        private const double DEFAULT_TICK_RATE_MS = 3000;
        private const bool DEFAULT_START_ACTIVE = true;

        private TournamentModeControlSystem controlSystem;
        private TMState currentState;

        private GeoPoint currentLocation;
        private GeoPoint currentBallLocation;
        private List<long> currentCompletedHoles;
        /// <summary>
        /// Acts as a latch so that OnSwingsConsumed is raised once each time the swings run out,
        /// not on every poll.
        /// </summary>
        private bool allSwingsConsumed;

        public event Action<Braravex.SUG.TM.StateMachine.TMState> OnPlayerStateUpdated;

        public event Action<GeoPoint> OnBallLocationUpdated;

        public event Action<GeoPoint> OnLocationUpdated;

        public event Action<List<long>> OnCompletedHolesUpdated;

        public event ProgressHandler<int> OnSwingCountUpdated;

        public event Action OnSwingsConsumed;

        public GeoPoint CurrentLocation
        {
            get { return currentLocation; }
        }

        public bool AllSwingsConsumed
        {
            get
            {
                return allSwingsConsumed;
            }
        }

        public GeoPoint CurrentBallLocation
        {
            get
            {
                return currentBallLocation;
            }
        }

        public List<long> CurrentCompletedHoles
        {
            get
            {
                return currentCompletedHoles;
            }
        }

        public TournamentPlayerPollingService() : this(DEFAULT_TICK_RATE_MS, DEFAULT_START_ACTIVE)
        {
        }

        public TournamentPlayerPollingService(double tickRateMs, bool startActive) : base(tickRateMs, startActive)
        {
            currentCompletedHoles = new List<long>();
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            controlSystem = Main.GetSystem<TournamentModeControlSystem>();
        }

        protected override void HandleOnConfigUpdated(Config config)
        {
            SetTickRate(config.tournament_player);
        }

        protected override void Poll()
        {
            // can't query if not participant of any tournament
            if (controlSystem.CurrentTournament == null)
                return;
            DataProvider.Request<TournamentPlayerResponse>(new GetTournamentPlayerSelf(TournamentId), HandleResponse);
        }

        protected override void HandleResponse(TournamentPlayerResponse response)
        {
            GeoPoint location = response.data.player_location;
            // Location and ball events fire only when != reports a change from the stored value,
            // so a repeated position raises nothing.
            if (currentLocation != location)
            {
                currentLocation = location;
                if (OnLocationUpdated != null)
                    OnLocationUpdated(location);
            }

            GeoPoint ballLocation = response.data.ball_location;
            if (currentBallLocation != ballLocation)
            {
                currentBallLocation = ballLocation;
                if (OnBallLocationUpdated != null)
                    OnBallLocationUpdated(ballLocation);
            }

            // Completed holes are replaced and announced on every response, whether or not they
            // changed.
            var completedHoles = response.data.completed_holes.Select(x => x.id).ToList();
            currentCompletedHoles = completedHoles;
            if (OnCompletedHolesUpdated != null)
                OnCompletedHolesUpdated(completedHoles);

            int total = response.data.stats.AvailableHitCount;
            int value = response.data.stats.HitCount;
            // Example: AvailableHitCount 5 and HitCount 3 report progress of 3 of 5 and leave 2
            // swings.
            int remainingSwings = response.data.stats.AvailableHitCount - response.data.stats.HitCount;

            if (OnSwingCountUpdated != null)
                OnSwingCountUpdated(new IntProgress(value, total));

            // With HitCount 5 of 5, remaining is 0: the first such response raises
            // OnSwingsConsumed and sets the flag. Later responses stay quiet until one with swings
            // left clears the flag, and then the next time the swings run out the event fires
            // again.
            if (remainingSwings <= 0)
            {
                if (!allSwingsConsumed)
                {
                    if (OnSwingsConsumed != null)
                        OnSwingsConsumed();
                    allSwingsConsumed = true;
                }
            }
            else
            {
                allSwingsConsumed = false;
            }

            // Parsing is handed to TournamentModeControlSystem, which is only assigned in
            // PostInitialize.
            var tmState = controlSystem.Parse(response.data.player_state);
            currentState = tmState;
            if (OnPlayerStateUpdated != null)
                OnPlayerStateUpdated(tmState);
            // This is called last, so OnUpdate subscribers and one-time callbacks run with every
            // field already updated.
            base.HandleResponse(response);
        }

        /// <summary>
        /// Lets a response obtained elsewhere go through the same path, including its events and
        /// one-time callbacks.
        /// </summary>
        public void HandleResponseExternal(TournamentPlayerResponse response)
        {
            HandleResponse(response);
        }
    }
}
