using System.Collections.Generic;

using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
	/// <summary>
	/// Holds the data about a tournament leaderboard response. Corresponds to
	/// LeaderboardData on the server.
	/// </summary>
	public class LeaderboardData
	{
		private List<LeaderboardEntryData> entries;
		private int holeCount;
		private int pageCount;

		[JsonConstructor]
		public LeaderboardData(List<LeaderboardEntryData> leaderboard, int hoc, int page_count)
		{
			this.entries = leaderboard;
			this.holeCount = hoc;
			this.pageCount = page_count;
		}

		public int HoleCount {
			get {
				return holeCount;
			}
		}

		public int PageCount {
			get {
				return pageCount;
			}
		}

		public List<LeaderboardEntryData> Entries {
			get {
				return entries;
			}
		}

	}
}
