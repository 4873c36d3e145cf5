using System;

using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
	/// <summary>
	/// Holds the leaderboard entry data for a player. Corresponds to LeaderboardEntryData
	/// on the server.
	/// </summary>
	public class LeaderboardEntryData
	{
		private float averageHitPerHole;
		private int hitCount;
		private double totalDistance;
		private long rank;
		private TimeSpan timePlayed;
		private long id;
		private int availableHitCount;
		private int completedHoleCount;
		
		private string username;

		[JsonConstructor]
		public LeaderboardEntryData(string name, float ahh, int hic, double tod, long rank, long tip, long id, int ahc, int chc)
		{
			this.averageHitPerHole = ahh;
			this.hitCount = hic;
			this.totalDistance = tod;
			this.rank = rank;
			// tip is whole seconds; for example 3725 becomes 1 h 2 min 5 s.
			this.timePlayed = TimeSpan.FromSeconds(tip);
			this.id = id;
			this.availableHitCount = ahc;
			this.username = name;
			this.completedHoleCount = chc;
		}

		public string Username {
			get {
				return username;
			}
		}

		public float AverageHitPerHole {
			get {
				return averageHitPerHole;
			}
		}

		public int HitCount {
			get {
				return hitCount;
			}
		}

		public double TotalDistance {
			get {
				return totalDistance;
			}
		}

		public long Rank {
			get {
				return rank;
			}
		}

		public TimeSpan TimePlayed {
			get {
				return timePlayed;
			}
		}

		public long Id {
			get {
				return id;
			}
		}

		/// <summary>
		/// Gets the total number of available hits. This is the sum of completed holes
		/// available hits and the current hole hit count.
		/// </summary>
		/// <value>The available hit count.</value>
		public int AvailableHitCount {
			get {
				return availableHitCount;
			}
		}

		public int CompletedHoleCount {
			get {
				return completedHoleCount;
			}
		}

	}
}
