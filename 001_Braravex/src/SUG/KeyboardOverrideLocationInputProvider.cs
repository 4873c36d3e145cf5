/*
 * Simulates GPS from the keyboard. W, A, S and D shift the current GeoPoint each frame through the
 * base SetGPSPosition, and the running state is a local field switched by SetGPSActive. Tick is
 * overridden without calling the base, so the base poll ticker never runs and Unity's location
 * service is neither started nor read.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map;
using UnityEngine;

namespace Braravex.SUG
{
    /// <summary>
    /// The location input provider used in the Unity editor. Listens to key presses of key bound to movement
    /// in cardinal directions.
    /// </summary>
    public class KeyboardOverrideLocationInputProvider : LocationInputProvider
    {
        private static readonly GeoPoint DEFAULT_START_LOCATION = new GeoPoint(8.539466, 47.374576);

        private const float INPUT_CHANGE_PER_SECOND = 0.002f;

        private readonly Dictionary<KeyCode, Func<GeoPoint, float, GeoPoint>> keyBindings;

        private LocationServiceStatus status;

        public override LocationServiceStatus Status
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// Being located depends only on the simulated running state, not on the current point.
        /// </summary>
        public override bool IsLocated
        {
            get
            {
                return IsRunning;
            }
        }

        public KeyboardOverrideLocationInputProvider(bool startActive = false)
        {
            // Runs the override below, which sets the local status without raising
            // OnStatusUpdated.
            SetGPSActive(startActive);
            SetGPSPosition(DEFAULT_START_LOCATION);

            keyBindings = new Dictionary<KeyCode, Func<GeoPoint, float, GeoPoint>>()
            {
                { 
                    KeyCode.W, 
                    (geoPoint, delta) => geoPoint.MoveBy(0, delta) 
                },

                {
                    KeyCode.D,
                    (geoPoint, delta) => geoPoint.MoveBy(delta, 0)
                },

                {
                    KeyCode.S,
                    (geoPoint, delta) => geoPoint.MoveBy(0, -delta)
                },

                {
                    KeyCode.A,
                    (geoPoint, delta) => geoPoint.MoveBy(-delta, 0)
                }
            };
        }

        public override void Tick()
        {
            // Step per frame, e.g. 0.002 × 0.02 s = 0.00004 in MoveBy's units.
            float delta = INPUT_CHANGE_PER_SECOND * Time.deltaTime;

            foreach (var kvp in keyBindings)
            {
                if (Input.GetKey(kvp.Key))
                {
                    GeoPoint existing = CurrentLocation;
                    // Each pressed key reads CurrentLocation anew, so W and D held together apply
                    // both moves in one frame.
                    GeoPoint location = kvp.Value(existing, delta);

                    // Passing true moves the point even while the position is locked; the
                    // simulated status is not checked.
                    SetGPSPosition(location, true);
                }
            }
        }

        public override void SetGPSActive(bool active)
        {
            status = active ? 
                LocationServiceStatus.Running 
                : LocationServiceStatus.Stopped;
        }
    }
}
