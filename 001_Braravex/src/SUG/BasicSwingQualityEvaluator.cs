/*
 * Scores a recorded swing by running ten weighted checks on its per-axis extremes and duration
 * through WeightedCollection. It then clamps that score to a band set at construction and rescales
 * the band to 0–1.
 */
using System;
using UnityEngine;

namespace Braravex.SUG
{
    public class BasicSwingQualityEvaluator : SwingQualityEvaluator
    {
        private readonly float clampMin;
        private readonly float clampMax;
        

        /// <summary>
        /// Requiring clampMax to be greater than clampMin keeps the range in Evaluate positive, so
        /// the division there never hits zero or flips sign.
        /// </summary>
        public BasicSwingQualityEvaluator(float clampMin, float clampMax)
        {
            if (clampMax <= clampMin)
                throw new ArgumentException("clampMin must be smaller than clampMax!");

            this.clampMin = clampMin;
            this.clampMax = clampMax;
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

        /// <summary>
        /// SwingRecorderStorageSystem stores this string with every processed swing as the quality
        /// evaluator version.
        /// </summary>
        public override string GetVersion()
        {
            return "1.0.1";
        }

        public override float Evaluate(RawSwing swingData)
        {
            float vX = swingData.XMax;
            float vY = swingData.YMax;
            float vZ = swingData.ZMax;
            float vXm = swingData.XMin;
            float vYm = swingData.YMin;
            float vZm = swingData.ZMin;

            var collection = new WeightedCollection<bool>();

            // The weights sum to 1.1: 0.2 for X peaking above Y, and 0.1 for each of the other
            // nine checks.
            collection.Add(vX > vY, 0.2f);
            collection.Add(vX > vZ, 0.1f);

            collection.Add(vX > 0.5f ? true : false, 0.1f);
            collection.Add(vX < 2.5f ? true : false, 0.1f);
            collection.Add(vX - vXm > 1.0f, 0.1f);
            collection.Add(vY - vYm > 0.5f, 0.1f);
            collection.Add(vZ - vZm > 1.0f, 0.1f);
            collection.Add(vZ < 1f, 0.1f);
            collection.Add(swingData.Duration > TimeSpan.FromSeconds(1), 0.1f);
            collection.Add(swingData.Duration < TimeSpan.FromSeconds(3), 0.1f);

            float result = collection.GetPercentageConditional(x => x == true);
            result = Mathf.Clamp(result, clampMin, clampMax);
            
            // With clampMin 0.2 and clampMax 0.8, a score of 0.5 maps to (0.5 − 0.2) / 0.6 = 0.5.
            // Any score at or below 0.2 maps to 0, and any at or above 0.8 maps to 1.
            float range = clampMax - clampMin;

            float inverseLerp = (result - clampMin) / range;

            return inverseLerp;
        }
    }
}
