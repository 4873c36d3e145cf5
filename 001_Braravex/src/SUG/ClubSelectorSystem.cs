/*
 * Holds the clubs listed in the config, indexed both by string uid and by server id, and tracks
 * the active one. PostInitialize subscribes to config updates and immediately loads the current
 * config. Each load rebuilds both maps from scratch, selects the first club if none is active,
 * then raises OnClubsUpdated. Select raises OnClubSelected on every call, and raises OnClubChanged
 * only when the reference differs from the previous one.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Braravex.SUG {
	/// <summary>
	/// Keeps track of all available <code>Club</code>s and offers convenience methods that allow
	/// for eg. changing a player's <code>Club</code>.
	/// </summary>
	public class ClubSelectorSystem : ISystem {

		private Club activeClub;

		private readonly Dictionary<string, Club> stringIdMap;
		private readonly Dictionary<int, Club> serverIdMap;
		
		public ClubSelectorSystem() {
			stringIdMap = new Dictionary<string, Club>();
			serverIdMap = new Dictionary<int, Club>();
		}

		public event Action<Club> OnClubSelected;

		public event Action<Club> OnClubChanged;

		public event Action<Club[]> OnClubsUpdated;

		public Club[] Clubs {
			get {
				// Built from the server-id map, so the array holds one club per server id.
				return serverIdMap.Values.ToArray();
			}
		}

		public Club ActiveClub {
			get {
				return activeClub;
			}
		}

		public void Tick() {

		}

		public void PostInitialize() {
			Main.GetSystem<SUGConfigReaderSystem>().OnConfigUpdated += HandleOnConfigUpdated;
			HandleOnConfigUpdated( Main.GetSystem<SUGConfigReaderSystem>().Config );
		}

		public Club GetByUID(string uid) {
			Club club = null;
			if (!stringIdMap.TryGetValue(uid, out club)) {
				throw new KeyNotFoundException("uid=" + uid);
			}

			return club;
		}

		public Club GetByServerID(int id) {
			Club club = null;
			if (!serverIdMap.TryGetValue(id, out club)) {
				throw new KeyNotFoundException("id=" + id);
			}

			return club;
		}

		public void Reset() {

		}

		/// <summary>
		/// Select the specified club, updating the internal <code>ActiveClub</code>
		/// property and firing events where appropriate.
		/// </summary>
		public void Select(Club club) {
			Club previouslyActiveClub = activeClub;
			activeClub = club;

			if (OnClubSelected != null) {
				OnClubSelected(activeClub);
			}

			if (activeClub != previouslyActiveClub && OnClubChanged != null) {
				OnClubChanged(activeClub);
			}
		}

		private void HandleOnConfigUpdated(Config obj){
			// ActiveClub is not cleared here. After a reload, the previously active club object
			// stays selected, and the first new club is not auto-selected.
			ClearClubs();

			foreach( Config.Club clubData in obj.clubs){
				Club club = new Club(clubData);
				AddClub(club);

				// Select first club by default.
				if (ActiveClub == null) {
					Select(club);
				}
			}

			if (OnClubsUpdated != null) {
				OnClubsUpdated(Clubs);
			}
		}

		private void AddClub(Club club) {
			// Dictionary.Add throws ArgumentException on a repeated uid or server id. That stops
			// the reload partway and leaves the maps half filled.
			stringIdMap.Add(club.Uid, club);
			serverIdMap.Add(club.ServerId, club);
		}

		private void ClearClubs() {
			stringIdMap.Clear();
			serverIdMap.Clear();
		}

	}
}
