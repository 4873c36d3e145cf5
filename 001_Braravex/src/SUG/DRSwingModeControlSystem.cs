/*
 * Drives one single-player swing session. StartSwingMode stores the start point and bearing,
 * starts heading and tilt tracking and the sliding swing recording, and fires the swing-mode
 * game-state trigger. EvaluateSwing turns a recorded swing into evaluation data through
 * SwingEvaluationSystem and announces it on OnSwingEvaluated. EndSwingMode stops the recording and
 * the tracking. StartSwingMode must run before EvaluateSwing.
 */
using System;
using Braravex.Core;
using Braravex.Engine.Map;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.SUG {

    public class DRSwingModeControlSystem : ISystem {

        /// <summary>
        /// Set only by StartSwingMode. EndSwingMode does not clear it, so a later EvaluateSwing
        /// reuses the last start point.
        /// </summary>
        private GeoPoint startPoint;
        private double startBearing;

        public event Action<SwingEvaluationData> OnSwingEvaluated;

        public void Tick() {}

        public void PostInitialize() {}

        public void Reset() {}

        public void StartSwingMode(GeoPoint startPosition, double targetBearing) {
            startPoint = startPosition;
            startBearing = targetBearing;

            Main.GetSystem<SwingModeOffsetCalculationSystem>().Start(startBearing);
            Main.GetSystem<SwingRecorderSystem>().StartSlidingRecording();

            //Invoke 'ON_GOTO_SWING_MODE'
            Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_SWING_MODE);
        }

        public SwingEvaluationData EvaluateSwing(RawSwing swing) {
            // Stops evaluation when StartSwingMode has never run.
            if (startPoint == null) {
                throw new Exception("startPoint not defined yet.");
            }

            //Determine target bearing depending on preferred hand..
            double targetRotationOffset = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings.isLeftHanded ? -90f : 90f;
            // The shot goes 90 degrees to the side of the bearing the player faced, to the left
            // for left-handed players. For example, a start of 300 for a right-handed player gives
            // 390, which the wrap brings back into the 0..360 range.
            double targetBearing = (startBearing + targetRotationOffset).Wrap(0d, 360d);

            //..then evalute swing to get evaluation data
            Club activeClub = Main.GetSystem<ClubSelectorSystem>().ActiveClub;

            SwingEvaluationSystem evaluationSystem = Main.GetSystem<SwingEvaluationSystem>();
            SwingEvaluationData evaluationResult = evaluationSystem.EvaluateSwing(swing, activeClub, targetBearing, startPoint);

            // Subscribers, SwingDataBroadcaster among them, see the result before the caller gets
            // it back.
            if(OnSwingEvaluated != null) {
                OnSwingEvaluated(evaluationResult);
            }

            return evaluationResult;
        }

        public void EndSwingMode() {
            Main.GetSystem<SwingRecorderSystem>().StopSlidingRecording();
            Main.GetSystem<SwingModeOffsetCalculationSystem>().End();
        }
        
    }

}
