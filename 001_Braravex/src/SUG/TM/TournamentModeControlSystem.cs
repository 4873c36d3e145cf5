/*
 * Runs the client side of tournament play as a Stateless state machine whose states are TMState
 * objects: standby, initializing, first hole, target selection, swing, ball collection and end.
 * Each transition calls Exit on the source state and then Enter on the destination.
 * StartTournament resets everything, draws hole markers and boundary areas, subscribes to replay
 * and back-button events, starts a one-second remaining-time ticker and fires ON_START. A chosen
 * hole goes through SetTargetHole, and a swing goes through ProcessSwing to the swing-mode system
 * and then replay playback; the end of the replay decides which swing trigger fires. Polling
 * callbacks repaint hole markers and forward counts, and Reset undoes the setup and fires
 * ON_LEAVE.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.SUG.TM.Networking;
using Braravex.SUG.TM.StateMachine;
using Braravex.SUG.UI;
using Stateless;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Braravex.SOLBEVAN;

namespace Braravex.SUG.TM {
    public class TournamentModeControlSystem : SUGGameModeSystem{

        /// <summary>
        /// The states are TMState instances rather than enum values, so each one carries its own
        /// Enter, Exit, Tick and capability flags.
        /// </summary>
        private readonly StateMachine<TMState, TMTrigger> stateMachine;
        /// <summary>
        /// Filled only by the CreateState overload that takes a ServerPlayerState, so standby and
        /// target selection can never be returned by Parse.
        /// </summary>
        private readonly Dictionary<ServerPlayerState, TMState> stateMap;
        /// <summary>
        /// Looked up both ways: by HoleData to find a marker to repaint, and by HoleToken to get
        /// the hole back from a clicked marker. Filled in StartTournament and emptied in Reset.
        /// </summary>
        private readonly BiDictionary<HoleData, HoleToken> holeMap;
        /// <summary>
        /// One map area per boundary polygon; Reset deletes each of them from the MapAreaSystem
        /// before clearing the list.
        /// </summary>
        private readonly List<MapArea> boundaries;

        private TournamentData tournamentData;
        /// <summary>
        /// The client-side target hole. Null means no target, which drives HasTargetSelected and
        /// both dynamic transitions.
        /// </summary>
        private HoleData currentHole;
        /// <summary>
        /// Written when a swing is evaluated and read when its replay ends; Reset does not clear
        /// it.
        /// </summary>
        private SwingResult lastSwingResult;
        private DateTime holeStartTime;
        private MapHoleDrawerSystem holeDrawerSystem;
        /// <summary>
        /// Server response cached by HandleOnInitialized; GetCurrentPlayerServerState throws while
        /// this is still null.
        /// </summary>
        private TournamentPlayerResponse currentPlayerData;
        private AutoTicker remainingTimeUpdateTicker;
        private CollectBall collectBall;
        /// <summary>
        /// One-shot guard for OnTournamentTimeOut, cleared again in Reset.
        /// </summary>
        private bool timeOut;

        public event Action OnStartTournament;
        public event Action OnEnterTournament;
        public event Action OnLeaveTournament;
        public event Action OnCompleteTournament;
        public event Action OnStartingHoleReached;
        public event Action OnBallPickedUp;
        public event Action OnEnterSwingMode;
        public event Action OnSwingSuccessful;
        public event Action OnReplayAcknowledged;
        public event Action OnEnterSelectTargetHole;
        public event Action<HoleData> OnSelectedTargetHole;
        public event Action<HoleData> OnSetTargetHole;
        public event Action OnEnterCollectBall;
        public event Action OnEnterCollectPowerups;
        public event Action OnFinalHoleSelectedFailure;
        public event Action OnRetrySwing;
        public event Action OnSwingsConsumed;
        public event Action OnTournamentTimeOut;
        public event Action OnBallOutOfPlayZone;
        public event Action OnSmartSpotted;
        public event Action OnClubCollected;
        public event Action OnHoleInOne;
        public event Action<String, int> OnHoleCompleted;
        public event ProgressHandler<int> OnSwingCountUpdated;
        public event ProgressHandler<int> OnCompletedHoleCountUpdated;
        public event Action<TimeSpan> OnRemainingTimeUpdated;
        public bool IsActive {
            get { return stateMachine.State.IsActiveState; }
        }
        public TournamentData CurrentTournament {
            get { return tournamentData; }
        }
        public TMState CurrentState {
            get { return stateMachine.State; }
        }
        private bool HasTargetSelected {
            get { return currentHole != null; }
        }

        /// <summary>
        /// Order matters here: the states and their handlers must exist before the machine is
        /// built, and the machine must be configured before the initial Enter call at the end.
        /// </summary>
        public TournamentModeControlSystem(){
            stateMap = new Dictionary<ServerPlayerState, TMState>();
            holeMap = new BiDictionary<HoleData, HoleToken>();
            boundaries = new List<MapArea>();

            Standby standby = CreateState<Standby>();
            Initializing initializing = CreateState<Initializing>(ServerPlayerState.INIT);
            FirstHole firstHole = CreateState<FirstHole>(ServerPlayerState.FIRST_HOLE);
            SelectTargetHole selectTargetHole = CreateState<SelectTargetHole>();
            Swing swing = CreateState<Swing>(ServerPlayerState.SWING);
            // Kept in a field because HandleOnItemConsumed checks whether the machine is currently
            // in this state.
            collectBall = CreateState<CollectBall>(ServerPlayerState.COLLECT_BALL);
            End end = CreateState<End>(ServerPlayerState.END);
            
            standby.OnEnter += HandleOnEnterStandby;
            initializing.OnInitialized += HandleOnInitialized;
            initializing.OnExit += HandleOnExitInitializing;
            firstHole.OnEnter += HandleOnEnterFirstHole;
            firstHole.OnExit += HandleOnExitFirstHole;
            selectTargetHole.OnEnter += HandleOnEnterSelectTargetHole;
            swing.OnEnter += HandleOnEnterSwing;
            collectBall.OnEnter += HandleOnEnterCollectBall;
            collectBall.OnExit += HandleOnExitCollectBall;
            end.OnEnter += HandleOnEnterEnd;
            
            // Standby is the initial state. Constructing the machine does not raise
            // OnTransitioned, so HandleTransition never runs for the initial state.
            stateMachine = new StateMachine<TMState, TMTrigger>(standby);
            //StateMachine--------------
            stateMachine.Configure(standby).
                Permit(TMTrigger.ON_START, initializing).
                Ignore(TMTrigger.ON_LEAVE);

            // The destination after initialization comes from the cached server response, which
            // HandleOnInitialized stores before this trigger is expected to fire. The target hole
            // lives only in the client, so a rejoin in SWING without one selects it first.
            stateMachine.Configure(initializing)
                .PermitDynamic(TMTrigger.ON_INITIALIZATION_SUCCESSFUL, () => {
                    TMState serverState = GetCurrentPlayerServerState();
                    return serverState == swing && !HasTargetSelected ? selectTargetHole : serverState;
                })
                .Permit(TMTrigger.ON_LEAVE, standby);

            stateMachine.Configure(firstHole)
                .Permit(TMTrigger.ON_OBTAIN_BALL, selectTargetHole)
                .Permit(TMTrigger.ON_LEAVE, standby);

            stateMachine.Configure(selectTargetHole)
                .Permit(TMTrigger.ON_SELECT_TARGET_HOLE, swing)
                .Permit(TMTrigger.ON_LEAVE, standby);

            // PermitReentry lets a new hole be chosen during a swing. The reentry still raises
            // OnTransitioned, so swing runs Exit and then Enter again and OnEnterSwingMode fires a
            // second time.
            stateMachine.Configure(swing)
                .Permit(TMTrigger.ON_SEND_SWING_SUCCESSFUL, collectBall)
                .Permit(TMTrigger.ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED, collectBall)
                .Permit(TMTrigger.ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED_TOURNAMENT_COMPLETED, end)
                .Permit(TMTrigger.ON_SEND_SWING_SUCCESSFUL_BALL_LOST, collectBall)
                .Permit(TMTrigger.ON_LEAVE, standby)
                .PermitReentry(TMTrigger.ON_SELECT_TARGET_HOLE);

            // After a completed hole, HandleOnReplayCompleted has already nulled currentHole, so
            // picking up the ball leads to target selection; after a plain or lost-ball swing the
            // target remains, so the machine returns to swing. The cast gives both branches of the
            // conditional one type.
            stateMachine.Configure(collectBall)
                .PermitDynamic(TMTrigger.ON_OBTAIN_BALL, () => HasTargetSelected ? (TMState) swing : selectTargetHole)
                .Permit(TMTrigger.ON_FINISHED, end)
                .Permit(TMTrigger.ON_LEAVE, standby);

            stateMachine.Configure(end)
                .Permit(TMTrigger.ON_LEAVE, standby);
            
            stateMachine.OnTransitioned(HandleTransition);

            // Runs standby's Enter by hand, since no transition does it. No events are subscribed
            // yet during construction, so OnLeaveTournament reaches no one here.
            stateMachine.State.Enter();
        }

        /// <summary>
        /// These subscriptions are made once and are not undone by Reset, so they stay live across
        /// tournaments. holeDrawerSystem is also set here, and Reset and StartTournament both
        /// depend on it.
        /// </summary>
        public override void PostInitialize(){
            holeDrawerSystem = Main.GetSystem<MapHoleDrawerSystem>();
            Main.GetSystem<TournamentPlayerPollingService>().OnCompletedHolesUpdated += HandleOnCompletedHolesUpdated;
            Main.GetSystem<TournamentPlayerPollingService>().OnSwingCountUpdated += HandleOnSwingCountUpdated;
            Main.GetSystem<TournamentPlayerPollingService>().OnSwingsConsumed += HandleOnSwingsConsumed;
            Main.GetSystem<ItemAutoConsumerSystem>().OnItemConsumed += HandleOnItemConsumed;
        }

        private void HandleOnSwingsConsumed(){
            if (OnSwingsConsumed != null)
                OnSwingsConsumed();
        }

        /// <summary>
        /// An extra ball raises OnClubCollected, and a smart item raises OnSmartSpotted.
        /// </summary>
        private void HandleOnItemConsumed(ConsumeItemResponse.ItemData itemData){
            if (itemData.t == ItemType.EXTRA_BALL){
                if (OnClubCollected != null)
                    OnClubCollected();
            }
            else if (itemData.t == ItemType.SMART){
                if (OnSmartSpotted != null)
                    OnSmartSpotted();
            }
            
            // While the player is collecting and swings remain, a consumed item repeats the
            // collect-ball prompt, the same way HandleOnEnterCollectBall chooses it.
            if ((this.stateMachine.IsInState(this.collectBall))
                && (!Main.GetSystem<TournamentPlayerPollingService>().AllSwingsConsumed))
                if (this.OnEnterCollectBall != null)
                    this.OnEnterCollectBall();
        }

        public override void Tick(){
            stateMachine.State.Tick();
        }

        /// <summary>
        /// Undoes StartTournament. Removing a handler that was never added does nothing in C#, so
        /// this also works before any tournament has started. ON_LEAVE fires last, and every state
        /// maps it to standby.
        /// </summary>
        public override void Reset(){
            Main.GetSystem<UISystem>().GetPanel<PnlSwingShared>().OnBtnBackPressed -= CancelSwingMode;
            Main.GetSystem<MapControlSystem>().ResetMapRange();

            ReplayPlaybackSystem replayPlaybackSystem = Main.GetSystem<ReplayPlaybackSystem>();
            replayPlaybackSystem.OnReplayAcknowledged -= HandleOnReplayAcknowledged;
            replayPlaybackSystem.OnEndPlayback -= HandleOnReplayCompleted;
            replayPlaybackSystem.OnEndPlaybackImmediate -= HandleOnReplayCompletedImmediate;
            replayPlaybackSystem.OnRestartPlayback -= HandleOnReplayRestarted;
            holeDrawerSystem.Reset();
            holeMap.Clear();
            Main.GetSystem<PlayersMarkerDrawerSystem>().Reset();
            Main.GetSystem<PowerupMarkerDrawerSystem>().Reset();
            Main.GetSystem<PlayersReplayDrawerSystem>().Reset();
            Main.GetSystem<SendPositionPollingService>().Stop();
            Main.GetSystem<TournamentPlayerPollingService>().Stop();
            Main.GetSystem<WorldDataPollingService>().Stop();
            Main.GetSystem<TournamentSwingsPollingService>().Stop();
            MapAreaSystem mapAreaSystem = Main.GetSystem<MapAreaSystem>();
            foreach (MapArea area in boundaries)
                mapAreaSystem.DeleteArea(area);

            boundaries.Clear();
            tournamentData = null;
            currentHole = null;
            timeOut = false;
            // The ticker is still null before the first StartTournament.
            if (remainingTimeUpdateTicker != null)
                remainingTimeUpdateTicker.Destroy();

            Fire(TMTrigger.ON_LEAVE);
        }

        /// <summary>
        /// Returns 0 when there is no target hole. Otherwise it returns the distance in kilometres
        /// from the hole's centre point.
        /// </summary>
        public override double GetDistanceToTargetKm(GeoPoint geoPoint) {
            return currentHole == null ? 0 : currentHole.CenterPoint.GetDistanceKm(geoPoint);
        }

        /// <summary>
        /// Does nothing when reset is false. When reset is true, it throws if the current state
        /// reports HasBall and needs tournamentData to be set.
        /// </summary>
        public void DecideResetBallAction(bool reset)
        {
            if (reset)
            {
                if (this.stateMachine.State.HasBall)
                {
                    throw new Exception("Can't reset Ball since Player already has Ball!");
                }
                Main.GetSystem<SUGDataProvider>().Request(new ResetBall(tournamentData.TournamentId), HandleRetrySwingResponse);
            }
        }
        
        /// <summary>
        /// On success, asks the poller to poll right away so the server's new ball state arrives
        /// without waiting for the next cycle.
        /// </summary>
        private void HandleRetrySwingResponse(SimpleResponse response)
        {
            if (response.Response == Response.SUCCESS)
            {
                Main.GetSystem<TournamentPlayerPollingService>().PollInstantly();
            }
        }

        /// <summary>
        /// Cancels any driving-range round and resets before storing the new data. tournamentData
        /// must be set before the hole loop, because that loop reads FinalHoleId.
        /// </summary>
        public void StartTournament(TournamentData data) {
            Debug.Log("StartTournament@TournamentModeControlSystem: data=" + data);
            Main.GetSystem<DrivingRangeSystem>().CancelRound();
            Reset();
            tournamentData = data;
            MapControlSystem mapControlSystem = Main.GetSystem<MapControlSystem>();
            // GeoPoint takes longitude first, as the InitLng, InitLat call below also shows, so
            // southwest is (West, South).
            GeoPoint southwest = new GeoPoint(data.West, data.South);
            GeoPoint northeast = new GeoPoint(data.East, data.North);
            GeoRect range = new GeoRect(southwest, northeast);
            mapControlSystem.SetMapRange(range, 0.5f);
            mapControlSystem.SetMapPosition(new GeoPoint(data.InitLng, data.InitLat));
            mapControlSystem.SetMapZoom(data.InitZoom);
            holeMap.Clear();
            foreach (HoleData hole in data.Holes) {
                HoleState state;
                // Reset has cleared currentHole, so every hole starts open and the target is
                // chosen again after entering.
                if (currentHole == hole)
                    state = (hole.Id == tournamentData.FinalHoleId) ? HoleState.FINAL_SELECTED : HoleState.SELECTED;
                else
                    state = (hole.Id == tournamentData.FinalHoleId) ? HoleState.FINAL_OPEN : HoleState.OPEN;
                HoleToken holeMarker = holeDrawerSystem.CreateHole(hole, state);
                holeMap.Add(hole, holeMarker);
                // A tap on a marker reaches HandleOnHoleSelected, which looks the hole up again
                // through holeMap.
                holeMarker.OnHoleSelected += HandleOnHoleSelected;
            }
            MapAreaSystem mapAreaSystem = Main.GetSystem<MapAreaSystem>();
            foreach (BoundaryData boundary in data.Boundaries)
                foreach (WorldPolygon polygon in boundary.Polygons) {
                    MapArea area = mapAreaSystem.CreatePolygonArea(polygon.Coordinates, MapAreaType.TM_BOUNDARY);
                    boundaries.Add(area);
                }   
            ReplayPlaybackSystem replayPlaybackSystem = Main.GetSystem<ReplayPlaybackSystem>();
            replayPlaybackSystem.OnReplayAcknowledged += HandleOnReplayAcknowledged;
            replayPlaybackSystem.OnEndPlayback += HandleOnReplayCompleted;
            replayPlaybackSystem.OnEndPlaybackImmediate += HandleOnReplayCompletedImmediate;
            replayPlaybackSystem.OnRestartPlayback += HandleOnReplayRestarted;
            
            Main.GetSystem<UISystem>().GetPanel<PnlSwingShared>().OnBtnBackPressed += CancelSwingMode;
            
            // Announces an empty start. With 9 holes, for example, the progress is 0 of 9.
            if (OnCompletedHoleCountUpdated != null) {
                IntProgress holeProgress = new IntProgress(0, CurrentTournament.Holes.Count);
                OnCompletedHoleCountUpdated(holeProgress);
            }

            // Ticks every 1000 ms and starts at once; Reset destroys it.
            remainingTimeUpdateTicker = new AutoTicker(1000, autostart: true);
            remainingTimeUpdateTicker.OnTick += HandleOnRemainingTimeUpdateTick;
            
            // Fired last so that initializing is entered with the data, markers and subscriptions
            // already in place.
            Fire(TMTrigger.ON_START);
        }
    
        /// <summary>
        /// Uses the server time from the config, not the device clock. With End at 12:00:00 and a
        /// server time of 11:59:30, the span is 30 seconds.
        /// </summary>
        private void HandleOnRemainingTimeUpdateTick(Ticker ticker) {
            if (CurrentTournament == null)
                return;

            DateTime now = Main.GetSystem<SUGConfigReaderSystem>().Config.CurrentServerTime;
            TimeSpan remainingTime = CurrentTournament.End.Subtract(now);
            
            // The timeOut flag makes the timeout event fire once per tournament; the update event
            // keeps firing with negative spans after that.
            if (!timeOut && remainingTime.TotalMilliseconds <= 0){
                if (OnTournamentTimeOut != null)
                    OnTournamentTimeOut();
                timeOut = true;
            }

            if (OnRemainingTimeUpdated != null)
                OnRemainingTimeUpdated(remainingTime);
        }

        public void EndTournament() {
            Reset();
        }

        /// <summary>
        /// Throws for any server state without a mapped TMState. Each state gets this method
        /// through Link.
        /// </summary>
        public TMState Parse(ServerPlayerState state) {
            if (!stateMap.ContainsKey(state))
                throw new Exception("ParseException: no TMState mapping for ServerPlayerState=" + state);
            return stateMap[state];
        }

        /// <summary>
        /// Locks rotation on the target and GPS markers, then starts swing mode at the polled ball
        /// location, facing the current compass bearing.
        /// </summary>
        public void EnterSwingMode() {
            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(true);
            Main.GetSystem<GPSPositionMarkerDrawerSystem>().EnableLockRotation(true);
            GeoPoint ballLocation = Main.GetSystem<TournamentPlayerPollingService>().CurrentBallLocation;
            double rotation = Main.GetSystem<CompassInputProvider>().Bearing;
            Main.GetSystem<TMSwingModeControlSystem>().StartSwingMode(ballLocation, rotation);
        }

        /// <summary>
        /// Also bound to the swing panel's back button from StartTournament until Reset unbinds it.
        /// </summary>
        public void CancelSwingMode() {
            Main.GetSystem<RotateTargetWithGPSMarkerSystem>().EnableLockRotation(false);
            Main.GetSystem<GPSPositionMarkerDrawerSystem>().EnableLockRotation(false);
            Main.GetSystem<TMSwingModeControlSystem>().EndSwingMode();
        }

        /// <summary>
        /// The caller's onComplete runs before the internal handling, so the caller sees the result
        /// before the replay is requested and swing mode ends. Errors go only to onError.
        /// </summary>
        public void ProcessSwing(RawSwing rawSwing, Action<SwingResult> onComplete, Action<Exception> onError) {
            Main.GetSystem<TMSwingModeControlSystem>().EvaluateSwing(rawSwing, delegate(SwingResult result) {
                onComplete(result);
                HandleOnSwingEvaluated(result);
            }, onError);
        }

        public void SetTargetHole(HoleData hole) {
            if (hole.Id == tournamentData.FinalHoleId){
                // With 6 holes, for example, the final hole is allowed only after exactly 5 others
                // are completed. Otherwise the failure event fires and nothing changes.
                bool completedAllOtherHoles = Main.GetSystem<TournamentPlayerPollingService>().CurrentCompletedHoles.Count == tournamentData.Holes.Count - 1;
                if (!completedAllOtherHoles){
                    if (OnFinalHoleSelectedFailure != null)
                        OnFinalHoleSelectedFailure();
                    return;
                }
            }

            // The previously selected hole goes back to its open look before the new one is marked
            // selected.
            if (currentHole != null) {
                HoleState state = (currentHole.Id == tournamentData.FinalHoleId) ? HoleState.FINAL_OPEN : HoleState.OPEN;
                holeDrawerSystem.UpdateHoleState(holeMap[currentHole], state);
            }
            currentHole = hole;
            // Local clock time, used only by HolePlayDuration.
            holeStartTime = DateTime.Now;
            HoleState selectedState = (hole.Id == tournamentData.FinalHoleId) ? HoleState.FINAL_SELECTED : HoleState.SELECTED;
            holeDrawerSystem.UpdateHoleState(holeMap[currentHole], selectedState);
            // Only selectTargetHole (moving to swing) and swing (reentry) have a rule for this
            // trigger.
            Fire(TMTrigger.ON_SELECT_TARGET_HOLE);
            if (OnSetTargetHole != null)
                OnSetTargetHole(hole);
        }

        /// <summary>
        /// Needs currentHole to be set. The replay gets the hole's marker, whether the target was
        /// hit and whether it is the final hole; the stored result is read again when playback
        /// ends.
        /// </summary>
        private void HandleOnSwingEvaluated(SwingResult result){
            Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_SWING_COMPLETE);
            lastSwingResult = result;
            ReplayData replay = result.Replay;
            Main.GetSystem<ReplayPlaybackSystem>().RequestReplay(replay, holeMap[currentHole], result.HitTarget, currentHole.Id == tournamentData.FinalHoleId);
            Main.GetSystem<TMSwingModeControlSystem>().EndSwingMode();
        }

        /// <summary>
        /// A one-shot handler: it unsubscribes itself and then applies the hole list that was
        /// deferred during playback.
        /// </summary>
        private void UpdateHolesAfterReplay(ReplayData data) {
            Main.GetSystem<ReplayPlaybackSystem>().OnEndPlayback -= UpdateHolesAfterReplay;
            HandleOnCompletedHolesUpdated(lastHoleIds);
            lastHoleIds = null;
        }

        /// <summary>
        /// Holds only the newest list that arrived during a replay; a later list overwrites an
        /// earlier one.
        /// </summary>
        private List<long> lastHoleIds;
        private void HandleOnCompletedHolesUpdated(List<long> holeIds) {
            if (CurrentTournament == null) // this should actually not be needed
                return;
            
            if (holeIds == null) // this should actually not be needed
                return;
            
            // While a replay plays, the marker update waits until OnEndPlayback.
            if (Main.GetSystem<ReplayPlaybackSystem>().IsPlaying) {
                lastHoleIds = holeIds;
                Main.GetSystem<ReplayPlaybackSystem>().OnEndPlayback += UpdateHolesAfterReplay;
                return;
            }
            
            Debug.Log("HandleOnCompletedHolesUpdated@TournamentModeControlSystem: holeIds=" + holeIds.ToString(",") + ", currentHole=" + currentHole + ", markers=" + holeMap.ToString(": ", "\n"));
            // Maps server ids (cast to int) to HoleData and then to markers.
            List<HoleToken> completedHoles = holeIds.Select(x => CurrentTournament.GetHoleByID((int) x)).Select(x => holeMap[x]).ToList();
            foreach (HoleToken completedHole in completedHoles) {
                // Completed markers are painted first, in their final or normal completed look.
                HoleState state = (holeMap[completedHole].Id == tournamentData.FinalHoleId) ? HoleState.FINAL_COMPLETED : HoleState.COMPLETED;
                holeDrawerSystem.UpdateHoleState(completedHole, state);
            }
            // Every other hole, except the current one and the completed ones, goes back to open.
            List<HoleToken> notCompletedHoles = CurrentTournament.Holes.Where(x => x != currentHole).Select(x => holeMap[x]).Where(x => !completedHoles.Contains(x)).ToList();
            foreach (HoleToken remainingHole in notCompletedHoles) {
                HoleState state = (holeMap[remainingHole].Id == tournamentData.FinalHoleId) ? HoleState.FINAL_OPEN : HoleState.OPEN;
                holeDrawerSystem.UpdateHoleState(remainingHole, state);
            }
            // The current hole is excluded above but may be in the completed list. Painting it
            // last means selected wins over completed.
            if (currentHole != null) {
                Debug.Log("Select CurrentHole: " + currentHole.Id + ", Available: " + holeMap.Keys.Select(x => x.Id).ToList().ToString(","));
                HoleState state = (currentHole.Id == tournamentData.FinalHoleId) ? HoleState.FINAL_SELECTED : HoleState.SELECTED;
                HoleToken holeMarker = holeMap[currentHole];
                holeDrawerSystem.UpdateHoleState(holeMarker, state);

                if (holeMarker != null)
                    Main.GetSystem<MapControlSystem>().ChangeCurrentZoom(1.0f);
            }
            // With 3 ids out of 9 holes, for example, the progress reports 3 of 9.
            if (OnCompletedHoleCountUpdated != null) {
                IntProgress progress = new IntProgress(holeIds.Count, CurrentTournament.Holes.Count);
                OnCompletedHoleCountUpdated(progress);
            }
        }

        private void HandleOnSwingCountUpdated(Braravex.Engine.Progress<int> progress) {
            if (OnSwingCountUpdated != null)
                OnSwingCountUpdated(progress);
        }

        /// <summary>
        /// States receive this method through Link and fire their own triggers with it.
        /// </summary>
        private void Fire(TMTrigger trigger) {
            stateMachine.Fire(trigger);
        }

        /// <summary>
        /// Link gives the state a fire callback, a getter that reads tournamentData at the time of
        /// the call, and Parse.
        /// </summary>
        private TState CreateState<TState>() where TState : TMState, new() {
            TState state = new TState();
            state.Link(Fire, () => tournamentData, Parse);
            return state;
        }

        /// <summary>
        /// Dictionary.Add throws if two states claim the same ServerPlayerState.
        /// </summary>
        private TState CreateState<TState>(ServerPlayerState stateMapping) where TState : TMState, new() {
            TState state = CreateState<TState>();
            stateMap.Add(stateMapping, state);
            return state;
        }
        
        /// <summary>
        /// Exit always runs before Enter; on reentry both calls go to the same swing object.
        /// </summary>
        private void HandleTransition(StateMachine<TMState, TMTrigger>.Transition transition) {
            Debug.Log("<color=#00ffe4>HandleTransition@TournamentModeControlSystem:</color>\n" +
                "source=" + transition.Source.Name + 
                ", destination=" + transition.Destination.Name +
                ", trigger=" + transition.Trigger.Name);
            transition.Source.Exit();
            transition.Destination.Enter();
        }
        
        /// <summary>
        /// Used only by initializing's dynamic transition, and only after HandleOnInitialized has
        /// cached a response.
        /// </summary>
        private TMState GetCurrentPlayerServerState() {
            if (currentPlayerData == null)
                throw new ApplicationException("No Data has been cached yet!");
            return Parse(currentPlayerData.data.player_state);
        }

        private void HandleOnEnterSwing(TMState state) {
            if (OnEnterSwingMode != null)
                OnEnterSwingMode();
        }
        
        private void HandleOnExitInitializing(TMState state) {
            if (OnEnterTournament != null)
                OnEnterTournament();
        }

        private void HandleOnEnterStandby(TMState state) {
            if (OnLeaveTournament != null)
                OnLeaveTournament();
        }

        private void HandleOnEnterFirstHole(TMState state) {
            if (OnStartTournament != null)
                OnStartTournament();
        }

        private void HandleOnExitFirstHole(TMState state) {
            if (OnStartingHoleReached != null)
                OnStartingHoleReached();
        }

        /// <summary>
        /// Leaving collectBall for target selection raises OnBallPickedUp twice: once on exit and
        /// once here.
        /// </summary>
        private void HandleOnEnterSelectTargetHole(TMState state) {
            if (OnBallPickedUp != null)
                OnBallPickedUp();
            if (OnEnterSelectTargetHole != null)
                OnEnterSelectTargetHole();
        }

        /// <summary>
        /// Once all swings are consumed, the prompt becomes collecting powerups instead of
        /// collecting a ball.
        /// </summary>
        private void HandleOnEnterCollectBall(TMState state) {
            if (Main.GetSystem<TournamentPlayerPollingService>().AllSwingsConsumed){
                if (OnEnterCollectPowerups != null)
                    OnEnterCollectPowerups();
            }
            else{
                if (OnEnterCollectBall != null)
                    OnEnterCollectBall();   
            }
        }

        private void HandleOnExitCollectBall(TMState state) {
            if (OnBallPickedUp != null)
                OnBallPickedUp();
        }
        
        private void HandleOnEnterRetrySwing() {
            if (OnRetrySwing != null)
                OnRetrySwing();
        }

        private void HandleOnBallOutOfPlayZone() {
            if (OnBallOutOfPlayZone != null)
                OnBallOutOfPlayZone();
        }
        
        private void HandleOnHoleInOne() {
            if (OnHoleInOne != null)
                OnHoleInOne();
        }
        
        private void HandleOnHoleCompleted(String holeName, int hitCount){
            if (OnHoleCompleted != null)
                OnHoleCompleted(holeName, hitCount);
        }

        /// <summary>
        /// Also fires ON_MODE_COMPLETED on the game-state machine and hides the loading overlay.
        /// </summary>
        private void HandleOnEnterEnd(TMState state) {
            Debug.Log("HandleOnEnterEnd@TournamentModeControlSystem");
            if (OnCompleteTournament != null)
                OnCompleteTournament();
            Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_MODE_COMPLETED);
			Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }

        /// <summary>
        /// The cached response decides initializing's next state. Passing it to the poller gives
        /// the poller the same data without another request.
        /// </summary>
        private void HandleOnInitialized(TournamentPlayerResponse response) {
            Debug.Log("HandleOnInitialized@TournamentModeControlSystem: response=" + response);
            currentPlayerData = response;
            Main.GetSystem<TournamentPlayerPollingService>().HandleResponseExternal(response);
        }

        /// <summary>
        /// Only reports the choice, and only when the current state allows target selection and the
        /// marker's state is selectable. Setting the target is left to SetTargetHole.
        /// </summary>
        private void HandleOnHoleSelected(HoleToken holeToken) {
            if (!stateMachine.State.CanSelectTargetHole)
                return;
            
            if (!holeToken.State.IsSelectable)
                return;
            
            HoleData holeData = holeMap[holeToken];
            if (OnSelectedTargetHole != null)
                OnSelectedTargetHole(holeMap[holeToken]);
        }
        
        private void HandleOnReplayAcknowledged(ReplayData replay){
            if (OnReplayAcknowledged != null)
                OnReplayAcknowledged();
        }
        
        /// <summary>
        /// Frames the map around the player marker and a point one optimal distance of the active
        /// club ahead in the marker's direction. It then fires ON_REPLAY_FINISHED and chooses the
        /// swing trigger.
        /// </summary>
        private void HandleOnReplayCompleted(ReplayData replay) {
            Debug.Log("HandleOnReplayCompleted@TournamentModeControlSystem");
            GeoPoint replayEnd = replay.Last;
            GeoPoint playerPosition = Main.GetSystem<GPSPositionMarkerDrawerSystem>().MarkerPosition;

            GeoPoint[] geoPoints = { playerPosition, playerPosition.Translate(Main.GetSystem<ClubSelectorSystem>().ActiveClub.OptimalDistanceMeters, Main.GetSystem<GPSPositionMarkerDrawerSystem>().MarkerRotation) };
            GeoRect rect = GeoRect.FromContainedPoints(0.5f, 0.5f, geoPoints);
            Main.GetSystem<MapControlSystem>().SetMapPositionAndZoom(rect);
            Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_REPLAY_FINISHED);
            // The checks below run in priority order: all holes completed, then target hit, then
            // ball lost, then a plain swing. If there is no stored result, only the first or the
            // last can apply.
            bool noMoreHolesAvailable = Main.GetSystem<TournamentPlayerPollingService>().CurrentCompletedHoles.Count == tournamentData.Holes.Count;
            bool hitTarget = (lastSwingResult == null) ? false : lastSwingResult.HitTarget;
            bool ballLost = (lastSwingResult == null) ? false : lastSwingResult.LostBall;
            string holeName = (lastSwingResult == null) ? string.Empty : lastSwingResult.HoleName;
            int holeHits = (lastSwingResult == null) ? 0 : lastSwingResult.HitCount;

            if (noMoreHolesAvailable){
                currentHole = null;
                Fire(TMTrigger.ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED_TOURNAMENT_COMPLETED);
            }
            else if (hitTarget){
                // A hit with HitCount 1 counts as a hole in one. A hit with 4 raises
                // OnHoleCompleted with the hole name and 4.
                if (holeHits == 1){
                    HandleOnHoleInOne();
                }
                else{
                    HandleOnHoleCompleted(holeName, holeHits);   
                }
                // The target is cleared before the trigger, so collectBall's dynamic rule later
                // leads to target selection.
                currentHole = null;
                Fire(TMTrigger.ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED);
            }
            else if (ballLost){
                HandleOnBallOutOfPlayZone();
                Fire(TMTrigger.ON_SEND_SWING_SUCCESSFUL_BALL_LOST);
            }else{
                Fire(TMTrigger.ON_SEND_SWING_SUCCESSFUL);
            }
            // Raised after the trigger in every branch.
            if (OnSwingSuccessful != null)
                OnSwingSuccessful();
        }

        /// <summary>
        /// Both paths only raise events: OnSwingsConsumed when no swings remain, otherwise
        /// OnRetrySwing.
        /// </summary>
        public void RetrySwing(){
            if (Main.GetSystem<TournamentPlayerPollingService>().AllSwingsConsumed)
                HandleOnSwingsConsumed();
            else
                HandleOnEnterRetrySwing();
        }
        
        private void HandleOnReplayCompletedImmediate(ReplayData replay) {
        }
        
        private void HandleOnReplayRestarted(ReplayData obj) {
        }
        
        /// <summary>
        /// Needs a current tournament.
        /// </summary>
        public int NumHolesTotal {
            get {
                return CurrentTournament.Holes.Count;
            }
        }
        
        public int NumHolesCompleted {
            get {
                return Main.GetSystem<TournamentPlayerPollingService>().CurrentCompletedHoles.Count;
            }
        }

        /// <summary>
        /// With 9 holes and 3 completed, for example, 6 remain.
        /// </summary>
        public int NumHolesRemaining {
            get {
                return NumHolesTotal - NumHolesCompleted;
            }
        }

        /// <summary>
        /// Duration() makes the span positive. Before any target is set, holeStartTime is
        /// DateTime's default, so the span is very large.
        /// </summary>
        public TimeSpan HolePlayDuration {
            get {
                return DateTime.Now.Subtract(holeStartTime).Duration();
            }
        }
    }
}
