/*
 * Supplies a current GeoPoint and an update event; a matching GeoPoint delegate type is also
 * declared.
 */
using Braravex.Engine.Map;
using System;
using UnityEngine;

namespace Braravex.SUG
{
	public delegate void LocationUpdateHandler(GeoPoint location);

	public interface ILocationProvider
	{
		event Action<GeoPoint> OnLocationUpdated;
		GeoPoint CurrentLocation { get; }
	}

}
