/*
 * Gathers values for a replay display and re-raises them as its own events. Distance to target and
 * distance travelled come from ReplayPlaybackSystem. A single integer, whose meaning depends on
 * the game mode, comes from driving-range and tournament events. It also remembers which mode
 * system is active, set when a driving-range round or a tournament starts and cleared when it
 * ends, and asks that system for the distance to target whenever the ball's position changes.
 * PostInitialize subscribes to all three systems, so they must be registered with Main before it
 * runs.
 */
using Braravex.Engine.Map;
using Braravex.SUG.DR;
using Braravex.SUG.TM;

using UnityEngine;

namespace Braravex.SUG
{
    public class ReplayMetaDataProvider : ISystem
    {
        public event System.Action<float> OnDistanceToTargetUpdated;
        public event System.Action<float> OnDistanceTravelledUpdated;
        public event System.Action<int> OnRightValueUpdated;

        DrivingRangeSystem drivingRangeSystem;
        TournamentModeControlSystem tournamentModeSystem;

        /// <summary>
        /// The driving-range or tournament system currently in play, or null between rounds and
        /// tournaments.
        /// </summary>
        SUGGameModeSystem currentGameModeSystem;

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            ReplayPlaybackSystem replayPlaybackSystem = Main.GetSystem<ReplayPlaybackSystem>();

            // setup events
            replayPlaybackSystem.OnDistanceToTargetUpdated += HandleOnDistanceToTargetUpdated;
            replayPlaybackSystem.OnDistanceTravelledUpdated += HandleOnDistanceTravelledUpdated;
            replayPlaybackSystem.OnCurrentBallLocationUpdated += HandleOnCurrentBallLocationUpdated;

            drivingRangeSystem = Main.GetSystem<DrivingRangeSystem>();
            drivingRangeSystem.OnRoundStarted += HandleOnDrivingRangeRoundStarted;
            drivingRangeSystem.OnRoundEnded += HandleOnDrivingRangeRoundEnded;
            drivingRangeSystem.OnActiveTargetSelected += (DrivingRangeTarget target) => {
                // Selecting a target starts its count at 1.
                HandleOnRightValueUpdated(1);
            };
            drivingRangeSystem.OnActiveTargetRemainingBallCountUpdated += (remaining, total) => {
                // Shows the 1-based number of the ball now in play: with 10 balls in total and 10
                // remaining the value is 10 - 9 = 1, and with 3 remaining it is 10 - 2 = 8.
                HandleOnRightValueUpdated(total - (remaining - 1));
            };

            tournamentModeSystem = Main.GetSystem<TournamentModeControlSystem>();
            // In a tournament the value is the hit count of the finished hole, and each
            // swing-count update then replaces it.
            tournamentModeSystem.OnHoleCompleted += (name, hitCount) => {
                HandleOnRightValueUpdated(hitCount);
            };
            tournamentModeSystem.OnSwingCountUpdated += (progress) => {
                HandleOnRightValueUpdated(progress.Value);
            };
            tournamentModeSystem.OnEnterTournament += HandleOnTournamentModeStarted;
            tournamentModeSystem.OnLeaveTournament += HandleOnTournamentModeEnded;

        }

        void HandleOnDrivingRangeRoundStarted(DrivingRangeRound round)
        {
            Debug.Log("HandleOnDrivingRangeRoundStarted@ReplayMetaDataProvider: " + round);

            currentGameModeSystem = drivingRangeSystem;
        }

        void HandleOnDrivingRangeRoundEnded(DrivingRangeRound round)
        {
            Debug.Log("HandleOnDrivingRangeRoundEnded@ReplayMetaDataProvider: " + round);

            currentGameModeSystem = null;
        }

        void HandleOnTournamentModeStarted()
        {
            Debug.Log("HandleOnTournamentModeStarted@ReplayMetaDataProvider");

            currentGameModeSystem = Main.GetSystem<TournamentModeControlSystem>();
        }

        void HandleOnTournamentModeEnded()
        {
            Debug.Log("HandleOnTournamentModeEnded@ReplayMetaDataProvider");

            currentGameModeSystem = null;
        }

        void HandleOnCurrentBallLocationUpdated(GeoPoint geoPoint)
        {
            // The mode system gives kilometers and the event carries meters, so 0.125 km is sent
            // as 125.
            double distanceToTarget = currentGameModeSystem.GetDistanceToTargetKm(geoPoint);
            float distanceToTargetMeters = (float)(distanceToTarget * 1000);

            if (OnDistanceToTargetUpdated != null)
            {
                OnDistanceToTargetUpdated(distanceToTargetMeters);
            }
        }

        void HandleOnDistanceTravelledUpdated(float distanceMeters)
        {
            if (OnDistanceTravelledUpdated != null)
            {
                OnDistanceTravelledUpdated(distanceMeters);
            }
        }

        /// <summary>
        /// This handler and the ball-location handler both raise OnDistanceToTargetUpdated, one
        /// with the playback system's own figure and one with the figure from the active mode.
        /// </summary>
        void HandleOnDistanceToTargetUpdated(float distanceMeters)
        {
            if (OnDistanceToTargetUpdated != null)
            {
                OnDistanceToTargetUpdated(distanceMeters);
            }
        }

        void HandleOnRightValueUpdated(int value)
        {
            if (OnRightValueUpdated != null)
            {
                OnRightValueUpdated(value);
            }
        }

        public void Reset()
        {
        }


    }
}
