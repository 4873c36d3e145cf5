/*
 * Keeps one marker on the map for the local player's own ball. Ball positions come from
 * TournamentPlayerPollingService. While the map plugin is not ready, the latest position is cached
 * and then placed once the map reports it has initialized. Tournament events drive visibility:
 * acknowledging a replay or entering ball collection shows the marker, and picking the ball up or
 * entering a tournament hides it. Pressing the marker asks the tournament controller to retry the
 * swing, and each placement is reported through OnPositionChanged.
 */
using System;
using Braravex;
using Braravex.Engine.Map;
using Braravex.SUG.Map;
using Braravex.SUG.TM.Networking;

namespace Braravex.SUG.TM.Map
{
    public class OwnBallMarkerDrawerSystem : ISystem
    {
        private MapControlSystem mapControlSystem;
        private TournamentPlayerPollingService pollingService;
        private MarkerToken marker;
        private readonly MarkerType markerType = MarkerType.GOLF_BALL_TM_OWN;

        private GeoPoint cachedPosition;
        /// <summary>
        /// Visibility is applied again after every move, so a moved marker keeps whatever the last
        /// show or hide set.
        /// </summary>
        private bool cachedVisibility;

        public event Action<MarkerToken, GeoPoint> OnPositionChanged;

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            mapControlSystem = Main.GetSystem<MapControlSystem>();
            mapControlSystem.OnMapPluginInitialized += HandleOnMapInitialized;

            pollingService = Main.GetSystem<TournamentPlayerPollingService>();
            pollingService.OnBallLocationUpdated += HandleOnLocationUpdated;

            var tournamentController = Main.GetSystem<TournamentModeControlSystem>();
            tournamentController.OnReplayAcknowledged += ShowMarker;
            tournamentController.OnBallPickedUp += HideMarker;
            tournamentController.OnEnterTournament += HideMarker;
            tournamentController.OnEnterCollectBall += ShowMarker;
        }

        private void ShowMarker()
        {
            // Until the marker exists, show and hide do nothing and cachedVisibility is left
            // unchanged.
            if (marker == null)
                return;
            mapControlSystem.UpdateMarkerVisibility(marker, true);
            cachedVisibility = true;
        }

        private void HideMarker()
        {
            if (marker == null)
                return;
            mapControlSystem.UpdateMarkerVisibility(marker, false);
            cachedVisibility = false;
        }

        private void HandleOnLocationUpdated(GeoPoint geoPoint)
        {
            MoveOrCreateMarker(geoPoint);
        }

        private void HandleOnMapInitialized(OnlineMaps map)
        {
            // A position cached while the map was loading wins over the polling service's current
            // value, and if both are null nothing is placed.
            var position = cachedPosition != null ? cachedPosition : pollingService.CurrentBallLocation;
            MoveOrCreateMarker(position);
        }

        private void MoveOrCreateMarker(GeoPoint geoPoint)
        {
            // With no new point there is nothing to place.
            if (geoPoint == null)
                return;

            if (!mapControlSystem.IsMapInitialized)
            {
                cachedPosition = geoPoint;
                return;
            }

            // A new marker always starts hidden: HideMarker sets cachedVisibility to false and the
            // call below applies that same value, so only a later ShowMarker reveals it.
            if (marker == null)
            {
                marker = mapControlSystem.AddMarker(markerType, geoPoint);
                marker.OnPressed += (obj) =>
                {
                    HandleBallPressed();
                };
                HideMarker();
            }
            else
            {
                mapControlSystem.UpdateMarkerPosition(marker, geoPoint);
            }

            mapControlSystem.UpdateMarkerVisibility(marker, cachedVisibility);

            if (OnPositionChanged != null)
                OnPositionChanged(marker, geoPoint);
        }

        public void Reset()
        {
        }

        private void HandleBallPressed()
        {
            var control = Main.GetSystem<TournamentModeControlSystem>();
            control.RetrySwing();
        }
    }
}
