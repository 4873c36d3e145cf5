/*
 * Base for systems that send one request per tick of an AutoTicker and publish the typed reply.
 * The interval starts at the constructor value and is then replaced from config in PostInitialize
 * and on each config update. Polling starts at PostInitialize when startActive is set, or
 * otherwise when Resume supplies a tournament id. Subclasses build the request in Poll and pass
 * the reply to HandleResponse, which raises OnUpdate and then any callbacks queued by
 * PollInstantly.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine;
using Braravex.SUG;

namespace Braravex.SUG.TM.Networking
{
    public abstract class PollingService<TResponse> : ISystem
    {
        private const double MIN_TICK_RATE = 500;

        private readonly AutoTicker ticker;
        private readonly bool startActive;

        private SUGDataProvider dataProvider;
        private int tournamentId;

        private List<Action<TResponse>> oneTimeEvents;

        public event Action<TResponse> OnUpdate;

        protected SUGDataProvider DataProvider
        {
            get { return dataProvider; }
        }

        protected int TournamentId
        {
            get { return tournamentId; }
        }

        public PollingService(double tickRateMs, bool startActive)
        {
            // The constructor rejects rates below 500 ms, but SetTickRate ignores anything at or
            // below 500, so a config value of exactly 500 never takes effect.
            if (tickRateMs < MIN_TICK_RATE)
                throw new ArgumentOutOfRangeException("tickRateMs");

            oneTimeEvents = new List<Action<TResponse>>();
            this.startActive = startActive;
            this.ticker = new AutoTicker(tickRateMs, false, false);
            this.ticker.OnTick += (ticker) =>
            {
                Poll();
            };
        }

        public void Tick()
        {
        }

        public virtual void PostInitialize()
        {
            var configSystem = Main.GetSystem<SUGConfigReaderSystem>();
            configSystem.OnConfigUpdated += HandleOnConfigUpdated;
            // Config is applied before dataProvider is set, so overrides of HandleOnConfigUpdated
            // must not use DataProvider.
            HandleOnConfigUpdated(configSystem.Config);
            dataProvider = Main.GetSystem<SUGDataProvider>();

            if (startActive)
                ticker.Resume();
        }

        protected abstract void HandleOnConfigUpdated(Config config);

        public void Reset()
        {
            ticker.Reset();
        }

        /// <summary>
        /// Resume is where the tournament id gets set, and Poll implementations send TournamentId
        /// as it stands.
        /// </summary>
        public void Resume(int tournamentId)
        {
            this.tournamentId = tournamentId;
            ticker.Resume();
        }

        public void Pause()
        {
            ticker.Pause();
        }

        public void Stop()
        {
            ticker.Stop();
        }

        public void SetTickRate(double tickRateMs)
        {
            if (tickRateMs > MIN_TICK_RATE)
                ticker.SetTickRate(tickRateMs);
        }

        public void PollInstantly(Action<TResponse> onComplete = null)
        {
            // A callback waits for the next HandleResponse, whichever poll produced it, and does
            // not run if no response arrives.
            if (onComplete != null)
                oneTimeEvents.Add(onComplete);
            Poll();
            ticker.Reset();
        }

        protected abstract void Poll();

        protected virtual void HandleResponse(TResponse response)
        {
            if (OnUpdate != null)
                OnUpdate(response);
            // One-time callbacks run after the OnUpdate subscribers. The list is cleared first, so
            // a callback that asks for another poll keeps its new callback for the next response.
            var events = oneTimeEvents.ToArray();
            oneTimeEvents.Clear();
            foreach (var onEvent in events)
                onEvent(response);
        }
    }
}
