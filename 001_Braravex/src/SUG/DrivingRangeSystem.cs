/*
 * Runs a driving-range round. RestartRound builds a DrivingRangeRound at the current GPS location
 * and bearing, draws each target as a map circle plus hole marker, and keeps a two-way map between
 * those views and the targets. Each swing goes through ProcessSwing into a linear replay, and the
 * replay system's callbacks test whether the ball landed inside the active target, recolour it,
 * drop a ghost ball marker and take a ball off the round. When the round reports IsOver it ends as
 * COMPLETED, and its result is appended to a JSON save file that GetAccuracyForClubs averages
 * over. CleanUp removes every map object and replay subscription, and it runs before each new
 * round and on Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Core;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.IO;
using Braravex.SUG.DR;
using Braravex.SUG.Map;
using Braravex.SUG.TM;
using UnityEngine;

namespace Braravex.SUG
{
	public class DrivingRangeSystem : SUGGameModeSystem
	{
		public enum RoundEndReason {
			COMPLETED,
			CANCELLED,
		}

		private readonly MapAreaType areaTypeIncomplete = MapAreaType.DR_TARGET_INCOMPLETE;
		private readonly MapAreaType areaTypeComplete = MapAreaType.DR_TARGET_COMPLETE;

		/// <summary>
		/// Holds every completed round's result as one JSON list, which is read and rewritten whole
		/// on each save.
		/// </summary>
		private readonly SaveFileInfo resultSaveFileInfo;

		private DifficultyLevel difficulty;
		private DrivingRangeRound activeRound;
		/// <summary>
		/// Looked up in both directions: by view when a target is pressed, and by target when its
		/// colours change or a landing point is tested.
		/// </summary>
		private BiDictionary<DrivingRangeTargetView, DrivingRangeTarget> targetAreas;
		/// <summary>
		/// Ghost ball markers from finished replays, kept so that CleanUp can remove them from the
		/// map.
		/// </summary>
		private List<MarkerToken> ballMarkers;

		private MapAreaSystem mapAreaSystem;
		private MapControlSystem mapControlSystem;

		public event Action<DrivingRangeRound> OnRoundStarted;
		public event Action<DrivingRangeRound> OnRoundEnded;

		public event Action<DrivingRangeTarget> OnActiveTargetSelected;
		public event Action<DrivingRangeTarget> OnActiveTargetCompleted;

		public event RemainderHandler OnTotalRemainingBallCountUpdated;

		public event Action<DrivingRangeRound.State> OnRoundStateUpdated;

		public event CompletionHandler OnCompletedTargetCountUpdated;
		public event RemainderHandler OnRemainingTargetCountUpdated;

		public event CompletionHandler OnActiveTargetScoredBallCountUpdated;
		public event RemainderHandler OnActiveTargetRemainingBallCountUpdated;

		// used for replay
		public event Action OnReplayHitTarget;
		public event Action OnReplayMissTarget;

		public bool IsActive { get { return ActiveRound != null; } }
		public DrivingRangeRound ActiveRound { get { return activeRound; } }
		public bool HasActiveTarget { get { return ActiveTarget != null; } }
		public DrivingRangeTarget ActiveTarget { get { return activeRound == null ? null : activeRound.ActiveTarget; } }

		public DifficultyLevel[] UsedDifficultyLevels
		{
			// A new array is built on every access, and SetDifficulty accepts only these three
			// levels.
			get { return new DifficultyLevel[] { DifficultyLevel.EASY, DifficultyLevel.MEDIUM, DifficultyLevel.HARD }; }
		}

		public DrivingRangeSystem()
		{
			targetAreas = new BiDictionary<DrivingRangeTargetView, DrivingRangeTarget>();
			ballMarkers = new List<MarkerToken>();
			resultSaveFileInfo = new SaveFileInfo("DrivingRangeResults", ".gbnga", "1.0.0", false, false);
		}

		public override void Tick()
		{
		}

		public override void PostInitialize()
		{
			// This assignment does not go through SetDifficulty's check, so DEFAULT is used until
			// a supported level is set.
			difficulty = DifficultyLevel.DEFAULT;
			mapAreaSystem = Main.GetSystem<MapAreaSystem>();
			mapControlSystem = Main.GetSystem<MapControlSystem>();
		}

		public override void Reset()
		{
			CleanUp();
		}

		public void SetDifficulty(DifficultyLevel difficulty)
		{
			if( !UsedDifficultyLevels.Contains(difficulty) ) {
				throw new Exception("Trying to set unsupported DifficultyLevel: " + difficulty);
			}

			this.difficulty = difficulty;
			Debug.Log("SetDifficulty@DrivingRangeSystem:" + difficulty);
		}

		public void StartRound()
		{
			// A running tournament is ended before the driving range takes over the map and GPS
			// state.
			Main.GetSystem<TournamentModeControlSystem>().EndTournament();

			RestartRound();

			Main.GetSystem<ClubDistancePreviewLineDrawerSystem>().Show();
		}

		public void RestartRound()
		{
			// Removes the previous round's views, ball markers and replay handlers; without it,
			// markers would pile up and replay handlers would fire twice.
			CleanUp();

			var currentLocation = Main.GetSystem<LocationInputProvider>().CurrentLocation;
			var currentBearing = Main.GetSystem<CompassInputProvider>().Bearing;

			// The round is centred on the location and bearing captured here, and the GPS position
			// is then locked so later movement does not shift it.
			activeRound = CreateDrivingRangeRound(currentLocation, currentBearing);
			Main.GetSystem<LocationInputProvider>().EnableLockGPSPosition(true);

			ActivateDrivingRangeRound(activeRound);
			if( OnRoundStarted != null ) {
				OnRoundStarted.Invoke(activeRound);
			}

			var replaySystem = Main.GetSystem<ReplayPlaybackSystem>();
			// These subscriptions come after ActivateDrivingRangeRound, so the handlers can assume
			// that targetAreas already holds every target's view.
			replaySystem.OnReplayAcknowledged += HandleOnReplayAcknowledged;
			replaySystem.OnEndPlayback += HandleOnReplayCompleted;
			replaySystem.OnEndPlaybackImmediate += HandleOnReplayCompletedImmediate;
			replaySystem.OnRestartPlayback += HandleOnReplayRestarted;
		}

		public void EnterSwingMode()
		{
			Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(true);
			Main.GetSystem<GPSPositionMarkerDrawerSystem>().EnableLockRotation(true);

			// Swing mode starts from the round centre, not from a fresh GPS reading, so every shot
			// starts at the same point as the replays in ProcessSwing.
			var geoPoint = ActiveRound.Center;
			var currentBearing = Main.GetSystem<CompassInputProvider>().Bearing;

			Main.GetSystem<DRSwingModeControlSystem>().StartSwingMode(geoPoint, currentBearing);
		}

		public void EnterDrivingRangeMapMode()
		{
			Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(false);
			Main.GetSystem<GPSPositionMarkerDrawerSystem>().EnableLockRotation(false);
		}

		/// <summary>
		/// Turns a recorded swing into a straight replay from the round centre to the evaluated
		/// landing point. Scoring happens later, in the replay callbacks.
		/// </summary>
		public void ProcessSwing(RawSwing rawSwing)
		{
			Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_SWING_COMPLETE);

			Debug.Log("HandleOnSwingRecorded@PnlTM_SwingMode");

			var swingData = Main.GetSystem<DRSwingModeControlSystem>().EvaluateSwing(rawSwing);
			var replayTarget = swingData.TargetPoint;

			var replay = Main.GetSystem<LinearReplayGeneratorSystem>().GenerateReplay(activeRound.Center, replayTarget);
			Main.GetSystem<ReplayPlaybackSystem>().RequestReplay(replay);

			Main.GetSystem<DRSwingModeControlSystem>().EndSwingMode();
		}

		public void CreateBallMarker(GeoPoint geoPoint)
		{
			var markerToken = Main.GetSystem<MapControlSystem>().AddMarker(MarkerType.GOLF_BALL_GHOST, geoPoint);

			ballMarkers.Add(markerToken);
		}

		/// <summary>
		/// A null from LoadJSON is replaced by an empty list, so callers can add to the result
		/// without a null check.
		/// </summary>
		public List<DrivingRangeRoundResult> RetrieveAllResults()
		{
			var io = Main.GetSystem<IOSystem>();

			var results = io.LoadJSON<List<DrivingRangeRoundResult>>(resultSaveFileInfo) ?? new List<DrivingRangeRoundResult>();
			return results;
		}

		/// <summary>
		/// Throws when no round is active, because the distance is measured to that round's active
		/// target.
		/// </summary>
		public override double GetDistanceToTargetKm(GeoPoint geoPoint)
		{
			if( ActiveRound == null ) {
				throw new Exception("no round in progress!");
			}

			return ActiveRound.GetDistanceToActiveTarget(geoPoint);
		}

		/// <summary>
		/// Averages each club's accuracy over all saved rounds by adding accuracy divided by the
		/// number of rounds. With two rounds at 0.8 and 0.4 that gives 0.4 + 0.2 = 0.6. With no
		/// saved rounds the loop never runs, so every club stays 0 and no division by zero happens.
		/// </summary>
		public Dictionary<Club, float> GetAccuracyForClubs()
		{
			var ret = new Dictionary<Club, float>();
			var results = RetrieveAllResults();

			var clubSelectorSystem = Main.GetSystem<ClubSelectorSystem>();
			foreach( var club in clubSelectorSystem.Clubs ) {
				// Dictionary.Add throws on a repeated key, so this relies on Clubs holding no
				// duplicate.
				ret.Add(club, 0.0f);
			}

			for( int i = 0; i < results.Count; i++ ) {
				var roundResult = results[i];
				for( int j = 0; j < clubSelectorSystem.Clubs.Length; j++ ) {
					var club = clubSelectorSystem.Clubs[j];

					ret[club] += roundResult.GetAccuracyForClub(club) / results.Count;
				}
			}

			return ret;
		}

		/// <summary>
		/// Removing a delegate that is not subscribed has no effect in C#, so this can run when no
		/// round has started yet.
		/// </summary>
		private void CleanUp()
		{
			foreach( var mapView in targetAreas.Keys ) {
				mapAreaSystem.DeleteArea(mapView.MapArea);
				mapControlSystem.RemoveMarker(mapView.MarkerToken);
			}
			targetAreas.Clear();

			foreach( var ballMarker in ballMarkers ) {
				mapControlSystem.RemoveMarker(ballMarker);
			}
			ballMarkers.Clear();

			// Dropping the round makes IsActive and HasActiveTarget false and makes ActiveTarget
			// return null.
			activeRound = null;

			var replaySystem = Main.GetSystem<ReplayPlaybackSystem>();
			// RestartRound subscribes these again after its CleanUp.
			replaySystem.OnReplayAcknowledged -= HandleOnReplayAcknowledged;
			replaySystem.OnEndPlayback -= HandleOnReplayCompleted;
			replaySystem.OnEndPlaybackImmediate -= HandleOnReplayCompletedImmediate;
			replaySystem.OnRestartPlayback -= HandleOnReplayRestarted;
		}

		private DrivingRangeRound CreateDrivingRangeRound(GeoPoint currentLocation, double currentBearing)
		{
			var config = Main.GetSystem<SUGConfigReaderSystem>().Config;
			var requiredBallCountPerHole = config.drivingRangeConfig.requiredBallCountPerHole;
			var targetRadiusMeters = config.drivingRangeConfig.baseTargetRadiusMeters;
			var maxTargetSpread = config.drivingRangeConfig.maxTargetSpread;
			var clubs = Main.GetSystem<ClubSelectorSystem>().Clubs;

			// The system's difficulty is passed in here, so a SetDifficulty call affects only
			// rounds started after it.
			var ret = new DrivingRangeRound(difficulty, currentLocation, currentBearing, maxTargetSpread, requiredBallCountPerHole, targetRadiusMeters, clubs);

			// Forwards the round's events into map recolouring and into the system's public events
			// of the same names.
			ret.OnActiveTargetUpdated += HandleOnActiveTargetUpdated;
			ret.OnActiveTargetCompleted += HandleOnTargetCompleted;
			ret.OnActiveTargetDeselected += HandleOnTargetDeselected;
			ret.OnRoundEnded += HandleOnRoundEnded;

			ret.OnCompletedTargetCountUpdated += HandleOnCompletedTargetCountUpdated;
			ret.OnRemainingTargetCountUpdated += HandleOnRemainingTargetCountUpdated;
			ret.OnActiveTargetScoredBallCountUpdated += HandleOnActiveTargetScoredBallCountUpdated;
			ret.OnActiveTargetRemainingBallCountUpdated += HandleOnActiveTargetRemainingBallCountUpdated;
			ret.OnTotalRemainingBallCountUpdated += HandleOnTotalRemainingBallCountUpdated;

			return ret;
		}

		public void CancelRound()
		{
			EndRound(RoundEndReason.CANCELLED);
		}

		/// <summary>
		/// A cancelled round is neither saved nor reported through OnRoundEnded; only GPS
		/// unlocking, the state-stack flush and CleanUp happen for both reasons.
		/// </summary>
		private void EndRound(RoundEndReason reason)
		{
			Main.GetSystem<GameStateSystem>().FlushStack();
			Main.GetSystem<LocationInputProvider>().EnableLockGPSPosition(false);

			// The round is captured before CleanUp sets activeRound to null, so it can still be
			// saved and passed to OnRoundEnded.
			var endedRound = ActiveRound;
			if( reason == RoundEndReason.COMPLETED) {
				SaveRoundResults(endedRound);
			}
			CleanUp();

			if( reason == RoundEndReason.COMPLETED && OnRoundEnded != null) {
				OnRoundEnded.Invoke(endedRound);
			}
		}

		private void ActivateDrivingRangeRound(DrivingRangeRound round)
		{
			foreach( var target in round.Targets ) {
				// The area name shows the radius with up to three decimals, for example a radius
				// of 12.5 gives "Target_12.5".
				var mapArea = mapAreaSystem.CreateCircleArea(target.Center, target.RadiusMeters, areaTypeIncomplete, "Target_" + target.RadiusMeters.ToString("##.###"));
				var markerToken = mapControlSystem.AddMarker(MarkerType.HOLE, target.Center);
				var mapView = new DrivingRangeTargetView(mapArea, markerToken);
				mapView.OnPressed += HandleOnSelectArea;
				targetAreas.Add(mapView, target);
			}
		}

		private void HandleOnRoundEnded(DrivingRangeRound round)
		{
		}

		/// <summary>
		/// Maps a pressed view back to its target; the round decides whether the selection is
		/// accepted.
		/// </summary>
		private void HandleOnSelectArea(DrivingRangeTargetView targetView)
		{
			var target = targetAreas[targetView];
			ActiveRound.TrySetActiveTarget(target);
		}

		private void HandleOnActiveTargetUpdated(DrivingRangeTarget target)
		{
			UpdateTargetViewType(target, MapAreaType.DR_TARGET_HIGHLIGHTED);

			if( OnActiveTargetSelected != null ) {
				OnActiveTargetSelected.Invoke(target);
			}
		}

		private void HandleOnTargetCompleted(DrivingRangeTarget target)
		{
			UpdateTargetViewType(target, areaTypeComplete);

			if( OnActiveTargetCompleted != null ) {
				OnActiveTargetCompleted.Invoke(target);
			}
		}

		private void HandleOnTargetDeselected(DrivingRangeTarget target)
		{
			UpdateTargetViewType(target, areaTypeIncomplete);
		}

		private void HandleOnCompletedTargetCountUpdated(int progress, int total)
		{
			if( OnCompletedTargetCountUpdated != null ) {
				OnCompletedTargetCountUpdated.Invoke(progress, total);
			}
		}

		private void HandleOnRemainingTargetCountUpdated(int remaining, int total)
		{
			if( OnRemainingTargetCountUpdated != null ) {
				OnRemainingTargetCountUpdated.Invoke(remaining, total);
			}
		}

		private void HandleOnActiveTargetScoredBallCountUpdated(int progress, int total)
		{
			if( OnActiveTargetScoredBallCountUpdated != null ) {
				OnActiveTargetScoredBallCountUpdated.Invoke(progress, total);
			}
		}

		private void HandleOnActiveTargetRemainingBallCountUpdated(int remaining, int total)
		{
			if( OnActiveTargetRemainingBallCountUpdated != null ) {
				OnActiveTargetRemainingBallCountUpdated.Invoke(remaining, total);
			}
		}

		private void HandleOnTotalRemainingBallCountUpdated(int remaining, int total)
		{
			if( OnTotalRemainingBallCountUpdated != null ) {
				OnTotalRemainingBallCountUpdated.Invoke(remaining, total);
			}
		}

		/// <summary>
		/// Counts a hit only when the replay's final point lies inside the active target's circle.
		/// Nothing is registered for a miss.
		/// </summary>
		private void HandleOnReplayAcknowledged(ReplayData replay)
		{
			// Resets the target to the highlighted look that HandleOnReplayCompletedImmediate may
			// have switched to hit or miss.
			UpdateTargetViewType(ActiveTarget, MapAreaType.DR_TARGET_HIGHLIGHTED);

			var geoPoint = replay.Last;
			var area = targetAreas[ActiveTarget].MapArea;
			var inside = mapAreaSystem.IsGeoPointInsideArea(geoPoint, area);

			if( inside ) {
				ActiveTarget.RegisterHit();
			}
		}

		private void HandleOnReplayCompleted(ReplayData replay)
		{
			Debug.Log("HandleOnReplayCompleted@DrivingRangeSystem");

			var ballPosition = replay.Last;
			CreateBallMarker(ballPosition);

			// Frames the map on three points: the round centre, the point at the active club's
			// optimal distance along the marker's heading, and the active target's centre.
			var geoPoints = new GeoPoint[] {
				activeRound.Center,
				activeRound.Center.Translate(Main.GetSystem<ClubSelectorSystem>().ActiveClub.OptimalDistanceMeters, Main.GetSystem<GPSPositionMarkerDrawerSystem>().MarkerRotation),
				ActiveTarget.Center,
			};
			var geoRect = GeoRect.FromContainedPoints(0.5f, 0.5f, geoPoints);
			mapControlSystem.SetMapPositionAndZoom(geoRect);

			// RemoveBall runs after ActiveTarget is read for the map framing, because EndRound
			// below clears activeRound.
			activeRound.RemoveBall();

			// Either ends the mode and saves the round, or fires ON_REPLAY_FINISHED so that the
			// next swing can be taken.
			if( activeRound.IsOver ) {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_MODE_COMPLETED);
				EndRound(RoundEndReason.COMPLETED);
			}else {
				Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_REPLAY_FINISHED);
			}
		}

		/// <summary>
		/// Shows the landing as a hit or miss on the map and fires the matching replay event,
		/// without registering a hit on the target.
		/// </summary>
		private void HandleOnReplayCompletedImmediate(ReplayData replay)
		{
			var geoPoint = replay.Last;
			var area = targetAreas[ActiveTarget].MapArea;
			var inside = mapAreaSystem.IsGeoPointInsideArea(geoPoint, area);

			if( inside  ) {
				UpdateTargetViewType(ActiveTarget, MapAreaType.DR_TARGET_ON_HIT);
				if( OnReplayHitTarget != null) {
					OnReplayHitTarget.Invoke();
				}
			} else {
				UpdateTargetViewType(ActiveTarget, MapAreaType.DR_TARGET_ON_MISS);
				if( OnReplayMissTarget != null ) {
					OnReplayMissTarget.Invoke();
				}
			}
		}

		private void HandleOnReplayRestarted(ReplayData obj)
		{
			UpdateTargetViewType(ActiveTarget, MapAreaType.DR_TARGET_HIGHLIGHTED);
		}

		/// <summary>
		/// Reads the whole saved list, appends this round's result and writes the list back, so
		/// earlier results are kept.
		/// </summary>
		private void SaveRoundResults(DrivingRangeRound round)
		{
			var io = Main.GetSystem<IOSystem>();

			var results = RetrieveAllResults();
			results.Add(round.GetResults());

			io.SaveJSON<List<DrivingRangeRoundResult>>(resultSaveFileInfo, results);
		}

		private void UpdateTargetViewType(DrivingRangeTarget target, MapAreaType type)
		{
			var mapView = targetAreas[target];
			var area = mapView.MapArea;
			var markerToken = mapView.MarkerToken;

			mapAreaSystem.UpdateAreaType(area, type);
			// The marker's type is derived from the area type, so the circle and its hole marker
			// always change look together.
			mapControlSystem.UpdateMarkerType(markerToken, type.MarkerType);
		}

#pragma warning disable 0612, 0618
		// Disable obsolete warning
		[Obsolete("This method was broken by an API update of the DrivingRangeRound. If you plan to use this method please update it first.")]
		public void PopulateDummyResults(int numRounds = 1)
		{
			// Builds rounds at GeoPoint.Zero, picks random targets and registers hits and removes
			// balls until IsOver, then saves each round and raises OnRoundEnded.
			for( int i = 0; i < numRounds; i++ ) {
				var rndDifficulty = UsedDifficultyLevels.Random();
				var round = new DrivingRangeRound(rndDifficulty, GeoPoint.Zero, 0, 0, 3, 0, Main.GetSystem<ClubSelectorSystem>().Clubs);

				var targets = round.Targets;
				while( !round.IsOver ) {
					var rndTarget = targets.Random();
					round.TrySetActiveTarget(rndTarget);

					if( !rndTarget.IsRequiredScoreReached ) {
						rndTarget.RegisterHit();
					}

					if( round.RemainingBallCount != 0 ) {
						round.RemoveBall();
					}
				}

				SaveRoundResults(round);

				if( OnRoundEnded != null ) {
					OnRoundEnded.Invoke(round);
				}
			}
		}
#pragma warning restore
	}
}
