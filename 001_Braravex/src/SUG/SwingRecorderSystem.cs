/*
 * Samples the accelerometer on a fixed millisecond timer and feeds each sample to up to two
 * recordings: a bounded sliding buffer and a start/stop swing. Tick must be called every frame,
 * because it advances the Ticker whose OnTick takes the samples. TryFinalizeSwing ends the current
 * swing, runs the SwingValidator and notifies listeners only for valid swings. In the editor,
 * MockAccelerometerSampler replaces the device sampler.
 */
using System;
using Braravex.Engine;
using Braravex.Engine.Input;

namespace Braravex.SUG
{
    public class SwingRecorderSystem : ISystem
    {
        private const int DEFAULT_SAMPLE_RATE_MS = 33;

        public Action<RawSwing> OnSwingRecorded;
        public Action<RawSwing> OnValidSwingRecorded;

        private readonly AccelerometerSampler accelerometerSampler;
        private readonly SwingValidator validator;
        private readonly int sampleRate;
        private readonly Ticker ticker;
        private readonly SlidingRawSwing slidingRawSwing;

        private RawSwing currentSwing;
        private bool isSlidingRecording;

        public SwingRecorderSystem() : this(DEFAULT_SAMPLE_RATE_MS) { }

        public SwingRecorderSystem(int sampleRateMs)
        {
            ticker = new Ticker(sampleRateMs);
            ticker.OnTick += HandleOnTick;

            if (UnityEngine.Application.isEditor)
                accelerometerSampler = new MockAccelerometerSampler();
            else
                accelerometerSampler = new AccelerometerSampler();

            sampleRate = sampleRateMs;
            // The minimum sample count is 1000 / 33 = 30 by integer division, about one second of
            // samples at the default rate. A swing also needs 5 samples whose strongest axis
            // exceeds 0.3. A sampleRateMs of 0 throws here on division.
            validator = new SwingValidator(0.3f, (int)TimeSpan.FromSeconds(1).TotalMilliseconds / sampleRate, 5);

            // 150 samples at 33 ms keep roughly the last 4.95 seconds.
            slidingRawSwing = new SlidingRawSwing(capacity: 150, sampleRateMs: sampleRate,
                accelerometerSamplerVersion: accelerometerSampler.Version);
        }

        public SwingValidator Validator { get { return validator; } }
        public AccelerometerSampler Sampler { get { return accelerometerSampler; } }

        public bool IsRecording { get { return currentSwing != null; } }

        private void HandleOnTick(Ticker obj)
        {
            AccelerometerSample sample = accelerometerSampler.GetSample();

            // When both recordings are active, both get the same sample.
            if (isSlidingRecording)
                slidingRawSwing.AddSample(sample);

            if (IsRecording)
                currentSwing.AddSample(sample);
        }

        public void Tick()
        {
            // unscaledDeltaTime is in seconds, so multiplying by 1000 matches the Ticker's
            // millisecond interval. Unscaled time keeps sampling independent of the game's time
            // scale.
            ticker.Update(UnityEngine.Time.unscaledDeltaTime * 1000);
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }

        public void ProcessRawSwing(RawSwing rawSwing)
        {
            // StartRecording is called for its check that no recording is running. The RawSwing it
            // creates is replaced at once by the supplied one, which then goes through validation
            // and the events.
            StartRecording();
            currentSwing = rawSwing;
            TryFinalizeSwing();
        }

        public void StartSlidingRecording()
        {
            slidingRawSwing.ClearSamples();
            isSlidingRecording = true;
        }

        public void StopSlidingRecording()
        {
            isSlidingRecording = false;
        }

        public void StartRecording()
        {
            if (IsRecording)
                throw new Exception("The SwingRecordingSystem is currently already recording. " +
                                    "Please stop the current session before starting a new one.");

            // The first sample is taken immediately rather than at the next tick.
            var startSample = accelerometerSampler.GetSample();
            currentSwing = new RawSwing(sampleRate, startSample, accelerometerSampler.Version);
        }

        /// <summary>
        /// Requires an active recording, because it finalizes currentSwing.
        /// </summary>
        public bool TryFinalizeSwing(out RawSwing rawSwing)
        {
            var finalizedSwing = currentSwing.Finalize();
            // Cleared before validation, so a new recording can start whether or not this swing
            // passes.
            currentSwing = null;

            bool isValid = validator.Validate(finalizedSwing);
            if (!isValid)
            {
                rawSwing = null;
                return false;
            }

            // OnValidSwingRecorded fires before OnSwingRecorded, and neither fires for an invalid
            // swing.
            if (OnValidSwingRecorded != null)
                OnValidSwingRecorded(finalizedSwing);

            if (OnSwingRecorded != null)
                OnSwingRecorded(finalizedSwing);

            rawSwing = finalizedSwing;
            return true;
        }

        public bool TryFinalizeSwing()
        {
            RawSwing rawSwing = null;
            return TryFinalizeSwing(out rawSwing);
        }

        public RawSwing GetSlidingSnapshot(int sampleCount)
        {
            return slidingRawSwing.GetSnapshot(sampleCount);
        }

        public RawSwing GetSlidingSnapshot()
        {
            return slidingRawSwing.GetSnapshot();
        }
    }
}
