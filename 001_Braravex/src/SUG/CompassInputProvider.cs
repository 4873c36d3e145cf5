/*
 * Samples the device compass on a fixed tick and exposes smoothed angles. Tick feeds the elapsed
 * frame time into a Ticker, and its tick handler reads Unity's true and magnetic heading. It
 * writes them through the protected Bearing and Heading setters. Each setter adds the reading to
 * its own AngleMovingAverage and raises its event with the averaged value, so listeners and the
 * getters see the same smoothed figure. Subclasses can replace the source by overriding the tick
 * handler or Tick itself.
 */
using System;
using Braravex.Engine;
using Braravex.Engine.PluginExtensions.Dalvavio;
using Braravex.Extensions;

namespace Braravex.SUG
{
    /// <summary>
    /// The input provider used to get and provide the camera orientation, using native 
    /// calls. Gets the average of the heading and bearing.
    /// </summary>
    public class CompassInputProvider : ISystem
    {
        /// <summary>
        /// Milliseconds between compass reads; passed to the Ticker.
        /// </summary>
        private const double DEFAULT_TICK_RATE_MS = 100;

        /// <summary>
        /// With one sample the average simply follows the latest reading.
        /// </summary>
        private const int DEFAULT_SAMPLE_COUNT = 1;

        private readonly AngleMovingAverage averageBearing;

        private readonly AngleMovingAverage averageHeading;

        private readonly Ticker ticker;

        public event Action<float> OnBearingUpdated;

        public event Action<float> OnHeadingUpdated;

        public CompassInputProvider() : this(DEFAULT_TICK_RATE_MS, DEFAULT_SAMPLE_COUNT)
        {

        }

        public CompassInputProvider(double tickRateMs) : this(tickRateMs, DEFAULT_SAMPLE_COUNT)
        {

        }

        public CompassInputProvider(int sampleCount) : this(DEFAULT_TICK_RATE_MS, sampleCount)
        {

        }

        public CompassInputProvider(double tickRateMs, int sampleCount)
        {
            ticker = new Ticker(tickRateMs);
            ticker.OnTick += HandleOnCompassUpdateTick;
            averageBearing = new AngleMovingAverage(sampleCount);
            averageHeading = new AngleMovingAverage(sampleCount);

            // Unity delivers compass readings only while the compass is enabled, so it is switched
            // on as soon as a provider is built.
            UnityEngine.Input.compass.enabled = true;
        }

        /// <summary>
        /// A bearing that takes weights over the last samples into account.
        /// </summary>
        /// <value>The bearing.</value>
        public float Bearing
        {
            get
            {
                // Before the first tick nothing has been sampled, so 0 is reported instead of
                // reading an empty average.
                if (!averageBearing.HasSamples)
                {
                    return 0;
                }

                float value = averageBearing.AverageDeg;

                return value;
            }
            protected set
            {
                float wrappedValue = value.Wrap(0, 360);
                
                averageBearing.AddSampleDeg(wrappedValue);

                if (OnBearingUpdated != null)
                {
                    // The event carries the getter's averaged value, not the raw reading just
                    // added.
                    OnBearingUpdated(Bearing);
                }
            }
        }

        /// <summary>
        /// A heading that takes weights over the last samples into account.
        /// </summary>
        /// <value>The heading.</value>
        public float Heading
        {
            get
            {
                if (!averageHeading.HasSamples)
                {
                    return 0;
                }

                float value = averageHeading.AverageDeg;

                return value;
            }
            protected set
            {
                float wrappedValue = value.Wrap(0, 360);

                averageHeading.AddSampleDeg(wrappedValue);

                if (OnHeadingUpdated != null)
                {
                    OnHeadingUpdated(Heading);
                }
            }
        }

        protected virtual void HandleOnCompassUpdateTick(Ticker ticker)
        {
            // True heading feeds Bearing and magnetic heading feeds Heading; each keeps its own
            // separate average.
            float trueHeading = UnityEngine.Input.compass.trueHeading;
            float magneticHeading = UnityEngine.Input.compass.magneticHeading;

            Bearing = trueHeading;
            Heading = magneticHeading;
        }

        public virtual void Tick()
        {
            // Time.deltaTime is in seconds while the ticker was built with a millisecond rate,
            // hence the factor of 1000.
            ticker.Update(UnityEngine.Time.deltaTime * 1000);
        }

        public void PostInitialize()
        {

        }

        public void Reset()
        {

        }
    }
}
