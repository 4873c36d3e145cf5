using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
	/// <summary>
	/// Class to hold the data that is returned from the LEADERBOARD request.
	/// This class holds the LeaderboardData, which contains the
	/// leaderboard entries
	/// </summary>
	public class LeaderboardResponse
	{
		private LeaderboardData data;

		/// <summary>
		/// The JSON keys are r and data; the private setter is reached only through this
		/// constructor.
		/// </summary>
		[JsonConstructor]
		public LeaderboardResponse (Response r, LeaderboardData data)
		{
			this.r = r;
			this.data = data;
		}

		public Response r {
			get;
			private set;
		}

		public LeaderboardData Data {
			get {
				return data;
			}
		}
	}
}
