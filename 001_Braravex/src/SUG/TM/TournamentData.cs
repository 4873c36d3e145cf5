/*
 * Holds one tournament as read from JSON: its ids, name, final hole, map bounds and initial view,
 * its holes and boundary polygons, and its start and end times. The JSON constructor converts the
 * two millisecond timestamps through EpochTime and forwards everything to the private constructor.
 * Bounds, initial view and final hole id are not constructor parameters and get values only
 * through their [JsonProperty] attributes. State compares the server time from
 * SUGConfigReaderSystem with start and end on every read, unless the RuntimeContext lock forces
 * NOT_STARTED.
 */
using Braravex.Engine.Map;
using Braravex.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.SUG.TM
{
    public class TournamentData
    {
		private const int DEFAULT_UID = -1;

		[JsonProperty("city_id")]
		private readonly int cityId;
		[JsonProperty("id")]
		private readonly int tournamentId;

		[JsonProperty("name")]
		private readonly string locationName;

		[JsonProperty("final_hole")]
		private readonly int finalHoleId;

		[JsonProperty("north")]
		private readonly float north;
		[JsonProperty("south")]
		private readonly float south;
		[JsonProperty("east")]
		private readonly float east;
		[JsonProperty("west")]
		private readonly float west;

		[JsonProperty("init_lat")]
		private readonly float initLat;
		[JsonProperty("init_lng")]
		private readonly float initLng;
		[JsonProperty("init_zoom")]
		private readonly int initZoom;

		private readonly List<HoleData> holes;
		private readonly List<BoundaryData> boundaries;

		private readonly DateTime startTime;
		private readonly DateTime endTime;

		[JsonConstructor]
        public TournamentData(int city_id, int id, string name, List<HoleData> holes, List<BoundaryData> boundaries, long timestamp_start, long timestamp_end)
			: this (city_id, id, name, holes, boundaries, EpochTime.DateTimeFromMilliseconds(timestamp_start), EpochTime.DateTimeFromMilliseconds(timestamp_end))
        {
			
        }

		private static readonly TimeSpan DEFAULT_DURATION = TimeSpan.FromHours(24);
		private TournamentData(int cityId, int tournamentId, string locationName, List<HoleData> holes, List<BoundaryData> boundaries, DateTime startTime, DateTime endTime)
		{
			this.cityId = cityId;
			this.tournamentId = tournamentId;
			this.locationName = locationName;
			this.holes = holes;
			this.boundaries = boundaries;
			this.startTime = startTime;
			this.endTime = endTime;
		}

		/// <summary>
		/// For debugging purposes only. If true, <see cref="State"/> returns <see cref="TournamentState.NOT_STARTED"/> the whole time. 
        /// Uses a <see cref="RuntimeContext"/> controlled by dev consoles
		/// via <see cref="RuntimeContextSystem"/>. This lets us skip the entire tournament list screen and potential time wait.
		/// </summary>
		private bool AlwaysReturnNotStartedState
		{
			get
			{
				// See RuntimeContext.
                return Main.GetSystem<RuntimeContextSystem>().Context.LockTournaments;
			}
		}

		[JsonIgnore]
		public int CityId
		{
			get
			{
				return cityId;
			}
		}

		[JsonIgnore]
        public int TournamentId
        {
			get
			{
				return tournamentId;
			}
        }

		[JsonIgnore]
        public string LocationDisplayString
        {
            get
            {
				// Reads State, so while the debug lock is on the text shows the start date and
				// never the finished wording.
				string s = LocationName + " - ";
				if (State == TournamentState.OVER)
				{
					return s + "beendet";
				}
				// ToShortDateString follows the current culture's date format, so the same
				// tournament can render differently on different devices.
				return s + startTime.ToShortDateString();
            }
        }

		[JsonIgnore]
		public string LocationName
        {
			get
			{
				return locationName;
			}
        }

		[JsonIgnore]
        public int FinalHoleId
        {
            get
            {
				return finalHoleId;
            }
        }

		[JsonIgnore]
        public float North
        {
			get
			{
				return north;
			}
        }

		[JsonIgnore]
		public float South
		{
			get
			{
				return south;
			}
		}

		[JsonIgnore]
		public float East
		{
			get
			{
				return east;
			}
		}

		[JsonIgnore]
		public float West
		{
			get
			{
				return west;
			}
		}

		[JsonIgnore]
		public float InitLat
		{
			get
			{
				return initLat;
			}
		}

		[JsonIgnore]
		public float InitLng
		{
			get
			{
				return initLng;
			}
		}

		[JsonIgnore]
		public int InitZoom
		{
			get
			{
				return initZoom;
			}
		}

		[JsonIgnore]
        public DateTime Start
        {
			get
			{
				return startTime;
			}
        }

		[JsonIgnore]
		public DateTime End
		{
			get
			{
				return endTime;
			}
		}

		[JsonIgnore]
        public TimeSpan Duration
        {
            get
            {
                // Negative if the end precedes the start; nothing here checks their order.
                return endTime - startTime;
            }
        }

		[JsonIgnore]
        public TournamentState State
        {
            get
            {
				// The lock is checked before the server time is read, so while it is on no time
				// comparison happens at all.
				if (AlwaysReturnNotStartedState)
				{
					return TournamentState.NOT_STARTED;
				}

                DateTime now = Main.GetSystem<SUGConfigReaderSystem>().Config.CurrentServerTime;
                // Both ends count as ACTIVE: with a start of 10:00 and an end of 12:00, a server
                // time of exactly 12:00 fails both comparisons and returns ACTIVE, and one tick
                // later it is OVER.
                if (now < startTime)
                {
                    return TournamentState.NOT_STARTED;
                }

                if (now > endTime)
                {
                    return TournamentState.OVER;
                }

                return TournamentState.ACTIVE;
            }
        }

		public List<HoleData> Holes
        {
			get
			{
				return holes;
			}
        }

		public List<BoundaryData> Boundaries
		{
			get
			{
				return boundaries;
			}
		}

		public HoleData GetHoleByID(int id)
        {
			// First throws if no hole has this id, and if two holes share it the earlier one in
			// the list wins.
			return holes.First(x => x.Id == id);
        }

		public string GetFinalHoleName()
		{
            // Uses the final_hole id from JSON; when it matches no hole, First throws rather than
            // yielding a null name.
            var hole = holes.First(x => x.Id == finalHoleId);

            return hole.Name;
		}

        public override string ToString()
        {
			// The value labeled uid is the city id, and null hole or boundary lists print as empty
			// text instead of failing.
			return string.Format("[TournamentData: uid={0}, locationName={1}, holes={2}, boundaries={3}, startTime={4}, endTime={5}]", cityId, locationName, holes == null ? string.Empty : holes.ToString(","), boundaries == null ? string.Empty : boundaries.ToString(","), startTime, endTime);
        }
    }
}
