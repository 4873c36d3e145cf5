/*
 * Holds a tournament's id, city id, name and start and end times, with State and a display string
 * derived from the current server time. The JSON constructor takes millisecond timestamps and
 * converts them through EpochTime, and two more constructors build an entry from a start plus
 * either a duration or an end, with both ids set to -1. All three lead into one private
 * constructor, and State is recomputed on each read.
 */
using Newtonsoft.Json;
using System;

namespace Braravex.SUG.TM
{
    public class TournamentInfoData
    {
		private const bool LOCK_STATE = false;

		private const int DEFAULT_CITY_ID = -1;
		private const int DEFAULT_ID = -1;

		private readonly int id;
		private readonly int city_id;

		private readonly string name;

		private readonly DateTime startTime;
		private readonly DateTime endTime;

		[JsonConstructor]
        public TournamentInfoData(int city_id, int id, long timestamp_end, long timestamp_start, string name)
			: this(id, city_id, name, EpochTime.DateTimeFromMilliseconds(timestamp_start), EpochTime.DateTimeFromMilliseconds(timestamp_end))
        {
			
        }

		/// Constructor for local testing.
        public TournamentInfoData(string locationName, DateTime startTime, TimeSpan duration)
			: this(DEFAULT_ID, DEFAULT_CITY_ID, locationName, startTime, startTime + duration)
		{
			
		}

		/// Constructor for local testing.
        public TournamentInfoData(string locationName, DateTime startTime, DateTime endTime)
			: this(DEFAULT_ID, DEFAULT_CITY_ID, locationName, startTime, endTime)
		{

		}

		private TournamentInfoData(int id, int city_id, string name, DateTime startTime, DateTime endTime)
		{
			this.id = id;
			this.city_id = city_id;
			this.name = name;
			this.startTime = startTime;
			this.endTime = endTime;
		}

		[JsonIgnore]
        public int Id
        {
			get
			{
				return id;
			}
        }

		[JsonIgnore]
        public string LocationDisplayString
        {
            get
            {
                string s = LocationName + " - ";
				if (State == TournamentState.OVER)
				{
					return s + "beendet";
				}
				return s + startTime.ToShortDateString();
            }
        }

		[JsonIgnore]
		public string LocationName
        {
			get
			{
				return name;
			}
        }

		[JsonIgnore]
		public DateTime StartDate
        {
			get
			{
				return startTime;
			}
        }

		[JsonIgnore]
        public DateTime EndDate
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
				return endTime - startTime;
			}
		}

		[JsonIgnore]
        public TournamentState State
        {
            get
            {
                // Unlike TournamentData.State there is no debug lock here, so while the lock is on
                // the same tournament can read NOT_STARTED there but ACTIVE or OVER here.
                DateTime now = Main.GetSystem<SUGConfigReaderSystem>().Config.CurrentServerTime;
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
    }
}
