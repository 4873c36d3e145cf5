/*
 * Keeps one map marker per other player in step with each world-state poll. PostInitialize
 * subscribes OnWorldRetrieved to WorldDataPollingService.OnUpdate and fetches the map and user
 * systems, so it has to run before a response arrives. Each response is compared with
 * playerMarkerMap: departed ids lose their marker, new ids get one, and ids still present are
 * moved.
 */
using Braravex;
using Braravex.Engine.Map;
using System.Collections.Generic;
using Braravex.SUG.Networking;
using Braravex.SUG.Map;
using System.Linq;
using Braravex.SUG;

public class PlayersMarkerDrawerSystem : ISystem
{

	private PlayerTagOverlaySystem tagOverlaySystem;
	private MapControlSystem mapControlSystem;
	private SUGUserManagementSystem userManagementSystem;
	private readonly Dictionary<long, MarkerToken> playerMarkerMap = new Dictionary<long, MarkerToken>();
	
	public PlayersMarkerDrawerSystem ()
	{
		playerMarkerMap = new Dictionary<long, MarkerToken>();

	}

	private static readonly MarkerType MARKER_TYPE_REGULAR = MarkerType.PLAYER_AVATAR;
	private static readonly MarkerType MARKER_TYPE_FRIEND = MarkerType.PLAYER_AVATAR_FRIEND;

	public void PostInitialize ()
	{
		this.tagOverlaySystem = new PlayerTagOverlaySystem ();
		Main.GetSystem<WorldDataPollingService>().OnUpdate += OnWorldRetrieved;
		this.mapControlSystem = Main.GetSystem<MapControlSystem> ();
		this.userManagementSystem = Main.GetSystem<SUGUserManagementSystem> ();
	}
	
	private void OnWorldRetrieved (WorldStateResponse response)
	{
		var responsePositionMap = response.data.players.Where(x => x.id != userManagementSystem.PlayerID ).ToDictionary (x => x.id, x => new GeoPoint (x.lng, x.lat));
		// ToList fixes the list before the removal loop edits playerMarkerMap; a lazy query would
		// still be enumerating the dictionary during Remove.
		var playersLeft = this.playerMarkerMap.Select (x => x.Key).Where (x => !responsePositionMap.ContainsKey (x)).ToList ();
		var playersEntered = responsePositionMap.Where (x => !playerMarkerMap.ContainsKey (x.Key)).ToDictionary (x => x.Key, x => x.Value);
		// Built before new markers are added, so entrants are not moved as well; existing ids are
		// moved even when their position is unchanged.
		var playersPositionsChanged = playerMarkerMap.Select (x => x.Key).Where (x => responsePositionMap.ContainsKey (x)).ToDictionary (x => x, x => responsePositionMap [x]);

		foreach (long id in playersLeft) {
			MarkerToken token = playerMarkerMap [id];
			mapControlSystem.RemoveMarker (token);
			playerMarkerMap.Remove (id);
		}

		foreach (KeyValuePair<long, GeoPoint> pair in playersEntered) {
			var id = pair.Key;
			// Friend status sets the marker type only when the player enters; Token_OnPressed
			// checks it again on each press.
			bool isFriend = userManagementSystem.Friends.IsFriend (id);
			var markerType = isFriend ? MARKER_TYPE_FRIEND : MARKER_TYPE_REGULAR;

			var token = this.mapControlSystem.AddMarker (markerType, pair.Value);
			// id is a fresh local on each iteration, so every handler keeps its own player id.
			token.OnPressed += (obj) => Token_OnPressed(obj, id);
			playerMarkerMap.Add (id, token);
		}

		foreach (KeyValuePair<long, GeoPoint> pair in playersPositionsChanged) {
			var token = playerMarkerMap [pair.Key];
			this.mapControlSystem.UpdateMarkerPosition (token, pair.Value);
		}
		
	}

	void Token_OnPressed (MarkerToken obj, long playerId)
	{
		if (this.userManagementSystem.Friends.IsFriend (playerId)) {
			tagOverlaySystem.OpenTagOverlayFriend (playerId);
		} else {
			tagOverlaySystem.OpenTagOverlayNormal (playerId);
		}
	}

	/// <summary>
	/// Removes all markers but keeps the OnUpdate subscription, so the next response adds every
	/// listed player again.
	/// </summary>
	public void Reset ()
	{
		foreach (var pair in playerMarkerMap) {
			mapControlSystem.RemoveMarker (pair.Value);
		}
		
		playerMarkerMap.Clear ();
	}

	public void Tick ()
	{
	}
}
