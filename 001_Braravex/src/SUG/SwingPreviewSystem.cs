/*
 * Builds a preview evaluation from the recorder's sliding snapshot. The snapshot is trimmed by
 * RawSwingTrimmer, evaluated with the active club and the GPS position marker's rotation and
 * position, and published on OnSwingPreviewTriggered, which SwingDataBroadcaster forwards.
 * PostInitialize caches the recorder and subscribes to ball contact from the offset calculation
 * system.
 */
using Braravex.Core;
using Braravex.SUG.Map;
using System;
using UnityEngine;

namespace Braravex.SUG {

    public class SwingPreviewSystem : ISystem {

        private const bool IS_ENABLED = false;
        private const float TRIGGER_MAGNITUDE_THRESHOLD = 0.5f;

        private readonly RawSwingTrimmer trimmer;

        public event Action<SwingEvaluationData> OnSwingPreviewTriggered;

        private SwingRecorderSystem swingRecorderSystem;

        public SwingPreviewSystem() {
            // The trimmer receives TRIGGER_MAGNITUDE_THRESHOLD once and is reused for every
            // snapshot.
            trimmer = new RawSwingTrimmer(TRIGGER_MAGNITUDE_THRESHOLD);
        }

        public void Tick() {}

        public void PostInitialize() {
            // Cached for TakeAndEvaluateSnapshot. Both systems must be registered before
            // PostInitialize runs.
            swingRecorderSystem = Main.GetSystem<SwingRecorderSystem>();
            SwingModeOffsetCalculationSystem offsetCalculationSystem = Main.GetSystem<SwingModeOffsetCalculationSystem>();
            offsetCalculationSystem.OnBallContact += HandleOnBallContact;
        }

        private void HandleOnBallContact(bool isRealHit) {
        }

        public void Reset() {}

        private void TakeAndEvaluateSnapshot() {
            RawSwing rawSnapshot = swingRecorderSystem.GetSlidingSnapshot();
            RawSwing prunedSnapshot = trimmer.Trim(rawSnapshot);

            Debug.Log("TakeAndEvaluateSnapshot@SwingPreviewSystem:" +
                "\nRaw Snapshot: \n" + rawSnapshot.SampleCount +
                "\nTrimmed Snapshot: \n" + prunedSnapshot.SampleCount
            );

            SwingEvaluationSystem swingEvaluationSystem = Main.GetSystem<SwingEvaluationSystem>();
            ClubSelectorSystem clubSelectorSystem = Main.GetSystem<ClubSelectorSystem>();
            GPSPositionMarkerDrawerSystem positionMarkerDrawerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();

            // The marker rotation serves as the bearing and the marker position as the start
            // point. EvaluateSwing throws if the active club or the marker position is null.
            SwingEvaluationData evaluationResult = swingEvaluationSystem.EvaluateSwing(prunedSnapshot, clubSelectorSystem.ActiveClub, positionMarkerDrawerSystem.MarkerRotation, positionMarkerDrawerSystem.MarkerPosition);

            if (OnSwingPreviewTriggered != null) {
                OnSwingPreviewTriggered(evaluationResult);
            }
        }

    }

}
