/*
 * Immutable result of one swing read from a server reply: the returned coordinates wrapped in
 * ReplayData, whether the target was hit or the ball was lost, the hole name and the hit count.
 * Every field is readonly and set once in the JsonConstructor, then only read through getters.
 */
using Braravex.Engine.Map;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Braravex.SUG.Networking
{
	/// <summary>
	/// Holds the data about a SwingResult response. Corresponds to
	/// SwingResult on the server
	/// </summary>
	public class SwingResult
	{
		private readonly ReplayData replay;
		private readonly bool hitTarget;
		private readonly bool lostBall;
		private readonly string holeName;
		private readonly int hitCount;
		
		private readonly SwingEvaluationData evaluationData;

		/// <summary>
		/// Json.NET matches these parameters to JSON fields by name, so the snake_case names have
		/// to follow the server fields; coordinates is wrapped in a ReplayData at once.
		/// </summary>
		[JsonConstructor]
		public SwingResult(List<GeoPoint> coordinates, bool hit_target, bool lost_ball, string hole_name, int hit_count)
		{
			this.replay = new ReplayData(coordinates);
			this.hitTarget = hit_target;
			this.lostBall = lost_ball;
			this.holeName = hole_name;
			this.hitCount = hit_count;
		}
		
		public ReplayData Replay {
			get {
				return replay;
			}
		}

		public bool HitTarget {
			get {
				return hitTarget;
			}
		}

		public bool LostBall {
			get {
				return lostBall;
			}
		}
		
		public string HoleName {
			get {
				return holeName;
			}
		}

		public int HitCount {
			get {
				return hitCount;
			}
		}

		public SwingEvaluationData EvaluationData {
			get {
				return evaluationData;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[SwingResult: replay={0}, hitTarget={1}, lostBall={2}, holeName={3}, hitCount={4}]", replay, hitTarget, lostBall, holeName, hitCount);
		}

	}
}
