/*
 * Runs one driving-range round. The constructor places one target per club around a center point.
 * A Stateless state machine tracks whether the player is choosing a target, has one locked, is
 * hitting balls at it, or has finished every target. TrySetActiveTarget activates a target and
 * subscribes to its events, and RemoveBall spends a ball on it. When the target's last ball is
 * spent, its completion event drives ON_TARGET_COMPLETED and the count events. The round keeps no
 * counters of its own: every total is recomputed from the targets on each read, and results can
 * only be read in FINISHED.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.Extensions.Stateless;
using Stateless;
using UnityEngine;

namespace Braravex.SUG.DR
{
	public class DrivingRangeRound
	{
		public enum State
		{
			/// <summary>
			/// Normal flow is SELECT_TARGET, then LOCKED_TARGET once a target is chosen, then
			/// LOCKED_TARGET_PLAYING after its first ball, then back to SELECT_TARGET, or FINISHED
			/// after the last target.
			/// </summary>
			SELECT_TARGET, LOCKED_TARGET, LOCKED_TARGET_PLAYING, FINISHED
		}

		public enum Trigger
		{
			ON_TARGET_SELECTED, 
			ON_TARGET_DESELECTED, 
			ON_TARGET_STARTED, 
			ON_TARGET_COMPLETED, 
			ON_RESTART
		}

		public event Action<DrivingRangeRound> OnRoundEnded;
		public event Action<State> OnStateUpdated;

		public event Action<DrivingRangeTarget> OnActiveTargetUpdated;
		public event Action<DrivingRangeTarget> OnActiveTargetCompleted;
		public event Action<DrivingRangeTarget> OnActiveTargetDeselected;

		public event CompletionHandler OnCompletedTargetCountUpdated;
		public event RemainderHandler OnRemainingTargetCountUpdated;

		public event CompletionHandler OnActiveTargetScoredBallCountUpdated;
		public event RemainderHandler OnActiveTargetRemainingBallCountUpdated;

		public event CompletionHandler OnTotalScoredBallCountUpdated;
		public event CompletionHandler OnTotalPlayedBallCountUpdated;
		public event RemainderHandler OnTotalRemainingBallCountUpdated;

		private readonly GeoPoint center;
		private readonly DifficultyLevel difficulty;
		private readonly int requiredBallsPerHole;
		private readonly StateMachine<State, Trigger> stateMachine;
		/// <summary>
		/// Keyed by club, so each club has exactly one target; ActiveTarget relies on at most one
		/// target being ACTIVE, because SingleOrDefault throws when it finds two.
		/// </summary>
		private readonly Dictionary<Club, DrivingRangeTarget> targets;

		public bool HasActiveTarget { 
			get { return ActiveTarget != null; }
		}

		public DrivingRangeTarget ActiveTarget { 
			get {
				// Scans every target on each read and yields null when none is ACTIVE.
				return Targets.Where(x => x.TargetState == DrivingRangeTarget.State.ACTIVE).SingleOrDefault();
			}
		}

		public bool IsOver {
			get {
				return stateMachine.IsInState(State.FINISHED);
			}
		}

		public DrivingRangeRound(DifficultyLevel difficulty, GeoPoint center, double bearing, double maxSpread, int requiredBallsPerHole, double baseRadiusMeters, Club[] clubs)
		{
			// Any trigger not configured for the current state reaches OnUnhandledTrigger, which
			// throws, so calls made out of order fail at once.
			stateMachine = new StateMachine<State, Trigger>(State.SELECT_TARGET);
			stateMachine.Configure(State.SELECT_TARGET)
				.Permit(Trigger.ON_TARGET_SELECTED, State.LOCKED_TARGET)
				.Ignore(Trigger.ON_RESTART)
				;

			stateMachine.Configure(State.LOCKED_TARGET)
				.Permit(Trigger.ON_TARGET_DESELECTED, State.SELECT_TARGET)
				.Permit(Trigger.ON_TARGET_STARTED, State.LOCKED_TARGET_PLAYING)
				.Permit(Trigger.ON_RESTART, State.SELECT_TARGET)
				;

			// The guard is evaluated when the trigger fires, after the target has already entered
			// COMPLETED. With three targets, completing the third gives RemainingTargetCount 0 and
			// the round goes to FINISHED. ON_TARGET_STARTED is ignored because RemoveBall fires it
			// for every ball, not just the first.
			stateMachine.Configure(State.LOCKED_TARGET_PLAYING)
				.PermitDynamic(Trigger.ON_TARGET_COMPLETED, () => RemainingTargetCount == 0 ? State.FINISHED : State.SELECT_TARGET)
				.Permit(Trigger.ON_RESTART, State.SELECT_TARGET)
				.Ignore(Trigger.ON_TARGET_STARTED)
				;

			// FINISHED leaves only by restart; any other trigger throws.
			stateMachine.Configure(State.FINISHED)
				.Permit(Trigger.ON_RESTART, State.SELECT_TARGET)
				;

			stateMachine.OnTransitioned(HandleStateMachineTransition);
			stateMachine.OnUnhandledTrigger(OnUnhandledTrigger);

			this.difficulty = difficulty;
			this.center = center;
			this.requiredBallsPerHole = requiredBallsPerHole;

			targets = new Dictionary<Club, DrivingRangeTarget>();
			// For example, a base radius of 10 m with a modifier of 1.5 gives 15 m.
			var radiusMeters = baseRadiusMeters * difficulty.TargetAreaSizeModifier;

			Debug.Log("ctor@DrivingRangeRound: " + 
				"radiusMeters=" + radiusMeters + 
				", difficulty=" + difficulty + 
				", clubs=" + clubs.ToString(",")
				);

			// The first and last clubs give the minimum and maximum, so clubs must be ordered by
			// ascending distance for distRange to stay within 0..1. An empty array throws on
			// distances[0].
			var distances = clubs.Select(club => (double)club.OptimalDistanceMeters).ToArray();
			var minDist = distances[0];
			var maxDist = distances[distances.Length-1];
			foreach(var club in clubs) {
				var dist = (double)club.OptimalDistanceMeters;
				// Normalises the distance to 0..1. When the minimum and maximum are equal (one
				// club) every club counts as the nearest, as 0/0 would give NaN.
				var distRange = maxDist > minDist ? (dist - minDist) / (maxDist - minDist) : 0;
				// The factor runs from 0.3 for the nearest club to 2.0 for the farthest. With
				// distances 50, 100 and 150 and a 15 m radius, the 100 m club has distRange 0.5,
				// factor 1.15 and a radius of 17.25 m.
				var adjFactor = 0.3f + (distRange * 1.7f);
				var targetRadiusMeters = radiusMeters * adjFactor;

				// Subtracting 0.5 centres the random draw on zero, so the offset swings either
				// side of the base bearing by up to half of maxSpread for a 0..1 draw.
				var bearingAdjust = maxSpread * (Main.GetSystem<Core.RandomSystem>().Random.NextFloat() - 0.5f);

				var targetBearing = bearing + bearingAdjust;
				targetBearing.Wrap(0, 360);

				var targetCenter = center.Translate(dist, targetBearing);
				var distTest = (center.GetDistanceKm (targetCenter)*1000f);
				// A club listed twice makes Dictionary.Add throw ArgumentException.
				targets.Add(club, new DrivingRangeTarget(targetCenter, dist, targetRadiusMeters, requiredBallsPerHole));
			}
		}

		/// <summary>
		/// Returns false with no side effects when the target is already active or completed, or
		/// when a ball has been played or the round is finished. Switching from one locked target
		/// to another is allowed.
		/// </summary>
		public bool TrySetActiveTarget(DrivingRangeTarget target)
		{
			if (target.TargetState != DrivingRangeTarget.State.NOT_STARTED)
				return false;

			if (!stateMachine.IsInAnyState(State.SELECT_TARGET, State.LOCKED_TARGET))
				return false;

			Debug.Log("SetActiveTarget@DrivingRangeRound:" + target);

			var previousTarget = ActiveTarget;
			if (previousTarget != null) {
				previousTarget.Deactivate();
				UnregisterTargetEvents(previousTarget);

				// Fired before ON_TARGET_SELECTED so the machine passes LOCKED_TARGET to
				// SELECT_TARGET to LOCKED_TARGET, as each trigger is only permitted from its own
				// state.
				stateMachine.Fire(Trigger.ON_TARGET_DESELECTED);

				if (OnActiveTargetDeselected != null) {
					OnActiveTargetDeselected(previousTarget);
				}
			}

			// Only the active target is subscribed, so events from a deselected target never reach
			// the round.
			RegisterTargetEvents(target);

			target.Activate();

			stateMachine.Fire(Trigger.ON_TARGET_SELECTED);

			if (OnActiveTargetUpdated != null) {
				OnActiveTargetUpdated(target);
			}

			return true;
		}

		private void RegisterTargetEvents(DrivingRangeTarget target)
		{
			target.OnCompleted += HandleOnActiveTargetCompleted;
			target.OnScoredBallCountUpdated += HandleOnActiveTargetScoredBallCountUpdated;
			target.OnRemainingBallCountUpdated += HandleOnActiveTargetRemainingBallCountUpdated;
		}

		private void UnregisterTargetEvents(DrivingRangeTarget target)
		{
			target.OnCompleted -= HandleOnActiveTargetCompleted;
			target.OnScoredBallCountUpdated -= HandleOnActiveTargetScoredBallCountUpdated;
			target.OnRemainingBallCountUpdated -= HandleOnActiveTargetRemainingBallCountUpdated;
		}

		/// <summary>
		/// Throws until the round is FINISHED, and throws KeyNotFoundException for a club that has
		/// no target in this round.
		/// </summary>
		public DrivingRangeTargetResult GetResult(Club club)
		{
			if (!stateMachine.IsInState(State.FINISHED))
				throw new Exception("Can't GetResult, DrivingRangeRound is still in progress. State: " + stateMachine.State);

			DrivingRangeTarget target = null;
			if (!targets.TryGetValue(club, out target)) {
				throw new KeyNotFoundException("club");
			}

			var scoredBallCount = target.ScoredBallCount;
			var requiredBallCount = target.RequiredBallCount;

			return new DrivingRangeTargetResult(club, scoredBallCount, requiredBallCount);
		}

		public DrivingRangeRoundResult GetResults()
		{
			if (!stateMachine.IsInState(State.FINISHED))
				throw new Exception("Can't GetResults, DrivingRangeRound is still in progress. State: " + stateMachine.State);

			// One entry per club, in the dictionary's enumeration order.
			var results = targets.Select(x => new DrivingRangeTargetResult(x.Key, x.Value.ScoredBallCount, x.Value.RequiredBallCount))
				.ToList()
				;

			return new DrivingRangeRoundResult(results, Difficulty);
		}

		public DrivingRangeTarget[] Targets {
			get {
				return targets.Values.ToArray();
			}
		}

		public double GetDistanceToActiveTarget(GeoPoint geoPoint)
		{
			// Throws NullReferenceException when there is no active target.
			return ActiveTarget.Center.GetDistanceKm(geoPoint);
		}

		public double GetDistanceToClosestTarget(GeoPoint geoPoint)
		{
			return Targets.Min(x => x.Center.GetDistanceKm(geoPoint));
		}

		public void RemoveBall()
		{
			// The ball check below uses the round-wide remaining count, not the active target's.
			if (ActiveTarget == null)
				throw new Exception("Can't RemoveBall, Round has no ActiveTarget!");

			if (RemainingBallCount == 0)
				throw new Exception("Can't RemoveBall, Round has no more balls!");
			
			// Fired before the target spends the ball. If that ball completes the target, the
			// machine is already in LOCKED_TARGET_PLAYING, where ON_TARGET_COMPLETED is permitted.
			stateMachine.Fire(Trigger.ON_TARGET_STARTED);

			ActiveTarget.RemoveBall();
		}

		private void HandleOnTargetHitRegistered(DrivingRangeTarget target, int requiredBallCount, int remainingBallCount, int hitBallCount)
		{
			if (OnTotalScoredBallCountUpdated!=null) {
				OnTotalScoredBallCountUpdated (ScoredBallCount, TotalBallCount);
			}
		}

		/// <summary>
		/// Runs inside the target's RemoveBall, after it has entered COMPLETED.
		/// </summary>
		private void HandleOnActiveTargetCompleted(DrivingRangeTarget target)
		{
			UnregisterTargetEvents(target);

			Debug.Log("HandleOnTargetCompleted@DrivingRangeRound, RemainingTargets: " + RemainingTargetCount);

			// Unsubscribing first means the completed target can raise nothing more into this
			// round.
			stateMachine.Fire(Trigger.ON_TARGET_COMPLETED);

			if (OnActiveTargetCompleted != null) {
				OnActiveTargetCompleted (target);
			}

			if (OnCompletedTargetCountUpdated!=null) {
				OnCompletedTargetCountUpdated (CompletedTargetCount, TargetCount);
			}

			if (OnRemainingTargetCountUpdated != null) {
				OnRemainingTargetCountUpdated (RemainingTargetCount, TargetCount);
			}
		}

		/// <summary>
		/// remaining and total belong to the active target; the round-wide values are recomputed.
		/// With 3 targets of 5 balls, after 7 balls remaining is 8 and played is 7.
		/// </summary>
		private void HandleOnActiveTargetRemainingBallCountUpdated (int remaining, int total)
		{
			if (OnActiveTargetRemainingBallCountUpdated != null) {
				OnActiveTargetRemainingBallCountUpdated (remaining, total);
			}

			if (OnTotalRemainingBallCountUpdated != null) {
				OnTotalRemainingBallCountUpdated (RemainingBallCount, TotalBallCount);
			}

			if (OnTotalPlayedBallCountUpdated != null) {
				OnTotalPlayedBallCountUpdated (PlayedBallCount, TotalBallCount);
			}
		}

		private void HandleOnActiveTargetScoredBallCountUpdated (int progress, int total)
		{
			if (OnActiveTargetScoredBallCountUpdated!=null) {
				OnActiveTargetScoredBallCountUpdated (progress, total);
			}

			if (OnTotalScoredBallCountUpdated != null) {
				OnTotalScoredBallCountUpdated (ScoredBallCount, TotalBallCount);
			}
		}

		public DifficultyLevel Difficulty {
			get {
				return difficulty;
			}
		}

		public GeoPoint Center {
			get {
				return center;
			}
		}

		private void HandleStateMachineTransition (StateMachine<State, Trigger>.Transition transition)
		{
			Debug.Log("HandleStateMachineTransition@" + GetType().Name + ": source=" + transition.Source + ", destination=" + transition.Destination + ", trigger=" + transition.Trigger);

			if (OnStateUpdated != null) {
				OnStateUpdated (transition.Destination);
			}
		}

		/// <summary>
		/// Registered as the unhandled-trigger callback, so a trigger fired in the wrong state
		/// throws instead of being dropped.
		/// </summary>
		private void OnUnhandledTrigger (State state, Trigger trigger)
		{
			throw new Exception("UnhandledTrigger@ " + GetType().Name + ": state=" + state + ", trigger=" + trigger);
		}

		public int TotalBallCount {
			get {
				// Valid because the constructor gives every target requiredBallsPerHole balls.
				return requiredBallsPerHole * TargetCount;
			}
		}

		public int ScoredBallCount {
			get {
				return Targets.Select(x => x.ScoredBallCount).Sum();
			}
		}

		public int PlayedBallCount {
			get {
				return TotalBallCount - RemainingBallCount;
			}
		}

		public int RemainingBallCount {
			get {
				return Targets.Select(x => x.RemainingBallCount).Sum();
			}
		}

		public int TargetCount {
			get {
				return targets.Count;
			}
		}

		public int CompletedTargetCount {
			get {
				return targets.Values.Where(x => x.IsCompleted).Count();
			}
		}

		public int RemainingTargetCount {
			get {
				// Counts targets not yet COMPLETED, including the active one.
				return TargetCount - CompletedTargetCount;
			}
		}
	}
}
