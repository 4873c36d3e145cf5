/*
 * Drives one labelled swing through its steps. StartRecording begins a recording. EndRecording
 * finalizes and validates it and, if valid, scores it and stores both swing and score.
 * ReceiveUserEvaluation adds the user's verdict, builds a RecordedEvaluatedSwing and logs it. The
 * storage system accepts each value only once, so a valid EndRecording must be followed by
 * ReceiveUserEvaluation before the next valid one. ReceiveUserSkillLevel must be called once
 * before the first evaluation.
 */
using System;
using UnityEngine;

namespace Braravex.SUG
{
    public class SwingRecorderControlSystem : ISystem
    {
        public event Action<bool> OnRecordingComplete;
        public event Action OnUserEvaluationReceived;
        public event Action OnUserSkillLevelReceived;
        private SwingQualityEvaluator qualityEvaluator;

        private SwingRecorderSystem recordingSystem;
        private SwingRecorderStorageSystem storageSystem;

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            recordingSystem = Main.GetSystem<SwingRecorderSystem>();
            storageSystem = Main.GetSystem<SwingRecorderStorageSystem>();
            // The evaluator is fetched once here, so PostInitialize must run before EndRecording
            // uses it.
            qualityEvaluator = Main.GetSystem<SwingEvaluationSystem>().QualityEvaluator;
        }

        public void Reset()
        {
        }

        public void StartRecording()
        {
            recordingSystem.StartRecording();
        }

        public void EndRecording()
        {
            RawSwing swingData = null;
            // Needs a recording started by StartRecording, since finalizing reads the current
            // swing.
            bool isValid = recordingSystem.TryFinalizeSwing(out swingData);
            if (isValid)
            {
                float quality = qualityEvaluator.Evaluate(swingData);
                storageSystem.StoreRawSwingData(swingData);
                storageSystem.StoreEvaluatedQuality(quality);
            }
            else
            {
                Debug.Log("Recorded Swing did not meet the Validation conditions and has been discarded.");
            }

            // Raised for valid and discarded swings alike; the flag tells listeners which one it
            // was.
            if (OnRecordingComplete != null)
                OnRecordingComplete(isValid);
        }

        public void ReceiveUserEvaluation(bool evaluation)
        {
            storageSystem.StorePerceivedAsGoodSwing(evaluation);
            var processed = storageSystem.ProcessAndClear();
            Debug.Log("Processed: "+processed);

            if (OnUserEvaluationReceived != null)
                OnUserEvaluationReceived();

            // Listeners are notified before the swing is logged.
            Main.GetSystem<SUGMultiLoggingSystem>().LogRecordedEvaluatedSwing(processed);
        }

        public void ReceiveUserSkillLevel(int skillLevel)
        {
            storageSystem.StoreSkillLevel(skillLevel);
            if (OnUserSkillLevelReceived != null)
                OnUserSkillLevelReceived();
        }
    }
}
