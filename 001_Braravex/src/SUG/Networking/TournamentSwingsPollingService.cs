/*
 * Requests the latest swings of the current tournament, COUNT_PER_QUERY (10) at a time. It polls
 * every 10000 ms by default, or at config.tournament_swings, and only after Resume is called. Its
 * OnUpdate feeds the replay queue in PlayersReplayDrawerSystem.
 */
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.SUG;
using Braravex.SUG.TM.Networking;

namespace Braravex.SUG.Networking
{
    public class TournamentSwingsPollingService : PollingService<GetTournamentSwingsResponse>
    {
        private const double DEFAULT_TICK_RATE_MS = 10000;
        private const bool DEFAULT_START_ACTIVE = false;
        private const int COUNT_PER_QUERY = 10;

        public TournamentSwingsPollingService() : base(DEFAULT_TICK_RATE_MS, DEFAULT_START_ACTIVE)
        {
        }

        public TournamentSwingsPollingService(double tickRateMs, bool startActive) : base(tickRateMs, startActive)
        {
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
        }

        protected override void HandleOnConfigUpdated(Config config)
        {
            // A config value of 500 ms or less is ignored and the previous rate stays.
            SetTickRate(config.tournament_swings);
        }

        protected override void Poll()
        {
            DataProvider.Request<GetTournamentSwingsResponse>(new GetTournamentSwings(TournamentId, COUNT_PER_QUERY, -1), HandleResponse);
        }
    }
}
