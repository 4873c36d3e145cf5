/*
 * Turns other players' tournament swings into delayed replays on the map. Each update from
 * TournamentSwingsPollingService is filtered against ids already seen and against the local user,
 * and what is left goes into a queue. A separate ticker fires every REPLAY_QUERY_TICK_RATE_MS,
 * takes up to REPLAYS_PER_QUERY replays off the queue and starts each one after a random delay.
 * The set of seen ids and the queue are the only state the two paths share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Braravex;
using Braravex.Engine;
using Braravex.SUG;
using Braravex.SUG.Networking;

public class PlayersReplayDrawerSystem : ISystem
{
    private static readonly Braravex.SUG.Map.MarkerType MARKER_TYPE = Braravex.SUG.Map.MarkerType.GOLF_BALL_OTHER_PLAYER;
    private const int REPLAYS_PER_QUERY = 1;
    private const double REPLAY_QUERY_TICK_RATE_MS = 2500;
    private const int DELAY_DESTROY_S = 120;

    /// <summary>
    /// Ids are added when a swing is queued and are never removed, since Reset is empty, so a swing
    /// returned by several polls is queued at most once.
    /// </summary>
    private readonly HashSet<long> consumedReplayIds;
    private readonly Queue<ReplayData> queuedReplays;

    private readonly floatRange randomReplayDelayRange;
    private readonly System.Random rnd;

    private AutoTicker tryPlayReplayTicker;
    private Braravex.SUG.MapControlSystem mapControlSystem;
    private SUGUserManagementSystem userManagementSystem;

    public PlayersReplayDrawerSystem()
    {
        consumedReplayIds = new HashSet<long>();
        queuedReplays = new Queue<ReplayData>();
        // The delay passed to ExecuteDelayed is drawn from this range, so replays dequeued close
        // together start at staggered moments.
        randomReplayDelayRange = new floatRange(0, 1);
        rnd = new System.Random();
    }

    public void PostInitialize()
    {
        var pollingService = Main.GetSystem<TournamentSwingsPollingService>();
        pollingService.OnUpdate += OnSwingsRetrieved;
        mapControlSystem = Main.GetSystem<MapControlSystem>();
        userManagementSystem = Main.GetSystem<SUGUserManagementSystem>();

        tryPlayReplayTicker = new AutoTicker(REPLAY_QUERY_TICK_RATE_MS, false, true);
        tryPlayReplayTicker.OnTick += HandleOnTryPlayReplayTick;
    }

    private void HandleOnTryPlayReplayTick(Ticker ticker)
    {
        TryPlayReplays(REPLAYS_PER_QUERY);
    }

    private void OnSwingsRetrieved(GetTournamentSwingsResponse response)
    {
        var results = response.data.swing_results;
        // ToDictionary throws if one response holds the same swing id twice, and then nothing from
        // that response is queued.
        var filtered = results
            .Where(x => !consumedReplayIds.Contains(x.id))
            .Where(x => !userManagementSystem.IsPlayer(x.pid))
            .ToDictionary(x => x.id, x => new ReplayData(x.coordinates));

        foreach (var pair in filtered)
        {
            queuedReplays.Enqueue(pair.Value);
            consumedReplayIds.Add(pair.Key);
        }
    }

    private void TryPlayReplays(int count)
    {
        // With REPLAYS_PER_QUERY at 1, each 2500 ms tick starts at most one replay, so ten queued
        // swings take about 25 s to drain.
        for (int i = 0; i < count; i++)
        {
            if (queuedReplays.Count == 0)
                break;
            var replay = queuedReplays.Dequeue();
            PlayReplay(replay);
        }
    }

    private void PlayReplay(ReplayData replay)
    {
        var delay = randomReplayDelayRange.GetRandom(rnd);
        // The playback is built now but started only after the delay, and Start receives
        // DELAY_DESTROY_S, which is 120.
        var playback = new ReplayPlayback(replay, mapControlSystem, MARKER_TYPE, Braravex.SUG.Map.MarkerType.GOLF_BALL_OTHER_PLAYER_ALPHA);

        SlaveMB.Self.ExecuteDelayed(() =>
        {
            playback.Start(DELAY_DESTROY_S);
        }, delay);
    }

    public void Reset()
    {
    }

    public void Tick()
    {
    }
}
