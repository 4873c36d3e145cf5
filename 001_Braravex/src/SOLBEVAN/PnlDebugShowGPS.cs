/*
 * Debug panel for location state. It shows the current geo point, the provider's status, lock
 * state, the GPS marker position, whether the provider reports a fix, the platform's own location
 * status and the time since the last location timestamp. Fields driven by provider and marker
 * events update in their handlers, and Init calls each handler once with current values so the
 * panel is filled immediately. Two tickers refresh the fields that are polled instead. Visibility
 * follows the runtime context's debug-panel flag.
 */
using System;
using Braravex.Core.UI;
using Braravex.Engine.Map;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Time = UnityEngine.Time;
using Braravex.Core;
using Braravex.Engine;
using Braravex.SUG;
using Braravex.SUG.Map;

namespace Braravex.SOLBEVAN
{
    public class PnlDebugShowGPS : UIPanel
    {
        /// <summary>
        /// Kept visible whenever the runtime context enables debug panels.
        /// </summary>
        public override bool IsAlwaysVisible { get { return Main.GetSystem<RuntimeContextSystem>().Context.ShowDebugPanels; } }


        private const bool IS_ACTIVE = false;

        private LocationInputProvider locationInputProvider;
        private AutoTicker timeSinceLastTimestampUpdateTicker;
        private AutoTicker isLocatedUpdateTicker;

        private Text txtGeoPoint;
        private Text txtStatus;
        private Text txtDirectStatus;
        private Text txtIsLocated;
        private Text txtTimeSinceLastTimestamp;
        private Text txtIsLocked;
        private Text txtGPSMarker;

        /// <summary>
        /// Timestamp of the latest geo point, or DateTime.MinValue when the provider has none.
        /// </summary>
        private System.DateTime lastTimestamp;

        public override void Init()
        {
            base.Init();

            var btnClose = FindComponent<Button>("BtnClose");
            // Close hides the panel directly rather than through a game state trigger.
            btnClose.onClick.AddListener(Hide);

            // Two tickers with the same settings drive the polled fields: one the elapsed-time
            // text, the other the located flag and direct status.
            this.timeSinceLastTimestampUpdateTicker = new AutoTicker(1000, false, true, null);
            this.timeSinceLastTimestampUpdateTicker.OnTick += HandleOnUpdateTimestampTick;

            this.isLocatedUpdateTicker = new AutoTicker(1000, false, true, null);
            this.isLocatedUpdateTicker.OnTick += HandleOnIsLocatedTick;

            this.txtStatus = FindComponent<Text>("TxtStatus");
            this.txtDirectStatus = FindComponent<Text>("TxtDirectStatus");
            this.txtIsLocated = FindComponent<Text>("TxtIsLocated");
            this.txtGeoPoint = FindComponent<Text>("TxtGeoPoint");
            this.txtTimeSinceLastTimestamp = FindComponent<Text>("TxtTimeSinceLastTimestamp");
            this.txtGPSMarker = FindComponent<Text>("TxtGPSMarker");
            this.txtIsLocked = FindComponent<Text>("TxtIsLocked");

            locationInputProvider = Main.GetSystem<LocationInputProvider>();
            // Subscribed in Init and never removed, so the texts keep updating while the panel is
            // hidden.
            locationInputProvider.OnLocationUpdated += HandleOnLocationUpdated;
            locationInputProvider.OnStatusUpdated += HandleOnStatusUpdated;
            locationInputProvider.OnLockUpdated += HandleOnLockUpdated;

            GPSPositionMarkerDrawerSystem gpsPositionMarkerDrawerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
            gpsPositionMarkerDrawerSystem.OnPositionChanged += HandleOnMarkerPositionChanged;

            // Seeds every event-driven field with the current values so they are filled before the
            // first event arrives.
            HandleOnLocationUpdated(locationInputProvider.CurrentLocation);
            HandleOnStatusUpdated(locationInputProvider.Status);
            HandleOnLockUpdated(locationInputProvider.LockPosition);
            HandleOnMarkerPositionChanged(gpsPositionMarkerDrawerSystem.GpsMarker, gpsPositionMarkerDrawerSystem.MarkerPosition);
        }

        private void HandleOnIsLocatedTick(Ticker ticker)
        {
            bool isLocated = locationInputProvider.IsLocated;
            this.txtIsLocated.text = "IsLocated: " + isLocated;

            // Reads Unity's Input.location.status directly, shown next to the provider-reported
            // status set in HandleOnStatusUpdated.
            this.txtDirectStatus.text = "DirectStatus: " + Input.location.status;
        }

        private void HandleOnUpdateTimestampTick(Ticker ticker)
        {
            // With no geo point yet, lastTimestamp is DateTime.MinValue, so the elapsed span shown
            // is very large.
            TimeSpan span = DateTime.UtcNow - lastTimestamp;
            this.txtTimeSinceLastTimestamp.text = "LastTS: " + span.ToString();
        }

        private void HandleOnLockUpdated(bool isLocked)
        {
            this.txtIsLocked.text = "IsLocked: " + isLocked;
        }

        private void HandleOnMarkerPositionChanged(MarkerToken marker, GeoPoint geoPoint)
        {
            this.txtGPSMarker.text = geoPoint == null ? "NULL" : geoPoint.ToCoordinateString(5);
        }

        private void HandleOnStatusUpdated(LocationServiceStatus status)
        {
            this.txtStatus.text = "Status: " + status;
        }

        private void HandleOnLocationUpdated(GeoPoint geoPoint)
        {
            this.txtGeoPoint.text = geoPoint == null ? "NULL" : geoPoint.ToCoordinateString(5);
            // A null point resets the timestamp to DateTime.MinValue instead of keeping the
            // previous one.
            this.lastTimestamp = geoPoint == null ? DateTime.MinValue : geoPoint.DateTime;
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }
    }
}
