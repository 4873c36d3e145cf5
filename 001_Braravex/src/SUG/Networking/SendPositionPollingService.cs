/*
 * Sends the device's current location to the server for the active tournament on each tick. It
 * starts paused and runs once Resume supplies the tournament id, taking its interval from
 * config.send_position. Each reply goes to the base HandleResponse, which raises OnUpdate and any
 * one-time callbacks.
 */
using Braravex;
using Braravex.Engine.Map;
using Braravex.SUG.TM.Networking;

namespace Braravex.SUG.Networking
{
    public class SendPositionPollingService : PollingService<SimpleResponse>
    {
        private const double DEFAULT_TICK_RATE_MS = 2500;
        private const bool DEFAULT_START_ACTIVE = false;

        private ILocationProvider provider;

        public SendPositionPollingService() : base(DEFAULT_TICK_RATE_MS, DEFAULT_START_ACTIVE)
        {
        }

        public SendPositionPollingService(double tickRateMs, bool startActive) : base(tickRateMs, startActive)
        {
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            provider = Main.GetSystem<LocationInputProvider>();
        }

        protected override void HandleOnConfigUpdated(Config config)
        {
            // SetTickRate ignores values of 500 ms or less, so such a config value leaves the
            // previous rate in place.
            SetTickRate(config.send_position);
        }

        protected override void Poll()
        {
            // The location is read at the moment of the tick and is not kept here between polls.
            GeoPoint geoPoint = provider.CurrentLocation;
            DataProvider.Request<SimpleResponse>(new SendPosition(TournamentId, geoPoint), HandleResponse);
        }
    }
}
