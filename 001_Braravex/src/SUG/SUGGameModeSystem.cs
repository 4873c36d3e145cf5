/*
 * Abstract base for game-mode systems, which implement the ISystem lifecycle plus a kilometre
 * distance from a GeoPoint.
 */
using Braravex.Engine.Map;
using UnityEngine;

namespace Braravex.SUG
{
	public abstract class SUGGameModeSystem : ISystem
	{
		abstract public void Tick();
		abstract public void PostInitialize();
		abstract public void Reset();
        abstract public double GetDistanceToTargetKm(GeoPoint geoPoint);
	}
}
