/*
 * Grows a RectTransform's anchors out from their center back to the anchors it had when
 * constructed, after an optional delay. The constructor collapses the anchors to that center at
 * once, and Update, called by the owner each frame, widens them. The callback, given this
 * instance, runs once when the full size is reached, either through Update or through
 * EndInstantly.
 */
using System;
using LorriDex.Engine;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RectTransformPopupAnimation
    {
        private RectTransform transform;

        private float duration, initialDelay, totalDuration;

        private Action<RectTransformPopupAnimation> onComplete;

        private float counter = 0;

        private Vector2 anchorMinTarget, anchorMaxTarget, anchorOrigin;

        public RectTransformPopupAnimation(RectTransform transform, float duration, float initialDelay = 0f, Action<RectTransformPopupAnimation> onComplete = null)
        {
            this.transform = transform;

            this.duration = duration;
            this.initialDelay = initialDelay;
            this.totalDuration = duration + initialDelay;

            this.onComplete = onComplete;

            this.anchorMinTarget = this.transform.anchorMin;
            this.anchorMaxTarget = this.transform.anchorMax;
            // Center of the anchor box. Example: anchorMin (0.2, 0.4) and anchorMax (0.6, 0.8)
            // give (0.4, 0.6).
            this.anchorOrigin = new Vector2(this.transform.anchorMin.x + (this.transform.anchorMax.x - this.transform.anchorMin.x) / 2f, this.transform.anchorMin.y + (this.transform.anchorMax.y - this.transform.anchorMin.y) / 2f);

            this.transform.anchorMin = anchorOrigin;
            this.transform.anchorMax = anchorOrigin;
        }

        public void Update()
        {
            // Once done, the counter no longer grows, so later calls do nothing and the callback
            // is not repeated.
            if (counter >= totalDuration)
                return;

            counter += CustomTime.DeltaTime;

            // During the delay the anchors stay collapsed at the center.
            if (counter < initialDelay)
                return;            

            HandleTransformScaling();

            if (counter >= totalDuration)
                OnComplete();
        }

        public void EndInstantly()
        {
            // Already finished: its completion was reported then.
            if (counter >= totalDuration)
                return;

            SetScaling(1.0f);
            this.counter = totalDuration;

            OnComplete();
        }

        private void HandleTransformScaling()
        {
            // Share of the growth time passed since the delay ended. Example: delay 0.5 and
            // duration 1 at counter 1.0 give 0.5, which is half size.
            var clampedDelta = Mathf.Clamp01((counter-initialDelay) / duration);

            SetScaling(clampedDelta);
        }

        private void OnComplete()
        {
            if (onComplete != null)  onComplete(this);            
        }

        private void SetScaling(float percentage)
        {            
            Vector2 min = Vector2.Lerp(anchorOrigin, anchorMinTarget, percentage);
            Vector2 max = Vector2.Lerp(anchorOrigin, anchorMaxTarget, percentage);

            this.transform.anchorMin = min;
            this.transform.anchorMax = max;
        }

    }
}
