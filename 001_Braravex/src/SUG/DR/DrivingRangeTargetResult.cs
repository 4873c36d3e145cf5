/*
 * Records one club's result as scored and required balls. The club is stored by Uid and looked up
 * through ClubSelectorSystem on load. It supplies a label and "scored/required" text to statistics
 * tables.
 */
using Newtonsoft.Json;

namespace Braravex.SUG.DR
{
	public class DrivingRangeTargetResult : StatisticsTableEntry
	{
		[JsonProperty]
		private readonly int scoredBalls;

		[JsonProperty]
		private readonly int requiredBalls;

		[JsonIgnore]
		private readonly Club club;

		public DrivingRangeTargetResult (Club club, int scoredBalls, int requiredBalls)
		{
			this.club = club;
			this.scoredBalls = scoredBalls;
			this.requiredBalls = requiredBalls;
		}

		[JsonConstructor]
		public DrivingRangeTargetResult (string ClubUid, int scoredBalls, int requiredBalls)
			: this(Main.GetSystem<ClubSelectorSystem>().GetByUID(ClubUid), scoredBalls, requiredBalls)
		{}

		[JsonProperty]
		public string ClubUid { 
			get { return club.Uid; }
		}

		[JsonIgnore]
		public override string Label {
			get { return club.StatisticsName; }
		}

		[JsonIgnore]
		public override string DataString {
			get { return string.Format("{0}/{1}", scoredBalls, requiredBalls); }
		}

		[JsonIgnore]
		public int ScoredBalls {
			get { return scoredBalls; }
		}

		[JsonIgnore]
		public int RequiredBalls {
			get { return requiredBalls; }
		}

		[JsonIgnore]
		public float Accuracy {
			// For example, 3 of 5 balls gives 0.6. With RequiredBalls 0, float division yields NaN
			// or infinity rather than throwing.
			get { return (float)ScoredBalls / (float)RequiredBalls; }
		}
	}
}
