/*
 * Replaces native compass sampling with keyboard control. Tick is overridden without calling the
 * base, so the base Ticker never fires. Only the E and Q keys feed Heading and Bearing, through
 * the base setters.
 */
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.Engine.PluginExtensions.Dalvavio;
using UnityEngine;

namespace Braravex.SUG
{
    /// <summary>
    /// Used together with the KeyboardOverrideCameraSystem. Uses keyboard input to update the camera heading.
    /// </summary>
    public class KeyboardOverrideCompassInputProvider : CompassInputProvider
    {
        private const float INPUT_CHANGE_PER_SECOND = 45f;

        private const KeyCode KEY_CODE_NEGATIVE = KeyCode.Q;

        private const KeyCode KEY_CODE_POSITIVE = KeyCode.E;

        /// <summary>
        /// Running angle with no bounds; the base setters pass it through Wrap before averaging.
        /// For example, holding E for 2 s at 45 degrees per second adds 90.
        /// </summary>
        private float value;

        public KeyboardOverrideCompassInputProvider() : base() { }

        public KeyboardOverrideCompassInputProvider(double tickRateMs) : base(tickRateMs) { }

        public KeyboardOverrideCompassInputProvider(int sampleCount) : base(sampleCount) { }

        public KeyboardOverrideCompassInputProvider(double tickRateMs, int sampleCount) : base(tickRateMs, sampleCount) { }

        public override void Tick()
        {
            if (Input.GetKey(KEY_CODE_POSITIVE))
            {
                value += INPUT_CHANGE_PER_SECOND * Time.deltaTime;

                Heading = value;
                Bearing = value;
            }

            // With both keys held the two changes cancel, though each average still receives two
            // samples that frame.
            if (Input.GetKey(KEY_CODE_NEGATIVE))
            {
                value -= INPUT_CHANGE_PER_SECOND * Time.deltaTime;

                Heading = value;
                Bearing = value;
            }
        }
    }
}
