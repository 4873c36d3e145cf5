/*
 * Runs replay playback of a golf shot on the map. RequestReplay stores the ReplayData.
 * StartPlayback turns the camera to an angled view beside the player, blocks map gestures, locks
 * rotation and moves a golf-ball marker through the data one segment at a time. While isPlaying is
 * set, Tick reports the ball's position and its distance from the first point. On landing the ball
 * becomes a ghost, the target hole takes its end state and, with auto-continue,
 * AcknowledgePlayback is scheduled; that returns the map to top-down, after which interaction
 * returns, isPlaying clears, OnEndPlayback fires and CleanUp releases the data.
 */
using System;

using DG.Tweening;

using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.Map;

using UnityEngine;

namespace Braravex.SUG
{
    /// <summary>
    /// System managing replay playback.
    /// </summary>
    public class ReplayPlaybackSystem : ISystem
    {
        private const bool ENABLE_AUTO_CONTINUE_DEFAULT = true;
        private const float DELAY_AFTER_LANDING_SECONDS_DEFAULT = 1.5f;

        public event Action<ReplayData> OnReplayDataReceived;
        public event Action<ReplayData> OnStartPlayback;
        public event Action<ReplayData> OnRestartPlayback;
        public event Action<ReplayData> OnReplayAcknowledged; // event is triggered when replay is over and players wants to continue playing
        public event Action<ReplayData> OnEndPlaybackImmediate; // triggered the moment the golfball lands, not to be confused with OnReplayAcknowledged, which happens a little later (delayed)

        public event Action<ReplayData> OnEndPlayback;

        public event Action<float> OnDistanceToTargetUpdated;
        public event Action<float> OnDistanceTravelledUpdated;

        public event Action<GeoPoint> OnCurrentBallLocationUpdated;

        /// <summary>
        /// Seconds between landing and the automatic AcknowledgePlayback call; only used when
        /// enableAutoContinue is true.
        /// </summary>
        private readonly float delayAfterLandingSeconds;
        private readonly bool enableAutoContinue;

        private MapControlSystem mapControlSystem;

        private MarkerToken ballToken;

        /// <summary>
        /// Set by RequestReplay and cleared by CleanUp; StartPlayback throws while it is null.
        /// </summary>
        private ReplayData currentReplayData;
        /// <summary>
        /// True from StartPlayback until the top-down map animation after acknowledgement
        /// completes, so it also covers the delay after landing.
        /// </summary>
        private bool isPlaying;
        /// <summary>
        /// Kept so RestartPlayback can kill the running segment.
        /// </summary>
        private Sequence animSequence;
        private Coroutine autoContinueCoroutine;

        /// <summary>
        /// Set only by the four-argument RequestReplay when the shot hits its target, and cleared
        /// by CleanUp; while null, no hole state is changed.
        /// </summary>
        private HoleToken targetHoleToUpdate;
        private HoleState startHoleState;
        private HoleState endHoleState;

        public ReplayPlaybackSystem(bool enableAutoContinue, float delayAfterLandingSeconds)
        {
            this.enableAutoContinue = enableAutoContinue;
            this.delayAfterLandingSeconds = delayAfterLandingSeconds;
        }

        public ReplayPlaybackSystem(bool enableAutoContinue) : this(enableAutoContinue, DELAY_AFTER_LANDING_SECONDS_DEFAULT)
        {
        }

        public ReplayPlaybackSystem(float delayAfterLandingSeconds) : this(ENABLE_AUTO_CONTINUE_DEFAULT, delayAfterLandingSeconds)
        {
        }

        public ReplayPlaybackSystem() : this(ENABLE_AUTO_CONTINUE_DEFAULT)
        {
        }

        public void Tick()
        {
            if (!isPlaying)
            {
                return;
            }

            if (ballToken != null)
            {
                if (OnCurrentBallLocationUpdated != null)
                {
                    OnCurrentBallLocationUpdated(ballToken.Position);
                }

                // Distance in a straight line from the first replay point to the ball, not the
                // path length along the points.
                double distanceTravelled = ballToken.Position.GetDistanceKm(currentReplayData.First);
                float distanceTravelledMeters = (float)(distanceTravelled * 1000);

                if (OnDistanceTravelledUpdated != null)
                {
                    OnDistanceTravelledUpdated(distanceTravelledMeters);
                }
            }

            // Requested every tick while playing, even with no ball marker.
            mapControlSystem.SetRedrawFlag();
        }

        public void PostInitialize()
        {
            mapControlSystem = Main.GetSystem<MapControlSystem>();
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Request replay playback using ReplayData.
        /// </summary>
        /// <param name="data"></param>
        public void RequestReplay(ReplayData data)
        {
            // Only stores the data; nothing plays until StartPlayback is called.
            HandleOnReplayDataReceived(data);
        }

        /// <summary>
        /// Request replay playback using ReplayToken. (currently ReplayData is mocked)
        /// </summary>
        /// <param name="token"></param>
        public void RequestReplay(ReplayToken token)
        {
            // The token is not read. The data arrives one frame later, so currentReplayData still
            // holds the earlier value when this returns.
            SlaveMB.Self.ExecuteNextFrame(() =>
            {
                HandleOnReplayDataReceived(new MockReplayData());
            });
        }

        private void HandleOnReplayDataReceived(ReplayData data)
        {
            // Replaces any earlier data.
            currentReplayData = data;

            if (OnReplayDataReceived != null)
            {
                OnReplayDataReceived(data);
            }
        }

        /// <summary>
        /// Start playback.
        /// </summary>
        public void StartPlayback()
        {
            if (isPlaying)
            {
                throw new Exception("Replay is already in progress, can't start playback!");
            }

            if (currentReplayData == null)
            {
                throw new Exception("No ReplayData found, can't start playback!");
            }

            GeoPoint[] worldData = currentReplayData.Data;

            // zoom to replay data
            GeoRect dataRect = GeoRect.FromContainedPoints(0.5f, 0.5f, worldData);

            // look at the player from the side of the swing
            GPSPositionMarkerDrawerSystem gpsMarkerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            GeoPoint markerPosition = gpsMarkerSystem.MarkerPosition;
            // Left-handed players get -90 degrees and others +90, added to the GPS marker's
            // rotation to pick the side of the swing.
            float sideAngle = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.isLeftHanded ? -90f : 90f;
            GeoPoint sidePosition = gpsMarkerSystem.MarkerPosition.Translate(10d, (gpsMarkerSystem.MarkerRotation + sideAngle).Wrap(0f, 360f));
            // Bearing from the point beside the player back to the player, so the locked rotation
            // looks at the player from that side.
            double bearing = sidePosition.GetBearing(markerPosition);

            mapControlSystem.SetMapViewType(MapViewType.ANGLED, null, false);

            // disable any movement gestures
            mapControlSystem.SetInteractable(false);

            // The map is fitted to the rectangle around all replay points after the view type
            // changes.
            mapControlSystem.SetMapPositionAndZoom(dataRect);

            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation((float)bearing);

            // Set before the first segment starts, so Tick reports from the next frame and
            // AcknowledgePlayback, which requires it, can end the replay.
            isPlaying = true;

            InitializePlayback();

            if (OnStartPlayback != null)
            {
                OnStartPlayback(currentReplayData);
            }
        }

        public void CleanUp()
        {
            // Removing and nulling the marker makes the next InitializePlayback create a new one.
            if (ballToken != null)
            {
                mapControlSystem.RemoveMarker(ballToken);
                ballToken = null;
            }

            // Switches back to top-down without a completion callback; isPlaying is not changed
            // here.
            Main.GetSystem<MapControlSystem>().SetMapViewType(MapViewType.TOP_DOWN, null, true);

            targetHoleToUpdate = null;

            // After this, StartPlayback throws until new data is requested.
            currentReplayData = null;
        }

        /// <summary>
        /// End playback.
        /// </summary>
        public void AcknowledgePlayback()

        {
            if (!isPlaying)
            {
                throw new Exception("Replay is not in progress, can't end playback!");
            }

            // Stops a pending auto-continue so the delayed call does not acknowledge again.
            if (autoContinueCoroutine != null)
            {
                SlaveMB.Self.StopCoroutine(autoContinueCoroutine);
            }

            if (OnReplayAcknowledged != null)
            {
                OnReplayAcknowledged(currentReplayData);
            }

            // The replay ends only when this view animation finishes, in
            // HandleOnMapViewAnimationComplete.
            mapControlSystem.SetMapViewType(MapViewType.TOP_DOWN, HandleOnMapViewAnimationComplete, false);
        }

        /// <summary>
        /// Restart playback from beginning.
        /// </summary>
        public void RestartPlayback()
        {
            // Rewinds the data and the hole state and plays again from the first point; the camera
            // and isPlaying stay as they were. The earlier flight and its auto-continue are stopped
            // so they don't advance or end the new one.
            if (animSequence != null)
            {
                animSequence.Kill();
            }

            if (autoContinueCoroutine != null)
            {
                SlaveMB.Self.StopCoroutine(autoContinueCoroutine);
            }

            // Reuses the existing ball marker and puts it back at the first point.
            InitializePlayback();

            if (OnRestartPlayback != null)
            {
                OnRestartPlayback(currentReplayData);
            }
        }

        private void HandleOnMapViewAnimationComplete()
        {
            // restore interactibility
            mapControlSystem.SetInteractable(true);

            isPlaying = false;

            if (OnEndPlayback != null)
            {
                // Raised before CleanUp, so the data passed is still the finished replay.
                OnEndPlayback(currentReplayData);
            }

            CleanUp();
        }

        private void HandleOnAnimationComplete()
        {
            if (OnEndPlaybackImmediate != null)
            {
                OnEndPlaybackImmediate(currentReplayData);
            }

            // update target hole state
            if (targetHoleToUpdate != null)
            {
                // The hole takes its end state at landing, before acknowledgement.
                Main.GetSystem<MapHoleDrawerSystem>().UpdateHoleState(targetHoleToUpdate, endHoleState);
            }

            // The ghost type marks the landed ball; InitializePlayback sets it back to GOLF_BALL
            // on restart.
            mapControlSystem.UpdateMarkerType(ballToken, MarkerType.GOLF_BALL_GHOST);

            if (enableAutoContinue)
            {
                // Acknowledging or restarting before this delay runs out stops this call.
                autoContinueCoroutine = SlaveMB.Self.ExecuteDelayed(AcknowledgePlayback, delayAfterLandingSeconds);
            }
        }

        private void InitializePlayback()
        {
            // reset playback
            currentReplayData.Reset();

            // update target hole state
            if (targetHoleToUpdate != null)
            {
                // The target hole shows its start state during the flight, which also undoes the
                // end state on a restart.
                Main.GetSystem<MapHoleDrawerSystem>().UpdateHoleState(targetHoleToUpdate, startHoleState);
            }

            GeoPoint startPosition = currentReplayData.First;

            // reset golfball
            if (ballToken == null)
            {
                // Created on the first playback after CleanUp; on a restart the existing marker is
                // moved and its type reset.
                ballToken = mapControlSystem.AddMarker(MarkerType.GOLF_BALL, startPosition);
            }
            else
            {
                mapControlSystem.UpdateMarkerPosition(ballToken, startPosition);
                mapControlSystem.UpdateMarkerType(ballToken, MarkerType.GOLF_BALL);
            }

            Step();
        }

        private void Step()
        {
            if (currentReplayData.HasNext)
            {
                GeoPoint p1 = currentReplayData.Current;
                GeoPoint p2 = currentReplayData.Next;

                GeoPoint pn = p2;

                long timeDiff = p2.TimeStamp - p1.TimeStamp;

                float secondsTimeDiff = timeDiff / 1000f;

                float initialScale = ballToken.Scale;
                // The scale factor is the value of DELAY_AFTER_LANDING_SECONDS_DEFAULT, 1.5, not
                // the delay given to the constructor: a scale of 2 grows to 3 halfway through the
                // segment, then eases back to 2.
                float newScale = initialScale * DELAY_AFTER_LANDING_SECONDS_DEFAULT;

                // Overwritten for each segment, so RestartPlayback only kills the segment now
                // running.
                animSequence = DOTween.Sequence();

                // main(ish) part of the animation
                animSequence
                    .Append(DOTween.To(
                        () => ballToken.Position.Longitude,
                        (x) => mapControlSystem.UpdateMarkerPositionLongitude(ballToken, x),
                        pn.Longitude,
                        secondsTimeDiff).SetEase(Ease.Linear))
                    .Insert(
                        0,
                        DOTween.To(
                        () => ballToken.Position.Latitude,
                        (x) => mapControlSystem.UpdateMarkerPositionLatitude(ballToken, x), pn.Latitude,
                        secondsTimeDiff).SetEase(Ease.Linear)
                    )
                    .Insert(
                        0,
                        DOTween.To(
                        () => ballToken.Scale, (x) => mapControlSystem.UpdateMarkerScale(ballToken, x),
                        newScale,
                        secondsTimeDiff / 2
                    ).SetEase(Ease.InCubic))
                    .Insert(
                        secondsTimeDiff / 2,
                        DOTween.To(() => ballToken.Scale, (x) => mapControlSystem.UpdateMarkerScale(ballToken, x), initialScale,
                        secondsTimeDiff / 2
                    ).SetEase(Ease.InCubic))
                    .AppendCallback(HandleOnTweenComplete);

                Debug.Log("Step@ReplayPlaybackSystem, moving BallToken from: " + ballToken.Position.ToCoordinateString() + " to: " + pn.ToCoordinateString() + ", duration: " + secondsTimeDiff);

                // Advanced straight after the sequence is built; when the sequence ends,
                // HandleOnTweenComplete calls Step for the following pair.
                currentReplayData.MoveNext();
            }
            else
            {
                // No next point left means the ball has landed.
                HandleOnAnimationComplete();
            }
        }

        private void HandleOnTweenComplete()
        {
            Step();
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public void RequestReplay(ReplayData replayData, HoleToken currentHole, bool hitTarget, bool isFinal)
        {
            // start playback, mark the target hole as in progress/completed
            if (hitTarget)
            {
                // When hitTarget is false these fields are left unchanged, and CleanUp clears the
                // target after each acknowledged replay.
                targetHoleToUpdate = currentHole;

                // Example: a final hole shows FINAL_SELECTED during the flight and FINAL_COMPLETED
                // on landing; other holes use SELECTED and COMPLETED.
                startHoleState = isFinal ? HoleState.FINAL_SELECTED : HoleState.SELECTED;
                endHoleState = isFinal ? HoleState.FINAL_COMPLETED : HoleState.COMPLETED;
            }

            RequestReplay(replayData);
        }
    }
}
