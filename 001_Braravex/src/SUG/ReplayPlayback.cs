/*
 * Plays a ReplayData back on the map by tweening one marker through its points with DOTween. Start
 * places the marker at the first point. Step then builds one sequence per pair of points, lasting
 * their timestamp difference, and the sequence's last callback calls Step again, so segments run
 * one after another until no next point is left. The marker then switches to the end marker type,
 * stays for the delay given to Start, and is removed, and OnEndPlayback is raised with this
 * instance.
 */
using System;

using DG.Tweening;

using Braravex.Engine.Map;
using Braravex.SUG.Map;

namespace Braravex.SUG
{
    /// <summary>
    /// Playback animation for `ReplayData`, tweens to different locations.
    /// </summary>
    public class ReplayPlayback
    {
        private const float DELAY_AFTER_END = 1f; // seconds for golfball stay visible on end

        public event Action<ReplayPlayback> OnEndPlayback;

        private readonly ReplayData data;
        private readonly MapControlSystem mapControlSystem;
        private readonly MarkerType markerType;
        private readonly MarkerType markerTypeEnd;

        private MarkerToken ballToken;

        public ReplayPlayback(ReplayData data, MapControlSystem mapControlSystem, MarkerType markerType, MarkerType markerTypeEnd)
        {
            this.data = data;
            this.mapControlSystem = mapControlSystem;
            this.markerType = markerType;
            this.markerTypeEnd = markerTypeEnd;
        }

        public void Start(float delayTimeDestroyOnEnd)
        {
            // The marker must exist before Step, which reads its scale and position.
            ballToken = mapControlSystem.AddMarker(markerType, data.First);

            Step(delayTimeDestroyOnEnd);
        }

        private void Step(float delayTimeDestroyOnEnd)
        {
            if (data.HasNext)
            {
                GeoPoint p1 = data.Current;
                GeoPoint p2 = data.Next;

                GeoPoint pn = p2;

                // Example: timestamps of 1000 and 18500 ms give 17500 ms, so this segment lasts
                // 17.5 s.
                long timeDiff = p2.TimeStamp - p1.TimeStamp;

                float secondsTimeDiff = timeDiff / 1000f;

                float initialScale = ballToken.Scale;
                // The ball grows to 1.5 times its scale over the first half of the segment and
                // shrinks back over the second; with scale 2 and 17.5 s it reaches 3 at 8.75 s.
                float newScale = initialScale * 1.5f;

                float delayDestroy = delayTimeDestroyOnEnd;

                Sequence animSequence = DOTween.Sequence();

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
                    .AppendCallback(() =>
                    {
                        Step(delayDestroy);
                    });

                // The cursor advances as soon as the sequence is built, so the callback's next
                // Step reads the following pair.
                data.MoveNext();
            }
            else
            {
                HandleOnAnimationComplete(delayTimeDestroyOnEnd);
            }
        }

        private void HandleOnAnimationComplete(float delay)
        {
            // The end marker type is shown during the delay, before the marker is removed.
            mapControlSystem.UpdateMarkerType(ballToken, markerTypeEnd);

            SlaveMB.Self.ExecuteDelayed(EndPlayback, delay);
        }

        private void EndPlayback()
        {
            // clean up
            mapControlSystem.RemoveMarker(ballToken);

            if (OnEndPlayback != null)
            {
                OnEndPlayback(this);
            }
        }

        private void Reset()
        {
            mapControlSystem.RemoveMarker(ballToken);
        }
    }
}
