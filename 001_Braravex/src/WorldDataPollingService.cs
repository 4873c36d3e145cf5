/*
 * Polls the server for the world state of the current tournament, limited to the map's current
 * field of view. By default it polls every 2500 ms and is not active at start. A config update
 * replaces the rate with its world_data value. PostInitialize must run before the first Poll,
 * since Poll reads mapControlSystem.
 */
using Braravex.SUG.Networking;

/// <summary>
/// Service responsible for updating world state data.
/// </summary>
public class WorldDataPollingService : Braravex.SUG.TM.Networking.PollingService<Braravex.SUG.Networking.WorldStateResponse>
{
	private const double DEFAULT_TICK_RATE_MS = 2500d; // in millisec, 1000 = 1sec.
	private const bool DEFAULT_START_ACTIVE = false;

	private Braravex.SUG.MapControlSystem mapControlSystem;

	public WorldDataPollingService(double tickRateMs, bool startActive) : base(tickRateMs, startActive)
	{
	}

	public WorldDataPollingService() : this(DEFAULT_TICK_RATE_MS, DEFAULT_START_ACTIVE)
	{
	}

	public override void PostInitialize()
	{
		base.PostInitialize();

		mapControlSystem = Braravex.Main.GetSystem<Braravex.SUG.MapControlSystem>();
	}

	protected override void HandleOnConfigUpdated(Braravex.SUG.Config config)
	{
		SetTickRate(config.world_data);
	}

	protected override void Poll()
	{
		DataProvider.Request(new GetWorldState(TournamentId, mapControlSystem.FieldOfView), HandleResponse, null);
	}
}
