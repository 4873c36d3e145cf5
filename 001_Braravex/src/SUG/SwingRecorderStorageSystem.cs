/*
 * Holds the parts of one labelled swing until they are combined: raw data, evaluated quality, the
 * user's verdict, skill level and optional metadata. Each Store method fills its slot once and
 * throws if the slot is already filled. ProcessAndClear checks the slots, adds the device profile
 * to the metadata and builds a RecordedEvaluatedSwing. It then empties every slot except the skill
 * level, which carries over to all later swings.
 */
using System;
using System.Collections.Generic;

namespace Braravex.SUG
{
    public class SwingRecorderStorageSystem : ISystem
    {
        public bool IsSkillLevelSet { get { return skillLevel != null; } }

        private RawSwing swingData;
        private float? quality;
        private bool? perceivedAsGoodSwing;
        /// <summary>
        /// Never reset to null, so StoreSkillLevel succeeds only once per instance.
        /// </summary>
        private int? skillLevel;
        
        private Dictionary<string, object> metaData;

        public SwingRecorderStorageSystem()
        {
            this.metaData = new Dictionary<string, object>();
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }

        public void StoreRawSwingData(RawSwing swingData)
        {
            if (this.swingData != null)
                throw new Exception("swingData has already been stored!");

            this.swingData = swingData;
        }

        public void StoreEvaluatedQuality(float quality)
        {
            if (this.quality != null)
                throw new Exception("quality has already been stored!");

            this.quality = quality;
        }

        public void StorePerceivedAsGoodSwing(bool perceivedAsGoodSwing)
        {
            if (this.perceivedAsGoodSwing != null)
                throw new Exception("perceivedAsGoodSwing has already been stored!");

            this.perceivedAsGoodSwing = perceivedAsGoodSwing;
        }

        public void StoreSkillLevel(int skillLevel)
        {
            if (this.skillLevel != null)
                throw new Exception("skillLevel has already been stored!");

            this.skillLevel = skillLevel;
        }

        public void StoreMetaData(string key, object value)
        {
            // Dictionary.Add throws on a duplicate key. A key that matches one in the device
            // profile therefore makes ProcessAndClear throw.
            metaData.Add(key, value);
        }

        public RecordedEvaluatedSwing ProcessAndClear()
        {
            if (swingData == null)
                throw new Exception("swingData has not been stored yet!");

            if (quality == null)
                throw new Exception("quality has not been stored yet!");

            if (perceivedAsGoodSwing == null)
                throw new Exception("perceivedAsGoodSwing has not been stored yet!");

            var deviceInfo = Main.GetSystem<DeviceIdentificationSystem>();
            foreach (var kv in deviceInfo.CompleteProfile)
            {
                metaData.Add(kv.Key, kv.Value);
            }

            string deviceUniqueIdentifier = deviceInfo.DeviceUniqueIdentifier;

            // The version is read at processing time, not when the quality was computed.
            string version = Main.GetSystem<SwingEvaluationSystem>().QualityEvaluator.GetVersion();

            // skillLevel is not checked above; if it was never set, .Value throws
            // InvalidOperationException. The metadata is copied, so the Clear below leaves the
            // result intact.
            var result = new RecordedEvaluatedSwing(deviceUniqueIdentifier, version, quality.Value, perceivedAsGoodSwing.Value, skillLevel.Value, swingData, new Dictionary<string, object>(metaData));

            swingData = null;
            quality = null;
            perceivedAsGoodSwing = null;

            metaData.Clear();

            return result;
        }
    }
}
