/*
 * Holds a finished round's per-club results, its creation time and its difficulty, serialized with
 * Json.NET. The difficulty is written as its Uid through a private property and resolved back by
 * DifficultyLevel.GetByUID in the JSON constructor. Every constructor funnels into the private
 * one, which throws on null results or difficulty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.Map;
using Newtonsoft.Json;

namespace Braravex.SUG.DR
{
	public class DrivingRangeRoundResult
	{
		[JsonProperty]
		private readonly DateTime timeStamp;

		[JsonProperty]
		private readonly List<DrivingRangeTargetResult> results;

		[JsonIgnore]
		private readonly DifficultyLevel difficulty;

		public DrivingRangeRoundResult (List<DrivingRangeTargetResult> results, DifficultyLevel difficulty)
			: this(DateTime.Now, results, difficulty)
		{}

		[JsonConstructor]
		private DrivingRangeRoundResult (DateTime timeStamp, List<DrivingRangeTargetResult> results, string DifficultyUid)
			: this(timeStamp, results, DifficultyLevel.GetByUID(DifficultyUid))
		{}

		private DrivingRangeRoundResult (DateTime timeStamp, List<DrivingRangeTargetResult> results, DifficultyLevel difficulty)
		{
			if (results == null)
				throw new ArgumentNullException("results");

			if (difficulty == null)
				throw new ArgumentNullException("difficulty");

			this.timeStamp = timeStamp;
			this.results = results;
			this.difficulty = difficulty;
		}

		[JsonProperty]
		private string DifficultyUid { 
			get { return difficulty.Uid; }
		}

		[JsonIgnore]
		public List<DrivingRangeTargetResult> Results {
			get {
				// Returns a copy, so callers cannot change the stored list.
				return new List<DrivingRangeTargetResult>(results);
			}
		}

		[JsonIgnore]
		public float Accuracy
		{
			get {
				var accuracySum = results.Select(x => x.Accuracy).Sum();
				// Plain mean of the per-club accuracies; an empty list gives 0f/0 = NaN.
				return accuracySum / results.Count;
			}
		}

		/// <summary>
		/// Averages only the entries whose ClubUid matches, and returns 0 when there are none, the
		/// same value as a club that scored nothing.
		/// </summary>
		public float GetAccuracyForClub(Club club)
		{
            float accuracySum = 0;
            int accuracyCount = 0;
            for (int i = 0; i < results.Count; i++)
            {
                var result = results[i];
                if (result.ClubUid == club.Uid)
                {
                    accuracySum += result.Accuracy;
                    accuracyCount ++;   
                }
            }
            if (accuracyCount > 0)
            {
                return accuracySum / accuracyCount;
            }
            return 0;
		}

		[JsonIgnore]
		public DifficultyLevel Difficulty {
			get {
				return difficulty;
			}
		}

		[JsonIgnore]
		public DateTime TimeStamp {
			get {
				return timeStamp;
			}
		}
	}
}
