/*
 * Bridges Unity's location service to the app. Tick feeds frame time into a one-second Ticker, and
 * its handler reads the service status and starts or stops the service to match the wanted state.
 * While the service is running and the position is unlocked, the handler stores the latest fix
 * through SetGPSPosition. SetGPSActive only records the wanted state, and nothing starts or stops
 * until the next poll. Status, location and lock each raise their own event, and subclasses can
 * override Status, IsLocated, Tick and SetGPSActive to supply another source.
 */
using Braravex.Engine;
using Braravex.Engine.Map;
using UnityEngine;
using Input = UnityEngine.Input;

namespace Braravex.SUG
{
    /// <summary>
    /// The default input provider used for location. Uses Unity's native location
    /// service API.
    /// </summary>
    public class LocationInputProvider : ISystem, ILocationProvider
    {
        private const float DEFAULT_DESIRED_ACCURACY_IN_METERS = 50f;

        private const float DEFAULT_UPDATE_DISTANCE_IN_METERS = 5;

        private const bool DEFAULT_START_ACTIVE = false;

        /// <summary>
        /// Poll interval in milliseconds, matching the millisecond values Tick passes to the
        /// ticker.
        /// </summary>
        private const int LOCATION_UPDATE_CHECK_TICKRATE = 1000;

        private readonly float desiredAccuracyInMeters;

        private readonly float updateDistanceInMeters;

        private readonly Ticker locationUpdateCheckTicker;

        private GeoPoint currentLocation;

        private bool lockPosition;

        /// <summary>
        /// Wanted on/off state; each poll compares it with the actual service status and corrects
        /// the service.
        /// </summary>
        private bool desiredStatus;

        public event System.Action<GeoPoint> OnLocationUpdated;

        public event System.Action<LocationServiceStatus> OnStatusUpdated;

        public event System.Action<bool> OnLockUpdated;

        private LocationServiceStatus status;

        public virtual LocationServiceStatus Status
        {
            get
            {
                return status;
            }
            protected set
            {
                // The poll assigns the status every second, but OnStatusUpdated fires only when
                // the value actually changes.
                if (status == value)
                {
                    return;
                }

                status = value;

                if (OnStatusUpdated != null)
                {
                    OnStatusUpdated(status);
                }
            }
        }

        public virtual bool IsLocated
        {
            get
            {
                // A point equal to GeoPoint.Zero counts as no fix, so a running service without
                // real data still reports false.
                return IsRunning && CurrentLocation != null &&
                    !CurrentLocation.Equals(GeoPoint.Zero);
            }
        }

        public bool IsRunning
        {
            get
            {
                return Status == LocationServiceStatus.Running;
            }
        }

        public bool LockPosition
        {
            get { return lockPosition; }
        }

        /// <summary>
        /// Returns the current location. Might return previous location in case of bad signal or 
        /// bad hardware.
        /// </summary>
        /// <value>The current location.</value>
        public GeoPoint CurrentLocation
        {
            get
            {
                if (currentLocation == null)
                {
                    // Without a stored point, each read builds a new GeoPoint from Unity's last
                    // fix; the result is not kept in the field.
                    return new GeoPoint(Input.location.lastData);
                }

                return currentLocation;
            }
        }

        public LocationInputProvider() : this(DEFAULT_DESIRED_ACCURACY_IN_METERS, DEFAULT_UPDATE_DISTANCE_IN_METERS, DEFAULT_START_ACTIVE)
        {

        }

        public LocationInputProvider(bool startActive) : this(DEFAULT_DESIRED_ACCURACY_IN_METERS, DEFAULT_UPDATE_DISTANCE_IN_METERS, startActive)
        {

        }

        public LocationInputProvider(float desiredAccuracyInMeters, float updateDistanceInMeters, bool startActive)
        {
            this.desiredAccuracyInMeters = desiredAccuracyInMeters;
            this.updateDistanceInMeters = updateDistanceInMeters;
            locationUpdateCheckTicker = new Ticker(LOCATION_UPDATE_CHECK_TICKRATE);
            locationUpdateCheckTicker.OnTick += HandleOnLocationUpdateCheckTick;
            desiredStatus = startActive;
        }

        private void HandleOnLocationUpdateCheckTick(Ticker ticker)
        {
            // Status is read before Start or Stop below, so any change they cause only shows up on
            // the next poll.
            Status = Input.location.status;

            // A service the user has disabled is stopped whatever state was requested.
            if (!Input.location.isEnabledByUser)
            {
                Input.location.Stop();
            }
            else if (desiredStatus && Status != LocationServiceStatus.Running)
            {
                Input.location.Start(desiredAccuracyInMeters, updateDistanceInMeters);
            }
            else if (!desiredStatus && Status != LocationServiceStatus.Stopped)
            {
                Input.location.Stop();
            }

            // A locked position or a stopped service leaves the stored point untouched.
            if (lockPosition)
            {
                return;
            }

            if (!IsRunning)
            {
                return;
            }

            LocationInfo lastLocation = Input.location.lastData;

            SetGPSPosition(new GeoPoint(lastLocation));
        }

        public virtual void Tick()
        {
            locationUpdateCheckTicker.Update(Time.deltaTime * 1000);
        }

        public void PostInitialize()
        {

        }

        public void Reset()
        {

        }

        /// <summary>
        /// A request matching the wanted state is skipped; the next poll applies it, also while the
        /// service is still initializing.
        /// </summary>
        public virtual void SetGPSActive(bool active)
        {
            if (desiredStatus == active)
            {
                return;
            }

            desiredStatus = active;
        }

        public void ToggleLockGPSPosition()
        {
            EnableLockGPSPosition(!lockPosition);
        }

        public void EnableLockGPSPosition(bool enabled)
        {
            lockPosition = enabled;

            if (lockPosition && OnLocationUpdated != null)
            {
                // Enabling the lock re-announces the stored field, not the CurrentLocation
                // fallback, so listeners get null if no point was set yet.
                OnLocationUpdated(currentLocation);
            }

            if (OnLockUpdated != null)
            {
                OnLockUpdated(lockPosition);
            }
        }

        public void SetGPSPosition(GeoPoint position, bool ignoreLockPosition = false)
        {
            if (position == null)
            {
                return;
            }

            // ignoreLockPosition lets a caller move the point even while locked; the poll never
            // passes it.
            if (!ignoreLockPosition && lockPosition)
            {
                return;
            }

            // Compared with ==, so setting the same point again raises no event.
            if (currentLocation == position)
            {
                return;
            }

            currentLocation = position;

            if (OnLocationUpdated != null)
            {
                OnLocationUpdated(currentLocation);
            }
        }
    }
}
