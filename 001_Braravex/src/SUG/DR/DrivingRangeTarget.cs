/*
 * Tracks one target's ball budget and score. It has its own state machine, NOT_STARTED to ACTIVE
 * to COMPLETED, and ACTIVE can step back to NOT_STARTED. RemoveBall spends balls only while
 * ACTIVE, and the last ball completes the target. RegisterHit counts scored balls separately and
 * does not check state. Events report counts and completion to whoever is subscribed, which is the
 * round while this target is active.
 */
using System;
using Braravex.Engine.Map;
using Stateless;
using UnityEngine;
using Braravex.Extensions;

namespace Braravex.SUG.DR
{
	public class DrivingRangeTarget
	{
		public enum State
		{
			NOT_STARTED, ACTIVE, COMPLETED
		}

		private enum Trigger
		{
			ON_ACTIVATE, ON_DEACTIVATE, ON_COMPLETE
		}

		public event Action<DrivingRangeTarget> OnStarted;
		public event Action<DrivingRangeTarget> OnCompleted;
		public event RemainderHandler OnRemainingBallCountUpdated;
		public event CompletionHandler OnScoredBallCountUpdated;

		private readonly GeoPoint center;
		private readonly double distanceToPlayerMeters;
		private readonly double radiusMeters;
		private readonly int requiredBallCount;
		/// <summary>
		/// Triggers not configured for the current state throw Stateless's default exception, so
		/// activating a completed target or deactivating an inactive one fails.
		/// </summary>
		private readonly StateMachine<State, Trigger> stateMachine;

		private int scoredBallCount;
		/// <summary>
		/// Starts equal to requiredBallCount and counts down to 0, never below.
		/// </summary>
		private int remainingBallCount;

		public State TargetState {
			get {
				return stateMachine.State;
			}
		}

		public GeoPoint Center {
			get {
				return center;
			}
		}

		public double DistanceToPlayerMeters {
			get {
				return distanceToPlayerMeters;
			}
		}

		public double RadiusMeters {
			get {
				return radiusMeters;
			}
		}

		public int RequiredBallCount {
			get {
				return requiredBallCount;
			}
		}

		public int RemainingBallCount {
			get {
				return remainingBallCount;
			}
		}

		public int ScoredBallCount {
			get {
				return scoredBallCount;
			}
		}

		public bool IsCompleted {
			get {
				return stateMachine.IsInState(State.COMPLETED);
			}
		}

		public bool IsRequiredScoreReached {
			get { return scoredBallCount >= requiredBallCount; }
		}

		public DrivingRangeTarget(GeoPoint center, double distanceToPlayerMeters, double radiusMeters, int requiredBallCount)
		{
			this.center = center;
			this.distanceToPlayerMeters = distanceToPlayerMeters;
			this.radiusMeters = radiusMeters;
			this.requiredBallCount = requiredBallCount;

			this.remainingBallCount = this.requiredBallCount;

			stateMachine = new StateMachine<State, Trigger>(State.NOT_STARTED);
			stateMachine.Configure(State.NOT_STARTED)
				.Permit(Trigger.ON_ACTIVATE, State.ACTIVE);

			stateMachine.Configure(State.ACTIVE)
				.Permit(Trigger.ON_COMPLETE, State.COMPLETED)
				.Permit(Trigger.ON_DEACTIVATE, State.NOT_STARTED);

			Debug.Log("Create DrivingRangeTarget, Radius:" + this.radiusMeters);
		}

		public void Activate()
		{
			stateMachine.Fire(Trigger.ON_ACTIVATE);

			if (OnStarted != null) {
				OnStarted (this);
			}
		}

		public void Deactivate()
		{
			stateMachine.Fire(Trigger.ON_DEACTIVATE);
		}

		public void RegisterHit()
		{
			// The score is capped at requiredBallCount; a further hit throws instead of counting.
			if (scoredBallCount >= requiredBallCount)
				throw new Exception ("the target ballCount of this Target has already been satisfied.");

			scoredBallCount++;

			if (OnScoredBallCountUpdated != null) {
				OnScoredBallCountUpdated (scoredBallCount, requiredBallCount);
			}
		}

		public void RemoveBall()
		{
			if (!stateMachine.IsInState(State.ACTIVE))
				throw new Exception("DrivingRangeTarget is not active!");

			// Spending a ball when none is left throws, so completion fires only once.
			if (this.remainingBallCount == 0)
				throw new Exception("RemainingBallCount is already 0!");

			this.remainingBallCount--;

			// The count goes out before the completion, whose listeners (the round) unsubscribe
			// from this target.
			if (OnRemainingBallCountUpdated != null) {
				OnRemainingBallCountUpdated (this.remainingBallCount, requiredBallCount);
			}

			if (this.remainingBallCount == 0) {
				// ON_COMPLETE fires before OnCompleted, so IsCompleted is already true for
				// listeners; the round's remaining-target count depends on this.
				stateMachine.Fire(Trigger.ON_COMPLETE);

				if (OnCompleted != null) {
					OnCompleted(this);
				}
			}
		}

		public override string ToString()
		{
			return string.Format ("[DrivingRangeTarget: Center={0}, DistanceToPlayerMeters={1}, RadiusMeters={2}, IsCompleted={3}]", 
				Center, 
				DistanceToPlayerMeters, 
				RadiusMeters, 
				IsCompleted);
		}

	}
}
